/*
 * Flies a kinematic bomber back and forth along a fixed x band and drops pooled "BomberCastObj"
 * objects while the stick man is inside that band. Update re-picks its target end every
 * getTargetInterval seconds and turns back at either end. It steps at moveSpeed and bobs around
 * origionHeight, which OnStart records. A trigger hit hands the body to PhysicDead, turns the
 * animator off, makes the body dynamic and sets isDead, which stops both Update and any later
 * trigger.
 */
using DG.Tweening;
using UnityEngine;

public class SceneObjectActive_Bomber : SceneObjectTriggerBase, SceneObjectActiveInterface
{
    #region Interface
    public Transform _transform { get; set; }
    /// <summary>
    /// The x component is the left world-x bound and y the right one; Update compares positions
    /// against both and uses them directly as targets.
    /// </summary>
    public Vector2 activityRange { get; set; }
    public float moveSpeed { get; set; }
    /// <summary>
    /// Baseline y recorded in OnStart; Update overwrites y every frame from this value.
    /// </summary>
    public float origionHeight { get; set; }
    public Vector2 targetPos { get; set; }

    public void InitialActive(Transform t)
    {
        this._InitialActive(t);
    }

    public void ShuttleMove()
    {
        this._ShuttleMove(true);
    }

    public void SetDirection(bool forward)
    {
        this._SetDirection(forward);
    }
    #endregion

    /// <summary>
    /// Seconds between target choices; targetPos is only refreshed when getTargetTimer reaches
    /// zero.
    /// </summary>
    public float getTargetInterval = 0.6f;
    private float getTargetTimer;
    /// <summary>
    /// Seconds between drops; castTimer starts at zero, so the first Cast comes on the first frame
    /// that qualifies.
    /// </summary>
    private float castInterval = 0.5f;
    /// <summary>
    /// Mass given to each dropped object's Rigidbody2D; a non-zero configData[2] replaces it.
    /// </summary>
    private float castGoMass = 10;
    private float castTimer;
    private Animator animator;
    private bool isDead;

    protected override void InitialComponent()
    {
        base.InitialComponent();

        // Actice
        activityRange = new Vector2(-36, -3);
        moveSpeed = 4;
        InitialActive(transform);

        // While kinematic, the body follows the scripted motion in Update instead of physics,
        // until _OnTriggerEnter turns isKinematic off.
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<Collider2D>().enabled = false;

        // Show
        animator = GetComponentInChildren<Animator>();
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        // Needs at least three entries, and a zero in slot 2 keeps the default of 10, so a mass of
        // zero can't be configured.
        if (configData != null && configData.Length > 2)
        {
            if (configData[2] != 0)
            {
                castGoMass = configData[2];
            }
        }
    }

    protected override void OnStart()
    {
        base.OnStart();

        origionHeight = transform.position.y;
    }

    void Update()
    {
        if (isDead)
        {
            return;
        }

        // 更新攻击时间
        getTargetTimer -= Time.deltaTime;

        float activityDetX = 0;
        // Choosing a target and bombing happen only while the stick man's x is strictly inside the
        // range. Outside it the bomber keeps heading for its last target.
        if (activityRange.x < UFSingleton<GameplayManager>.Instance.GetStickManPosition().x
            && UFSingleton<GameplayManager>.Instance.GetStickManPosition().x < activityRange.y)
        {
            if (UFSingleton<GameController>.Instance.IsGamePlayingOrCountDown())
            {
                if (getTargetTimer <= 0)
                {
                    // Picks the end beyond the stick man. For example, with a range of (-36, -3)
                    // and the bomber at -20, a stick man at -30 gives -36 and one at -10 gives -3.
                    if (UFSingleton<GameplayManager>.Instance.GetStickManPosition().x < transform.position.x)
                    {
                        activityDetX = activityRange.x;
                    }
                    else
                    {
                        activityDetX = activityRange.y;
                    }

                    // targetPos is a Vector2, so the z of this Vector3 is dropped by the implicit
                    // conversion.
                    targetPos = new Vector3(activityDetX, transform.position.y, transform.position.z);
                    getTargetTimer = getTargetInterval;
                }

                // Countdown alone only steers; drops need the game to be actually playing.
                if (UFSingleton<GameController>.Instance.IsGamePlaying())
                {
                    castTimer -= Time.deltaTime;
                    if (castTimer <= 0)
                    {
                        Cast();
                        castTimer = castInterval;
                    }
                }
            }
        }

        // Passing either end sends the target to the other end whatever the stick man does, which
        // keeps the bomber shuttling inside the band.
        if (transform.position.x > activityRange.y)
        {
            activityDetX = activityRange.x;
            targetPos = new Vector3(activityDetX, transform.position.y, transform.position.z);
        }
        if (transform.position.x < activityRange.x)
        {
            activityDetX = activityRange.y;
            targetPos = new Vector3(activityDetX, transform.position.y, transform.position.z);
        }

        // The step is always the full moveSpeed times deltaTime in the sign of detX and is never
        // scaled by the remaining distance; a detX of exactly zero steps left.
        var detX = targetPos.x - transform.position.x;
        // Steps moveSpeed units per second toward the target.
        float dr = moveSpeed * Time.deltaTime * (detX > 0 ? 1 : -1);
        transform.position += new Vector3(dr, 0, 0);
        // Gives origionHeight plus cos(3t): a bob of ±1 unit with a period of about 2.1 s.
        transform.SetPosY(origionHeight + Mathf.Cos(3f * Time.time));

        // Exact float comparison works because targetPos.x is assigned straight from the range
        // components. A zero default target falls into the last branch.
        if (targetPos.x == activityRange.x)
        {
            SetDirection(false);
        }
        else if (targetPos.x == activityRange.y)
        {
            SetDirection(true);
        }
        else
        {
            SetDirection(true);
        }
    }

    private void Cast()
    {
        GameObject castGo = UFSingleton<UFObjectsPool>.Instance.RequestObject("BomberCastObj");
        // Placed 2 units below the bomber and reparented to the common container, so it doesn't
        // move with the bomber.
        castGo.transform.position = transform.position - new Vector3(0, 2, 0);
        castGo.transform.SetParent(UFSingleton<GameplayManager>.Instance.GetCommonContainer());
        if (castGo.GetComponent<Rigidbody2D>() != null)
        {
            castGo.GetComponent<Rigidbody2D>().mass = castGoMass;
        }
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive())
        {
            return;
        }

        if (isDead)
        {
            return;
        }

        base._OnTriggerEnter(targetGo);

        Vector2 targetGoMomentum = Vector2.zero;
        if (targetGo.GetComponent<Rigidbody2D>() != null)
        {
            // A hitter moving at (10, 0) gives (7, 5), which is 70% of its velocity plus an upward
            // 5. Without a Rigidbody2D the momentum stays zero.
            targetGoMomentum = targetGo.GetComponent<Rigidbody2D>().velocity * 0.7f + Vector2.up * 5f;
        }
        PhysicDead(targetGoMomentum, 150);

        // Hands the body over to physics; isDead then stops Update and rejects further triggers.
        animator.enabled = false;
        GetComponent<Rigidbody2D>().isKinematic = false;
        isDead = true;
    }

    protected override void _OnTriggerExit(GameObject targetGo)
    {
        base._OnTriggerExit(targetGo);
    }

    protected override void ResetData()
    {
        base.ResetData();
    }
}
