/*
 * The first time a stick man body enters its trigger during play, the cloud fires one pooled
 * Lighting projectile straight down from its position.
 */
using UnityEngine;

public class SceneObjectStatic_DarkCloud : SceneObjectTriggerBase
{
	private float speed =30;

	public override void SetData (SceneObjectData _data, float[] configData)
	{
		base.SetData (_data, configData);
		if (configData != null && configData.Length > 0) {
			// The value is divided by 10, so 400 gives speed 40.
			speed = configData [0] / 10f;
		}
	}

	//与小人接触
	protected override void _OnTriggerEnter(GameObject targetGo){
		if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive ()) {
			// 场景物体只在游戏过程中才有效
			return;
		}
		if (isActived) {
			// 只生成一次
			return;
		}
		base._OnTriggerEnter (targetGo);
		GameObject lob  = UFSingleton<UFObjectsPool> .Instance.RequestObject ("Lighting");
		lob.transform.position = transform.position;
		ProjectileBase pb = lob.GetComponent<ProjectileBase>();
		Vector2 force = Vector3.down *speed;
		pb.Cast(force, 1f, 1.0f, true);
		isActived = true;
	}
}
