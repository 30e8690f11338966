using System.Collections;
using UnityEngine;

/// <summary>
/// 载具基类
/// Vehicle root, the counterpart of StickManBase: rigidbodies, launch, the rider's posture points
/// and the breaking of its VehicleJoint parts. The first broken joint crashes the vehicle and
/// throws the rider off.
/// </summary>
public class VehicleBase : MonoBehaviour
{
    /// <summary>
    /// Set by EntityFactory.CreateVehicle; picks the launch speeds in GameConfig.VEHICLE_SPEED.
    /// </summary>
    public GlobalDefine.VehicleType vehicleType;
    /// <summary>
    /// Set on the prefab: the rider's body must not collide with this vehicle.
    /// </summary>
    public bool ignoreCollisionWithPlayer;
    /// <summary>
    /// True once any of its joints has broken.
    /// </summary>
    public bool crashed { get; private set; }

    protected Rigidbody2D _rigidbody;
    protected VehicleJoint[] vehicleJoints;

    protected virtual void Awake()
    {
        InitialComponent();
    }

    protected virtual void InitialComponent()
    {
        gameObject.tag = GlobalDefine.TagInfo.VEHICLE;
        gameObject.layer = LayerMask.NameToLayer(GlobalDefine.CollisionLayer.VEHICLE);
        _rigidbody = GetComponent<Rigidbody2D>();
        // The root must have a Rigidbody2D; launch, velocity and the rider's joints use it.
        Asserts.Assert(_rigidbody != null);

        vehicleJoints = GetComponentsInChildren<VehicleJoint>();
        foreach (VehicleJoint vehicleJoint in vehicleJoints)
        {
            vehicleJoint.Initial(this);
        }
    }

    //////////////////////////////////public void/////////////////////////////////////

    public Rigidbody2D GetRigidBody()
    {
        return _rigidbody;
    }

    public void SetKinematic(bool value)
    {
        Rigidbody2D[] rigidbodys = GetComponentsInChildren<Rigidbody2D>();
        foreach (Rigidbody2D rb in rigidbodys)
        {
            rb.isKinematic = value;
        }
    }

    public virtual void Launch(float coef)
    {
        StartCoroutine(IEnum_Launch(coef));
    }

    /// <summary>
    /// Like the stick man's launch: bodies are made dynamic first, the speed is set at the end of the
    /// frame. coef (0..1) picks the speed between the x and y of VEHICLE_SPEED, along the vehicle's
    /// facing; the rider follows through its joints.
    /// </summary>
    IEnumerator IEnum_Launch(float coef)
    {
        coef = Mathf.Clamp01(coef);
        Rigidbody2D[] rigidbodys = GetComponentsInChildren<Rigidbody2D>();
        foreach (Rigidbody2D rb in rigidbodys)
        {
            rb.isKinematic = false;
        }

        yield return new WaitForEndOfFrame();

        Vector2 speedRange = GlobalDefine.GameConfig.VEHICLE_SPEED[vehicleType];
        float speed = Mathf.Lerp(speedRange.x, speedRange.y, coef);
        float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
        Vector2 velocity = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * speed;
        foreach (Rigidbody2D rb in rigidbodys)
        {
            rb.velocity = velocity;
        }
    }

    public void AddRigidbodyVelocity(Vector2 velocity)
    {
        Rigidbody2D[] rigidbodys = GetComponentsInChildren<Rigidbody2D>();
        foreach (Rigidbody2D rb in rigidbodys)
        {
            rb.velocity += velocity;
        }
    }

    /// <summary>
    /// The vehicle's whole mass: a push meant for the stick man is divided by it, so heavier vehicles
    /// move less.
    /// </summary>
    public float GetMassCorrectValue()
    {
        float mass = 0;
        Rigidbody2D[] rigidbodys = GetComponentsInChildren<Rigidbody2D>();
        foreach (Rigidbody2D rb in rigidbodys)
        {
            mass += rb.mass;
        }
        return mass;
    }

    /// <summary>
    /// Where the rider sits: the child Postures/&lt;characterType&gt;/&lt;posture index&gt;.
    /// </summary>
    public Transform GetPostureTran(GlobalDefine.CharacterType characterType, int index)
    {
        return transform.Find("Postures/" + characterType.ToString() + "/" + index);
    }

    /// <summary>
    /// 关节断裂: every broken joint counts as a vehicle destroy; the first one crashes the vehicle
    /// and disconnects the rider.
    /// </summary>
    public void OnJointBroken(VehicleJoint vehicleJoint)
    {
        UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.VehicleJointBroken, vehicleJoint);
        if (crashed)
        {
            return;
        }
        crashed = true;
        UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.VehicleCrash, this);
        UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.DisconnectCharacter, this);
    }
}
