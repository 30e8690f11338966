/*
 * Flies a pelican at 15 units/s along its facing and, during formal play, steers it toward the
 * stick man. When its trigger meets a stick-man part it welds itself to the stick man with a
 * FixedJoint2D. Touching Ground kills it: it shows expression 2, calls PhysicDead, removes the
 * trigger area and any joint, and sets isDead so Update stops.
 */
using UnityEngine;

public class SceneObjectActive_Pelican : SceneObjectTriggerBase, SceneObjectActiveInterface
{
    /// <summary>
    /// SetExpression keeps exactly one of these active; index 0 is set at start and 2 on death.
    /// </summary>
    public GameObject[] expressions;
    
    private bool isDead;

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

    protected override void InitialComponent()
    {
        base.InitialComponent();

        // Active
        moveSpeed = 10;
        InitialActive(transform);

        // Construct
        GetComponent<Rigidbody2D>().isKinematic = true;

        // Skin
        SetExpression(0);
    }

    void Update()
    {
        if (isDead)
        {
            return;
        }

        // The base velocity (-15, 0) is rotated by the z angle every frame, before _MoveToPosition
        // is called with the same body.
        GetComponent<Rigidbody2D>().velocity = new Vector2(-15, 0).Rotate(transform.eulerAngles.z);
        if (UFSingleton<GameplayManager>.Instance.IsFormalGameplaying()
            && UFSingleton<GameplayManager>.Instance.GetStickMan() != null)
        {
            this._MoveToPosition(GetComponent<Rigidbody2D>(), UFSingleton<GameplayManager>.Instance.GetStickManPosition());
            // Turns to face the stick man only while not attached.
            if (gameObject.GetComponent<FixedJoint2D>() == null)
            {
                this._LookAt((Vector2)UFSingleton<GameplayManager>.Instance.GetStickManPosition(), 90);
            }
        }
    }

    protected override string[] GetTriggerObjectTags()
    {
        return new string[]
        {
            "StickManBody",
            "Ground"
        };
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        // Ground is handled before the guard below, so an attached pelican still dies when it
        // lands.
        if (targetGo.CompareTag("Ground"))
        {
            SetExpression(2);
            // The integer Random.Range excludes its max, so each component is a whole number from
            // 5 to 9.
            PhysicDead(new Vector2(Random.Range(5, 10), Random.Range(5, 10)), 100);
            isDead = true;
            Destroy(triggerArea.gameObject);
            if (gameObject.GetComponent<FixedJoint2D>() != null)
            {
                Destroy(gameObject.GetComponent<FixedJoint2D>());
            }
        }

        // Each later trigger after attaching or dying is ignored here.
        if (isActived || isDead)
        {
            return;
        }

        base._OnTriggerEnter(targetGo);

        StickManBase _stickManBase = targetGo.GetComponentInParent<StickManBase>();
        if (_stickManBase != null)
        {
            // The joint links to the stick man's body and breaks above a force of 10000; isActived
            // then blocks a second attach.
            gameObject.AddComponent<FixedJoint2D>().breakForce = 10000;
            gameObject.GetComponent<FixedJoint2D>().connectedBody = _stickManBase.GetRigidBody();

            isActived = true;
        }
    }

    protected void SetExpression(int index)
    {
        // A null array or an out-of-range index leaves the current expression unchanged.
        if (expressions == null || index < 0 || index > expressions.Length - 1)
        {
            return;
        }
        for (int i = 0; i < expressions.Length; i++)
        {
            expressions[i].SetActive(false);
        }

        expressions[index].SetActive(true);
    }
}
