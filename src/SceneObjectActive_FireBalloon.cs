/*
 * Floats a balloon back and forth over x -60..60 while in Float. When its trigger is first entered
 * during play, it shows the bone point nearest the hitter as a blow effect and switches to
 * Falling1. Falling1 fires the animator trigger, makes the body dynamic, disables colliderGo,
 * plays a sound and destroys the balloon below y = -100. SetDirection is its own version: it turns
 * the first child 0° or 180° about y and sets the local z of directionObjects to ±0.1.
 */
using UnityEngine;

public class SceneObjectActive_FireBalloon : SceneObjectTriggerBase, SceneObjectActiveInterface
{
    public enum FireBalloonState
    {
        Float,
        Falling1,
        Falling2
    }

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
        // With no children there is no icon to turn, so the call does nothing.
        if (transform.childCount == 0)
        {
            return;
        }

        Transform icon = transform.GetChild(0);

        if (!forward)
        {
            icon.transform.eulerAngles = new Vector3(0f, 0f, 0f);
            foreach (Transform tr in directionObjects)
            {
                tr.transform.localPosition = new Vector3(tr.transform.localPosition.x,
                    tr.transform.localPosition.y, 0.1f);
            }
        }
        else
        {
            // Turning 180° about y mirrors the icon, and directionObjects move to local z -0.1
            // instead of 0.1.
            icon.transform.eulerAngles = new Vector3(0f, 180f, 0f);
            foreach (Transform tr in directionObjects)
            {
                tr.transform.localPosition = new Vector3(tr.transform.localPosition.x,
                    tr.transform.localPosition.y, -0.1f);
            }
        }
    }
    #endregion

    /// <summary>
    /// Candidate spots for the blow effect; all are hidden at start and only the one nearest the
    /// hitter is shown.
    /// </summary>
    public Transform[] bonePoints;
    public Transform[] directionObjects;
    /// <summary>
    /// Disabled once the balloon starts falling.
    /// </summary>
    public GameObject colliderGo;

    private FireBalloonState state;
    private Animator animator;

    protected override void InitialComponent()
    {
        base.InitialComponent();

        // Actice
        animator = transform.GetComponentInChildren<Animator>();
        moveSpeed = 4;
        activityRange = new Vector2(-60, 60);
        state = FireBalloonState.Float;

        foreach (var _point in bonePoints)
        {
            _point.gameObject.SetActive(false);
        }

        // Rigidbody
        GetComponent<Collider2D>().enabled = false;
        // Kinematic while floating so ShuttleMove controls it; Falling1 hands it to physics.
        GetComponent<Rigidbody2D>().isKinematic = true;

        InitialActive(transform);
    }

    void Update()
    {
        // update state
        UpdateState();
    }

    private void SwitchState(FireBalloonState newState)
    {
        // There is no same-state check or exit hook here. _OnTriggerEnter only switches out of
        // Float, so Falling1 is entered once.
        state = newState;
        OnStateEnter(state);
    }

    private void UpdateState()
    {
        if (state == FireBalloonState.Float)
        {
            ShuttleMove();
        }
        else if (state == FireBalloonState.Falling1)
        {
            // Falling1 destroys the balloon once it drops below y = -100.
            if (transform.position.y < -100f)
            {
                DestroySelf(false);
            }
        }
    }

    private void OnStateEnter(FireBalloonState _state)
    {
        if (_state == FireBalloonState.Falling1)
        {
            // The trigger name is the state's name, so it must match the Animator parameter.
            animator.SetTrigger(_state.ToString());
            GetComponent<Rigidbody2D>().isKinematic = false;
            colliderGo.SetActive(false);
            UFSingleton<AudioManager>.Instance.PlayAudio("FireBalloonDes");
        }
        else if (_state == FireBalloonState.Falling2)
        {
            animator.SetTrigger(_state.ToString());
        }
    }

    #region trogger

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive())
        {
            return;
        }

        // 火球气囊，只生效一次
        if (state != FireBalloonState.Float)
        {
            return;
        }

        base._OnTriggerEnter(targetGo);

        // 选择生成的位置
        Transform tranForBlow = null;
        // The first pass finds the smallest distance, and the second picks a point at exactly that
        // distance; on a tie the last one wins. Distances of 3, 1, 1 pick the third point.
        float distance = float.MaxValue;
        foreach (var _point in bonePoints)
        {
            if (Vector3.Distance(targetGo.transform.position, _point.position) < distance)
            {
                distance = Vector3.Distance(targetGo.transform.position, _point.position);
            }
        }

        foreach (var _point in bonePoints)
        {
            if (Vector3.Distance(targetGo.transform.position, _point.position) == distance)
            {
                tranForBlow = _point;
            }
        }

        SetBlowEffect(tranForBlow);

        SwitchState(FireBalloonState.Falling1);
    }

    private void SetBlowEffect(Transform tran)
    {
        // Shows the point squashed to 0.2 on x, together with its first child.
        tran.localScale = new Vector3(0.2f, 1, 1);
        tran.gameObject.SetActive(true);

        if (tran.childCount > 0)
        {
            tran.GetChild(0).gameObject.SetActive(true);
        }
    }

    protected override void _OnTriggerExit(GameObject targetGo)
    {
        base._OnTriggerExit(targetGo);
    }

    #endregion

    public override void _OnDestroy()
    {
        base._OnDestroy();

    }
}
