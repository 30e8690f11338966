/*
 * A plane that stays hidden until the first trigger entry. It is then shown and moved
 * kinematically at a velocity given by extraData[0] and [1]. isActived limits this to one launch.
 * Each time its CollisionArea2D hits the stick figure's body, the figure gets (30, 0) added to its
 * velocity.
 */
using UnityEngine;

public class SceneObjectTrigger_SingleMovePlane : SceneObjectTriggerBase
{
    public GameObject main;
    private Vector2 velocity;
    public CollisionArea2D collisionArea;

    Vector2 force = new Vector2(30, 0);
    protected override void InitialComponent()
    {
        base.InitialComponent();
        main.SetActive(false);
        collisionArea.Initial(new string[] { GlobalDefine.TagInfo.STICK_MAN_BODY }, go =>
        {
            GameplayManager.Instance.GetStickMan().AddRigidbodyVelocity(force);
        }, null);
    }
    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);
        // The Vector3's z is dropped when it is stored in the Vector2.
        velocity = new Vector3(_data.extraData[0], _data.extraData[1]);
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (isActived == true)
        {
            return;
        }
        base._OnTriggerEnter(targetGo);
        main.SetActive(true);
        main.GetComponent<Rigidbody2D>().isKinematic = true;
        main.GetComponent<Rigidbody2D>().velocity = velocity;
        isActived = true;
    }
}
