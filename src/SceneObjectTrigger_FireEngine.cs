/*
 * Drives a water cannon that pushes the stick man while he stays in its trigger area. Entering
 * turns the spray effect on and records the time. Each physics step then aims the pipe at him and
 * moves the helper collider to his position. After a 0.5 s delay, a ray along pos1 to pos2 also
 * pushes him once for each of his colliders it crosses. Leaving clears the flag and hides the
 * effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// 消防栓
/// </summary>
public class SceneObjectTrigger_FireEngine : SceneObjectTriggerBase
{

    private bool stickManInTriggerArea = false;
    public Transform waterPipe;
    public float rotateSpeed = 100;
    private float targetAngle = 0;

    private const float ORIGION_ANGLE = -40;
    public Transform pos1;
    public Transform pos2;

    public Transform _collider;
    public float force = 5;
    public GameObject fx;

    private const float DELAY_TIME = 0.5f;
    private float activeTime;

    protected override void InitialComponent()
    {
        base.InitialComponent();
        fx.SetActive(false);
    }
    private void FixedUpdate()
    {
        if (stickManInTriggerArea)
        {
            StickManUtils._LookAt(waterPipe, UFSingleton<GameplayManager>.Instance.GetStickManPosition().ToVector2(), ORIGION_ANGLE);
            if (Time.time > activeTime + DELAY_TIME)
            {
                // The ray runs 100 units from pos1 in the pos1-to-pos2 direction and returns every
                // collider on that line, not just the first.
                RaycastHit2D[] target = Physics2D.RaycastAll(pos1.position.ToVector2(), (pos2.position - pos1.position).ToVector2(), 100f);
                for (int i = 0; i < target.Length; i++)
                {
                    if (StickManUtils.IsStickManGo(target[i].collider.gameObject))
                    {
                        // Applied once per stick-man hit each step, so several parts on the line
                        // add several pushes; a force of 5 gives 0.5 per hit.
                        UFSingleton<GameplayManager>.Instance.GetStickMan().AddRigidbodyVelocity((pos2.position - pos1.position).ToVector2().normalized * force / 10);
                    }
                }
            }
            _collider.transform.position = UFSingleton<GameplayManager>.Instance.GetStickManPosition();
        }
    }

    protected override string[] GetTriggerObjectTags()
    {
        return new string[] { "StickMan" };
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        if (configData != null && configData.Length > 0)
        {
            // Used undivided, so a config of 5 gives a force of 5.
            force = configData[0];
        }
    }
    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        base._OnTriggerEnter(targetGo);

        stickManInTriggerArea = true;
        fx.SetActive(true);

        activeTime = Time.time;
    }

    protected override void _OnTriggerExit(GameObject targetGo)
    {
        base._OnTriggerExit(targetGo);

        stickManInTriggerArea = false;
        fx.SetActive(false);
    }
}
