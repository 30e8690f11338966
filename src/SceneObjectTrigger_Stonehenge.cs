/*
 * Bobs a stone up and down and launches whatever touches it upward. Update sets main's local Y
 * from a ping-pong between activityRange.x and activityRange.y, shifted by a random offset so that
 * several stones move out of step. Entry pushes up at most once per 0.2 s, and only while scene
 * objects may act.
 */
using UnityEngine;

/// <summary>
/// 巨石阵
/// </summary>
public class SceneObjectTrigger_Stonehenge : SceneObjectTriggerBase
{

    public Transform main;
    public Vector2 activityRange;
    public float speed;

    private float offset;

    private float lastTriggerTime;

    private float force = 45;

    protected override void InitialComponent()
    {
        base.InitialComponent();
        // Overrides any inspector speed with 5; the offset comes from Unity's int overload, so it
        // is a whole number from 0 to 99.
        speed = 5;
        offset = Random.Range(0, 100);
    }
    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        if (configData != null && configData.Length > 0)
        {
            force = configData[0] / 10f;
        }
    }

    private void Update()
    {
        float y = StickManUtils.PingPangByTime(activityRange.x, activityRange.y, speed, offset);
        main.transform.SetLocalPosY(y);
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive())
        {
            return;
        }

        if (Time.time - lastTriggerTime < 0.2f)
        {
            return;
        }
        base._OnTriggerEnter(targetGo);

        AddVelocityToTargetGo(targetGo, new Vector2(0, force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF));
        lastTriggerTime = Time.time;
    }
}
