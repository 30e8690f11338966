/*
 * A platform that shuttles within activityRange (from extraData) at speed 50 every frame and
 * pushes whatever enters its trigger sideways. AddVelocityToTargetGo gets +force when the x scale
 * is positive and -force otherwise.
 */
using UnityEngine;

public class SceneObjectActive_ShuttlePlane : SceneObjectTriggerBase, SceneObjectActiveInterface
{
    private float lastTriggerTime;
    float force = 10.0f;
    public Transform _transform { get; set; }
    public Vector2 activityRange { get; set; }
    public float moveSpeed { get; set; }

    public float origionHeight { get; set; }

    public Vector2 targetPos { get; set; }

    public void InitialActive(Transform t)
    {
        this._InitialActive(t);
    }
    public void ShuttleMove()
    {
        this._ShuttleMove();
    }
    public void SetDirection(bool forward)
    {
        this._SetDirection(forward);
    }

    private void Update()
    {
        ShuttleMove();
    }

    protected override void InitialComponent()
    {
        base.InitialComponent();
        InitialActive(transform);
        moveSpeed = 50;
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);
        activityRange = new Vector2(_data.extraData[0], _data.extraData[1]);
        if (configData != null && configData.Length > 0)
        {
            // Config values are divided by ten, so configData[0] = 200 gives a force of 20.
            // Without config the force stays 10.
            force = configData[0] / 10.0f;
        }
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        // Triggers within 0.5 seconds of the last accepted one are ignored, so one contact is not
        // pushed again and again.
        if (Time.time - lastTriggerTime < 0.5f)
        {
            return;
        }

        base._OnTriggerEnter(targetGo);

        bool direct = this._GetDirection();
        AddVelocityToTargetGo(targetGo, new Vector2((direct == true ? force : -force), 0));
        lastTriggerTime = Time.time;
    }
}
