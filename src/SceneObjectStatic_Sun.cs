/*
 * Waits as a kinematic trigger with its expression hidden. When a stick man body enters during
 * play, the sun becomes a solid dynamic body and its expression appears.
 */
using UnityEngine;

public class SceneObjectStatic_Sun : SceneObjectTriggerBase
{
	public Rigidbody2D sun;
	public GameObject expression;

	protected override void InitialComponent ()
	{
		base.InitialComponent ();
		sun.isKinematic = true;
		sun.GetComponent<Collider2D> ().isTrigger = true;
		expression.SetActive (false);
	}

	protected override void _OnTriggerEnter (GameObject targetGo)
	{
		if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive ()) {
			// 场景物体只在游戏过程中才有效
			return;
		}
		base._OnTriggerEnter (targetGo);
		sun.isKinematic = false;
		sun.GetComponent<Collider2D> ().isTrigger = false;
		expression.SetActive (true);
	}
}
