/*
 * Breaks every joint of the stick man and pushes the entering object toward the light, at most
 * once per 0.5 s.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// 霓虹灯
/// </summary>
public class SceneObjectTrigger_NeonLight : SceneObjectTriggerBase
{
    private float lastActiveTime;

    private float force = 10;

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        if (configData != null && configData.Length > 0)
        {
            force = configData[0] / 10f;
        }
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (Time.time < lastActiveTime + 0.5f)
        {
            return;
        }
        base._OnTriggerEnter(targetGo);

        UFSingleton<GameplayManager>.Instance.GetStickMan().FractureAll(1000);
        // The direction runs from the target to the light, so the object is pulled in. A config of
        // 100 gives a force of 10 before the global coefficient.
        AddVelocityToTargetGo(targetGo, (transform.position - targetGo.transform.position).ToVector2().normalized * force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF);

        lastActiveTime = Time.time;
    }
}
