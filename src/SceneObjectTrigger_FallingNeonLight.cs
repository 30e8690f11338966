/*
 * Hangs kinematic with its collider off. The first stick man body that enters its trigger makes it
 * fall and collide, and turns off its effect object.
 */
using UnityEngine;

public class SceneObjectTrigger_FallingNeonLight : SceneObjectTriggerBase
{
	public GameObject fx;

	protected override void InitialComponent ()
	{
		base.InitialComponent ();
		gameObject.GetComponent<Rigidbody2D> ().isKinematic = true;
		gameObject.GetComponent<Collider2D> ().enabled = false;
	}

	protected override void _OnTriggerEnter (GameObject targetGo)
	{
		if (isActived) {
			return;
		}
		isActived = true;
		base._OnTriggerEnter (targetGo);
		gameObject.GetComponent<Rigidbody2D> ().isKinematic = false;
		gameObject.GetComponent<Collider2D> ().enabled = true;
		fx.SetActive (false);
	}
}
