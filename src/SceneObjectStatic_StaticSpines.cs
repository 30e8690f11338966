/*
 * Kicks each stick man body that enters upward at velocity times the global force coefficient,
 * with a random sideways speed from -5 to 4, and fractures the touched body part.
 */
using UnityEngine;

public class SceneObjectStatic_StaticSpines : SceneObjectTriggerBase
{
	private float velocity = 35;

	public override void SetData (SceneObjectData _data, float[] configData)
	{
		base.SetData (_data, configData);
		if (configData != null && configData.Length > 0) {
			velocity = configData[0] / 10f;
		}
	}

	protected override void _OnTriggerEnter (GameObject targetGo)
	{
		base._OnTriggerEnter (targetGo);
		AddVelocityToTargetGo (targetGo, new Vector2(Random.Range(-5,5),velocity *GlobalDefine.GameConfig.GLOBAL_FORCE_COEF));
		if (targetGo.GetComponent<StickManBodyPart>()!=null) {
			targetGo.GetComponent<StickManBodyPart>().OnFracture(1000);
		}
	}
}
