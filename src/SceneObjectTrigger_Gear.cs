/*
 * Spinning gear that knocks the stick man sideways and breaks the touched body part. SetData reads
 * the push direction from extraData[1] and mirrors the gear, so it relies on InitialComponent
 * having found the Gear child first. Update spins the sprite and counts down a 0.2 s cooldown.
 * _OnTriggerEnter checks that cooldown along with whether scene objects may act.
 */
using UnityEngine;

/// <summary>
/// 开关齿轮
/// </summary>
public class SceneObjectTrigger_Gear : SceneObjectStaticBase
{

    private Transform gearAnim;

    private float triggerTimer;

    private float force;

    private int direction;

    protected override void InitialComponent()
    {
        base.InitialComponent();

        force = 35;
        gearAnim = transform.Find("Gear");
    }

    protected override void OnStart()
    {
        base.OnStart();
        if (data != null && data.inHiddenPassage)
        {
            gearAnim.GetComponent<SpriteRenderer>().sortingOrder = GlobalDefine.SortingLayer.SCENE_OBJECT_ORDER;
        }
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        // A value of 1 in extraData[1] reverses the push to the left and mirrors the gear by
        // turning it 180 degrees around Y; any other value pushes right.
        if (data.extraData.Length > 1 && data.extraData[1] == 1)
        {
            direction = -1;
            gearAnim.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            direction = 1;
        }

        if (configData != null && configData.Length > 0)
        {
            // Config is scaled down by 10, so 350 gives the default of 35.
            force = configData[0] / 10;
        }
    }

    private void Update()
    {
        gearAnim.Rotate(Vector3.forward, -Time.deltaTime * 250);
        triggerTimer -= Time.deltaTime;
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive())
        {
            return;
        }
        if (triggerTimer > 0)
        {
            return;
        }
        base._OnTriggerEnter(targetGo);

        UFSingleton<GameplayManager>.Instance.GetStickMan().AddRigidbodyVelocity(new Vector2(direction * force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF, 0));
        if (targetGo.GetComponent<StickManBodyPart>() != null)
        {
            targetGo.GetComponent<StickManBodyPart>().OnFracture(1000);
        }

        triggerTimer = 0.2f;
    }
}
