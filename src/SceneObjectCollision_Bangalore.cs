/*
 * Hangs kinematic until a stick man body enters its trigger area, then drops under physics. On its
 * first strong enough collision during play, it detaches its effect, destroys itself, explodes and
 * blackens a nearby stick man.
 */
using UnityEngine;

public class SceneObjectCollision_Bangalore : SceneObjectCollisionBase
{
	public TriggerArea2D triggerArea;
	public GameObject fx;
	private float force = 120f;

	protected override void InitialComponent ()
	{
		base.InitialComponent ();
		fx.SetActive (false);
		GetComponent<Rigidbody2D> ().isKinematic = true;
		triggerArea.Initial (new string[]{ "StickManBody" }, delegate(GameObject go) {
			GetComponent<Rigidbody2D> ().isKinematic = false;
		}, null);
	}

	public override void SetData (SceneObjectData _data, float[] configData)
	{
		base.SetData (_data, configData);
		if (configData != null && configData.Length > 0) {
			// Used as given, not divided by 10, and later multiplied by the global force
			// coefficient.
			force = configData [0];
		}
	}

	protected override void _OnCollisionEnter(Collision2D collision){
		if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive ()) {
			// 场景物体只在游戏过程中才有效
			return;
		}
		if (isActived) {
			// 道具只触发一次
			return;
		}
		// Only a collision that passes the strength check of 20 sets it off.
		if (!StickManUtils.CheckCollision (collision, 20)) {
			return;
		}
		base._OnCollisionEnter (collision);
		Explosion ();
	}

	private void Explosion(){
		fx.gameObject.SetActive (true);
		fx.transform.SetParent (null);
		Destroy (fx, 3);
		// Destroy waits until the end of the frame, so the lines below can still read this
		// transform's position.
		Destroy (gameObject);
		StickManUtils.Explosion (transform.position, 15, force  *GlobalDefine.GameConfig.GLOBAL_FORCE_COEF, false, false, null);
		isActived = true;
		// Only a stick man within 10 units of the blast gets the black body and face colour.
		if (Vector2.Distance (transform.position.ToVector2(), UFSingleton<GameplayManager>.Instance.GetStickManPosition ().ToVector2()) < 10) {
			UFSingleton<GameplayManager>.Instance.GetStickMan ().ShowBodyColor (Color.black, 3);
			UFSingleton<GameplayManager>.Instance.GetStickMan ().expression.ShowOrgansColor(new FaceOrginsType[]{FaceOrginsType.Nose,FaceOrginsType.Ear,FaceOrginsType.ExtraFace},Color.black,3,true);
		}
	}
}
