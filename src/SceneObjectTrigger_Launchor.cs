/*
 * Launches the stick man along the pos1-to-pos2 direction on trigger entry, at most once per 0.2
 * s. It then restarts its effect and shows a flare that follows him.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// 弹射器
/// </summary>
public class SceneObjectTrigger_Launchor : SceneObjectTriggerBase
{

    public GameObject fx;
    public Transform pos1;
    public Transform pos2;

    private float lastActiveTime;

    protected override void InitialComponent()
    {
        base.InitialComponent();
        fx.SetActive(false);
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (Time.time < lastActiveTime + 0.2f)
        {
            return;
        }
        base._OnTriggerEnter(targetGo);

        // Integer arguments pick Unity's int overload, so the force is a whole number from 120 to
        // 149.
        float force = UnityEngine.Random.Range(120, 150);

        UFSingleton<GameplayManager>.Instance.GetStickMan().AddRigidbodyVelocity((pos2.position - pos1.position).ToVector2().normalized * force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF);
        lastActiveTime = Time.time;
        // Turning the effect off first restarts it even if it is still active.
        fx.SetActive(false);
        fx.SetActive(true);
        UFSingleton<FxManager>.Instance.ShowFxWithStickMan("FollowFlare", 3f);
    }

}
