/*
 * Street lamp whose light drops when triggered. ResetData replaces any previous lamp with a pooled
 * "Light" plus lightType object placed at LightPos, and freezes it with kinematic bodies and
 * trigger colliders. Entry, while scene objects may act, detaches the lamp and turns its physics
 * back on so it falls, then sets its mass and plays a falling sound.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 路灯
/// </summary>
public class SceneObjectTrigger_StreetLight : SceneObjectStaticBase
{

    public int lightType;

    private GameObject lightGo;

    private float lightMass = 35;

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        // A zero config keeps the default of 35; a config of 200 gives 20.
        if (configData != null && configData.Length > 0 && configData[0] != 0)
        {
            lightMass = configData[0] / 10;
        }
    }

    protected override void ResetData()
    {
        base.ResetData();

        if (lightGo != null)
        {
            Destroy(lightGo);
        }

        lightGo = UFSingleton<UFObjectsPool>.Instance.RequestObject("Light" + lightType);
        lightGo.transform.SetParentAndInitial(transform);
        lightGo.name = "Light";
        lightGo.transform.position = transform.Find("LightPos").position;
        var rigidbodys = lightGo.GetComponentsInChildren<Rigidbody2D>();
        foreach (var rigidbody in rigidbodys)
        {
            rigidbody.isKinematic = true;
        }
        var cols = lightGo.GetComponentsInChildren<Collider2D>();
        foreach (var col in cols)
        {
            col.isTrigger = true;
        }
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive())
        {
            return;
        }

        base._OnTriggerEnter(targetGo);

        var lightTran = transform.Find("Light");
        // Once the lamp is detached it is no longer a child, so it falls only once per reset.
        if (lightTran == null)
        {
            return;
        }

        lightTran.SetParent(null);
        var rigidbodys = lightTran.GetComponentsInChildren<Rigidbody2D>();
        foreach (var rigidbody in rigidbodys)
        {
            rigidbody.isKinematic = false;
        }
        var cols = lightTran.GetComponentsInChildren<Collider2D>();
        foreach (var col in cols)
        {
            col.isTrigger = false;
        }

        if (lightTran.GetComponent<Rigidbody2D>() != null)
            lightTran.GetComponent<Rigidbody2D>().mass = lightMass;
        UFSingleton<AudioManager>.Instance.PlayAudio("StreetLight_Falling");
    }



}
