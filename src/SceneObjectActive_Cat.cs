/*
 * Runs a cat with a state machine. It walks inside an x range from extraData and swaps between
 * Walk and Idle on random 3–10 s timers. It becomes Scared when the stick man is within 5 units on
 * one side, and dies on a qualifying stick-man collision. Every change goes through SwitchState,
 * which runs OnStateExit for the old state and then OnStateEnter for the new one. OnStateEnter
 * sets the animator bools, death visuals, sounds and the Scared timer. Pressing T cycles through
 * the living states.
 */
using UnityEngine;

public class SceneObjectActive_Cat : SceneObjectCollisionBase, SceneObjectActiveInterface
{
    #region Interface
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
        this._ShuttleMove(false);
    }

    public void SetDirection(bool forward)
    {
        this._SetDirection(forward);
    }
    #endregion
    
    private enum CatState
    {
        Idle,
        Walk,
        Scared,
        Dead,
    }

    private CatState state;
    /// <summary>
    /// Minimum and maximum seconds used for Random.Range when changeStateTimer is re-armed.
    /// </summary>
    private Vector2 changeStateDuration = new Vector2(3, 10);
    private Animator animator;
    private float changeStateTimer;
    /// <summary>
    /// Time of the last scare; the proximity check only runs once more than 2 s have passed since
    /// then.
    /// </summary>
    private float lastCheckDistanceTime;

    /// <summary>
    /// Hidden on entering Dead and shown again on leaving it.
    /// </summary>
    public GameObject[] eyes;

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        // Needs two extraData values, the left and right x bounds. Otherwise it logs an error and
        // activityRange keeps its default.
        if (data.extraData != null && data.extraData.Length > 1)
        {
            activityRange = new Vector2(data.extraData[0], data.extraData[1]);
        }
        else
        {
            DebugTools.LogError("地图元素Data设置错误:" + gameObject.name);
        }
    }

    protected override void InitialComponent()
    {
        base.InitialComponent();

        animator = transform.GetComponentInChildren<Animator>();
        moveSpeed = 2.5f;
        // Sets the state and calls OnStateEnter directly, so no OnStateExit runs for the default
        // enum value.
        state = CatState.Walk;
        OnStateEnter(state);

        // The first Walk/Idle swap comes after a random 3–10 s.
        changeStateTimer = UnityEngine.Random.Range(changeStateDuration.x, changeStateDuration.y);

        // Kinematic until OnStateEnter(Dead) makes it dynamic.
        GetComponent<Rigidbody2D>().isKinematic = true;

        InitialActive(transform);
    }

    void Update()
    {
        if (state != CatState.Dead && UnityEngine.Input.GetKeyDown(KeyCode.T))
        {
            // Cycling mod 3 only reaches Idle, Walk and Scared, so this key never kills the cat,
            // and a dead cat is left dead.
            SwitchState((CatState)(((int)state + 1) % 3));
        }

        if (state == CatState.Walk)
        {
            // Only Walk moves the cat; Idle and Scared stand still.
            ShuttleMove();
        }
        else if (state == CatState.Idle)
        {

        }

        if (state != CatState.Dead)
        {
            // The timer only counts while positive. On expiry Walk becomes Idle, and Idle or
            // Scared becomes Walk, so a scared cat walks again after the 2 s that OnStateEnter
            // sets.
            if (changeStateTimer > 0)
            {
                changeStateTimer -= Time.deltaTime;
                if (changeStateTimer <= 0)
                {
                    CatState _state = CatState.Walk;
                    if (state == CatState.Walk)
                    {
                        _state = CatState.Idle;
                    }
                    else if (state == CatState.Idle)
                    {
                        _state = CatState.Walk;
                    }
                    SwitchState(_state);
                    changeStateTimer = UnityEngine.Random.Range(changeStateDuration.x, changeStateDuration.y);
                }
            }

            if (Time.time - lastCheckDistanceTime > 2)
            {
                // The product is positive when the sign of the x scale matches the sign of (cat x
                // minus stick man x). With a scale of +1 the stick man must be to the cat's left.
                // If the cat is already Scared, SwitchState does nothing, so the 2 s timer is not
                // restarted.
                if (transform.localScale.x * (transform.position.x - UFSingleton<GameplayManager>.Instance.GetStickManPosition().x) > 0)
                {
                    if (Vector2.Distance(UFSingleton<GameplayManager>.Instance.GetStickManPosition(), transform.position) < 5f)
                    {
                        SwitchState(CatState.Scared);
                        lastCheckDistanceTime = Time.time;
                    }
                }
            }
        }
    }

    private void SwitchState(CatState _state)
    {
        // Re-entering the current state is a no-op: no sound, no animator reset and no timer
        // change.
        if (state == _state)
        {
            return;
        }

        OnStateExit(state);

        state = _state;

        OnStateEnter(state);
    }

    private void OnStateEnter(CatState _state)
    {
        if (animator != null)
        {
            // Clears all three bools, then sets the one named after the new state, so the enum
            // names must match the Animator parameter names.
            animator.SetBool("Walk", false);
            animator.SetBool("Idle", false);
            animator.SetBool("Scared", false);

            animator.SetBool(_state.ToString(), true);
        }

        // switch状态时，done
        if (_state == CatState.Dead)
        {
            // Physics takes over the body, and the Common/Dead child is shown.
            animator.enabled = false;
            GetComponent<Rigidbody2D>().isKinematic = false;
            transform.Find("Common/Dead").gameObject.SetActive(true);

            foreach (GameObject eye in eyes)
            {
                eye.SetActive(false);
            }
            UFSingleton<AudioManager>.Instance.PlayAudio("CatDes");
            UFSingleton<FxManager>.Instance.ShowFx("CatDes", transform.position);
        }
        else if (_state == CatState.Scared)
        {
            // Scared lasts 2 s; the timer in Update then switches to Walk.
            changeStateTimer = 2f;
            UFSingleton<AudioManager>.Instance.PlayAudio("CatYell");
        }
    }

    private void OnStateExit(CatState _state)
    {
        // Only Dead has exit work, which undoes its eye and Common/Dead visuals.
        if (_state == CatState.Dead)
        {
            foreach (GameObject eye in eyes)
            {
                eye.SetActive(true);
            }
            transform.Find("Common/Dead").gameObject.SetActive(false);
        }
    }

    protected override string[] GetCollisionObjectTags()
    {
        return null;
    }

    protected override void _OnCollisionEnter(Collision2D collision)
    {
        if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive())
        {
            return;
        }

        if (state == CatState.Dead)
        {
            return;
        }

        // Only a collision that StickManUtils.CheckCollision accepts with argument 100 kills the
        // cat.
        if (StickManUtils.CheckCollision(collision, 100))
        {
            SwitchState(CatState.Dead);

            // With the cat at x = 3 and the hitter at x = 1, detX is 4, which gives a launch of
            // (4, 10) away from the hitter.
            float detX = (transform.position.x - collision.transform.position.x) * 2f;

            PhysicDead(new Vector2(detX, 10f), 200);

            base._OnCollisionEnter(collision);
        }
    }

    public override void _OnDestroy()
    {
        // Shows the "CatDes" effect again at the cat's position when it is destroyed.
        UFSingleton<FxManager>.Instance.ShowFx("CatDes", transform.position);
        base._OnDestroy();
    }
}
