/*
 * Fires a laser for a limited time after an event reports that Building1 became active. Active
 * runs only once: it shows the beam, grows the trigger area from zero width back to its set X
 * scale over 0.8 s, and hides the beam after 2 s. While the beam is visible, anything entering the
 * area is pushed horizontally away from the cannon. The event listener is added and removed along
 * with the object's game-event registration.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 激光炮
/// </summary>
public class SceneObjectTrigger_LazerCannon : SceneObjectTriggerBase
{
    private const float LAZER_SPREAD_TIME = 0.8f;
    private const float LAZER_EXTEND_DURATION = 0.8f;
    public GameObject fx;
    private float lazerLastTime = 2f;

    private float force = 100;

    protected override void InitialComponent()
    {
        base.InitialComponent();
        fx.gameObject.SetActive(false);
    }

    protected override void RegisterGameEvent()
    {
        base.RegisterGameEvent();
        UFEventCenter.AddListener<SceneObjectType, object>(UFGameEvent.GP_OnSceneObjectActive, SceneObjectActiveHandler);
    }

    protected override void DeregisterGameEvent()
    {
        base.DeregisterGameEvent();
        UFEventCenter.RemoveListener<SceneObjectType, object>(UFGameEvent.GP_OnSceneObjectActive, SceneObjectActiveHandler);
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        if (configData != null && configData.Length > 0)
        {
            // Force is divided by 10 here and again when pushing, so a config of 1000 ends as a
            // push of 10.
            force = configData[0] / 10f;
        }
    }

    protected override string[] GetTriggerObjectTags()
    {
        return null;
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (!fx.activeSelf)
        {
            return;
        }

        base._OnTriggerEnter(targetGo);
        // Objects to the right of the cannon are pushed right; all others, including one at the
        // same x, are pushed left.
        int direction = targetGo.transform.position.x > transform.position.x ? 1 : -1;
        var targetForce = new Vector2(direction * force / 10, 0);
        Debug.LogError(targetForce);
        AddVelocityToTargetGo(targetGo, targetForce);
    }

    private void SceneObjectActiveHandler(SceneObjectType sceneObjectType, object arg)
    {
        if (sceneObjectType == SceneObjectType.Building1)
        {
            Active();
        }
    }

    private void Active()
    {
        if (isActived)
        {
            return;
        }
        isActived = true;
        fx.gameObject.SetActive(true);
        float scale = triggerArea.transform.localScale.x;
        triggerArea.transform.localScale = new Vector3(0, triggerArea.transform.localScale.y, triggerArea.transform.localScale.z);
        triggerArea.transform.DOScaleX(scale, LAZER_EXTEND_DURATION);
        Invoke("HideFx", lazerLastTime);
    }

    private void HideFx()
    {
        fx.gameObject.SetActive(false);
    }
}
