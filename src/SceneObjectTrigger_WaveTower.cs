/*
 * Shows a beam when something enters the trigger area, and pushes the stick man while his body is
 * in the beam's own area. The beam area is set up once to call back only for StickManBody
 * colliders, with at most one push per 0.2 s along pos1 to pos2. Entry with the beam hidden shows
 * it and sweeps the beam area out from the local origin. Exit hides the beam 2 s later unless an
 * entry cancels that.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 水晶能量收集器
/// </summary>
public class SceneObjectTrigger_WaveTower : SceneObjectTriggerBase
{

    private const float DELAY_TIME = 0.05f;
    private const float DURATION = 0.1f;
    private float activeTime;
    public GameObject fx;
    public TriggerArea2D lazerTriggerArea;
    private bool stickManInTriggerArea = false;

    public Transform main;

    public Transform pos1;
    public Transform pos2;

    private float lastActiveTime;

    private float force = 30;

    protected override void InitialComponent()
    {
        base.InitialComponent();
        fx.gameObject.SetActive(false);
        lazerTriggerArea.Initial(new string[] { "StickManBody" }, delegate (GameObject go)
        {

            if (Time.time > lastActiveTime + 0.2f)
            {
                // No global coefficient is applied here, and the config force is used undivided,
                // so 30 pushes at 30.
                UFSingleton<GameplayManager>.Instance.GetStickMan().AddRigidbodyVelocity((pos2.position - pos1.position).ToVector2().normalized * force);
                lastActiveTime = Time.time;
            }
        }, null);

    }

    private void Update()
    {

    }
    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        if (configData != null && configData.Length > 0)
        {
            force = configData[0];
        }
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        // While the beam is still showing, including the 2 s after exit, entering again does not
        // restart it, but keeps it from hiding.
        if (fx.gameObject.activeSelf)
        {
            CancelInvoke("HideLazer");
            return;
        }
        base._OnTriggerEnter(targetGo);

        fx.gameObject.SetActive(true);
        activeTime = Time.time;

        // The current Y scale and local position are the targets, so the area grows from zero
        // height at the origin to its set shape in 0.1 s, after a 0.05 s delay.
        float scaleY = lazerTriggerArea.transform.localScale.y;
        lazerTriggerArea.transform.localScale = new Vector3(lazerTriggerArea.transform.localScale.x, 0, lazerTriggerArea.transform.localScale.z);
        lazerTriggerArea.transform.DOScaleY(scaleY, DURATION).SetDelay(DELAY_TIME);

        Vector3 lazerColliderLocalPos = lazerTriggerArea.transform.localPosition;
        lazerTriggerArea.transform.localPosition = Vector3.zero;
        lazerTriggerArea.transform.DOLocalMove(lazerColliderLocalPos, DURATION).SetDelay(DELAY_TIME);
        stickManInTriggerArea = true;
    }

    protected override void _OnTriggerExit(GameObject targetGo)
    {
        base._OnTriggerExit(targetGo);

        Invoke("HideLazer", 2.0f);
        stickManInTriggerArea = false;
    }

    private void HideLazer()
    {
        fx.gameObject.SetActive(false);
    }

}
