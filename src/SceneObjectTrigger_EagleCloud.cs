/*
 * Creates a hidden pelican at its position on start. It shows the pelican when a stick man body
 * enters while the game is playing or counting down, unless an active pelican already exists.
 * ResetData and DestroySelf remove it.
 */
using UnityEngine;

public class SceneObjectTrigger_EagleCloud : SceneObjectTriggerBase
{
	private SceneObjectBase pelican;

	protected override void InitialComponent ()
	{
		base.InitialComponent ();
	}

	protected override void OnStart ()
	{
		base.OnStart ();
		pelican = EntityFactory.CreateSceneObject (SceneObjectType.Pelican);
		pelican.transform.position = transform.position;
		pelican.gameObject.SetActive (false);
	}

	protected override void _OnTriggerEnter (GameObject targetGo)
	{
		if (!UFSingleton<GameController>.Instance.IsGamePlayingOrCountDown ()) {
			return;
		}
		// FindObjectOfType skips inactive objects, so this cloud's own hidden pelican does not
		// block it.
		if (FindObjectOfType<SceneObjectActive_Pelican> () != null) {
			return;
		}
		base._OnTriggerEnter (targetGo);
		if (pelican != null) {
			pelican.gameObject.SetActive (true);
		}
	}

	protected override void ResetData ()
	{
		base.ResetData ();
		if (pelican != null) {
			Destroy (pelican.gameObject);
		}
	}

	public override void DestroySelf (bool reset = false)
	{
		base.DestroySelf (reset);
		if (pelican != null) {
			pelican.DestroySelf (reset);
		}
	}
}
