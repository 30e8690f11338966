using System.Collections;
using UnityEngine;

/// <summary>
/// 场景物体基类
/// Base of every scene object. Hooks run in this order: InitialComponent and RegisterGameEvent in
/// Awake (during the factory's Instantiate), SetData from the holder or spawner right after, then
/// ResetData and OnStart in Start. OnReset and OnReplay run ResetData again.
/// </summary>
public class SceneObjectBase : MonoBehaviour
{
    /// <summary>
    /// The type the object was created as (EntityFactory.CreateSceneObject sets it); _OnActive
    /// reports it.
    /// </summary>
    public SceneObjectType sceneObjectType;
    /// <summary>
    /// Placement data; a default one until SetData, so a created object can be given an id at once.
    /// </summary>
    public SceneObjectData data = new SceneObjectData();

    /// <summary>
    /// Set by the subclasses when their one-off effect has happened; ResetData clears it.
    /// </summary>
    protected bool isActived;
    /// <summary>
    /// Set while the object travels to singleMoveTargerPos (SingleDirectionMove).
    /// </summary>
    protected bool singleDirection;
    protected Vector3 singleMoveTargerPos;

    private Coroutine singleMoveCoroutine;

    private void Awake()
    {
        InitialComponent();
        RegisterGameEvent();
    }

    private void Start()
    {
        // ResetData comes after SetData (it may use what SetData found) and before OnStart.
        ResetData();
        OnStart();
    }

    private void OnDestroy()
    {
        // Objects destroyed with Destroy(gameObject) instead of DestroySelf stop listening too.
        DeregisterGameEvent();
    }

    /// <summary>
    /// 初始化组件
    /// </summary>
    protected virtual void InitialComponent()
    {
    }

    /// <summary>
    /// 设置数据: the holder's or spawner's data and the config row (null when the scene has none).
    /// </summary>
    public virtual void SetData(SceneObjectData _data, float[] configData)
    {
        data = _data;
    }

    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// 重置数据: the state a round starts with.
    /// </summary>
    protected virtual void ResetData()
    {
        isActived = false;
    }

    protected virtual void RegisterGameEvent()
    {
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
    }

    protected virtual void DeregisterGameEvent()
    {
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
    }

    protected virtual void GameStateHandler(GlobalDefine.GameState gameState)
    {
        if (gameState == GlobalDefine.GameState.OnReset || gameState == GlobalDefine.GameState.OnReplay)
        {
            ResetData();
        }
    }

    /// <summary>
    /// Runs when the object destroys itself through DestroySelf.
    /// </summary>
    public virtual void _OnDestroy()
    {
    }

    /// <summary>
    /// 销毁; reset is true when the object goes because the round is reset or replayed, false when
    /// it goes during play.
    /// </summary>
    public virtual void DestroySelf(bool reset = false)
    {
        _OnDestroy();
        Destroy(gameObject);
    }

    /// <summary>
    /// 单向移动: moves at constant speed from where it is to _targetPos (x and y) in duration
    /// seconds, then destroys itself if autoDestroy.
    /// </summary>
    public virtual void SingleDirectionMove(Vector3 _targetPos, float duration, bool autoDestroy)
    {
        singleDirection = true;
        singleMoveTargerPos = new Vector3(_targetPos.x, _targetPos.y, transform.position.z);
        if (singleMoveCoroutine != null)
        {
            StopCoroutine(singleMoveCoroutine);
        }
        singleMoveCoroutine = StartCoroutine(IEnum_SingleDirectionMove(duration, autoDestroy));
    }

    public virtual void StopSingleMove()
    {
        singleDirection = false;
        if (singleMoveCoroutine != null)
        {
            StopCoroutine(singleMoveCoroutine);
            singleMoveCoroutine = null;
        }
    }

    IEnumerator IEnum_SingleDirectionMove(float duration, bool autoDestroy)
    {
        // A duration of zero or less arrives on the first frame.
        float speed = duration > 0 ? (singleMoveTargerPos - transform.position).magnitude / duration : float.MaxValue;
        while (true)
        {
            Vector3 offset = singleMoveTargerPos - transform.position;
            float step = speed * Time.deltaTime;
            if (offset.magnitude <= step)
            {
                transform.position = singleMoveTargerPos;
                break;
            }
            transform.position += offset.normalized * step;
            yield return null;
        }
        singleMoveCoroutine = null;
        if (autoDestroy)
        {
            DestroySelf(false);
        }
    }

    /// <summary>
    /// 物体被激活: tells the listeners (achievements, objects waiting for this one) which type of
    /// object went off; the object itself is the argument.
    /// </summary>
    protected void _OnActive()
    {
        UFEventCenter.BroadCast<SceneObjectType, object>(UFGameEvent.GP_OnSceneObjectActive, sceneObjectType, this);
    }

    /// <summary>
    /// Gives velocity to what targetGo belongs to: the whole stick man, a vehicle (corrected by its
    /// mass, as BoxGlove does) or else the object's own rigidbody.
    /// </summary>
    protected void AddVelocityToTargetGo(GameObject targetGo, Vector2 velocity)
    {
        StickManBase stickMan = targetGo.GetComponentInParent<StickManBase>();
        if (stickMan != null)
        {
            stickMan.AddRigidbodyVelocity(velocity);
            return;
        }
        VehicleBase vehicle = targetGo.GetComponentInParent<VehicleBase>();
        if (vehicle != null)
        {
            vehicle.AddRigidbodyVelocity(velocity / vehicle.GetMassCorrectValue());
            return;
        }
        Rigidbody2D rb = targetGo.GetComponentInParent<Rigidbody2D>();
        if (rb != null)
        {
            rb.velocity += velocity;
        }
    }

    /// <summary>
    /// 物理死亡: stops any scripted move and hands the object to physics with this velocity and spin.
    /// </summary>
    protected void PhysicDead(Vector2 velocity, float torque)
    {
        StopSingleMove();
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.isKinematic = false;
        rb.velocity = velocity;
        rb.AddTorque(torque);
    }
}
