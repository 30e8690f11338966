/*
 * A shark that carries the stick figure to a fixed point. The ride starts when the figure's Spine
 * part enters the trigger while the gameplay manager allows activation. The shark then joins
 * itself to the figure with a breakable FixedJoint2D, takes the figure's speed along +x and
 * switches to the swim look. While active, Update checks each frame whether the local position is
 * within 1 unit of targetPos from the level data. On arrival it drops the joint, stops, turns
 * idle, clears isActived and pushes the figure with +15 x velocity.
 */
using UnityEngine;

public class SceneObjectActive_Shark : SceneObjectTriggerBase, SceneObjectActiveInterface
{
    private Animator anim;
    public GameObject[] expression;
    public GameObject[] stateFxs;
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
        Transform t = transform;
        t.localScale = new Vector3((forward ? -1 : 1) * Mathf.Abs(t.localScale.x), t.localScale.y, t.localScale.z);
    }

    private void Update()
    {
        if (isActived == true)
        {
            if (Vector2.Distance(this.transform.localPosition.ToVector2(), targetPos) < 1)
            {
                // The joint may already be gone if the break force of 10000 was exceeded, hence
                // the check.
                if (gameObject.GetComponent<FixedJoint2D>() != null)
                {
                    Destroy(gameObject.GetComponent<FixedJoint2D>());
                }
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                SetState(true);
                isActived = false;
                GameplayManager.Instance.GetStickMan().AddRigidbodyVelocity(new Vector2(15, 0));
            }
        }
    }

    /// <summary>
    /// Index 0 of expression and stateFxs is the idle variant and index 1 the swim variant, so both
    /// arrays need at least two entries.
    /// </summary>
    private void SetState(bool idle)
    {
        anim.SetBool("Idle", idle);
        anim.SetBool("Swim", !idle);
        expression[0].SetActive(idle);
        expression[1].SetActive(!idle);
        stateFxs[0].SetActive(idle);
        stateFxs[1].SetActive(!idle);
    }

    protected override void InitialComponent()
    {
        base.InitialComponent();
        InitialActive(transform);
        // The Animator must be found before SetState, which uses it.
        anim = GetComponentInChildren<Animator>();
        SetState(true);
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);
        // extraData[0] and [1] give the arrival point in local coordinates, which Update compares
        // against localPosition.
        targetPos = new Vector2(_data.extraData[0], _data.extraData[1]);
        moveSpeed = 0f;
    }
    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (!GameplayManager.Instance.CanSceneObjectActive())
        {
            return;
        }
        // isActived blocks a new trigger during a ride and is cleared on arrival.
        if (isActived == true)
        {
            return;
        }
        base._OnTriggerEnter(targetGo);
        StickManBodyPart bodyPart = targetGo.GetComponentInParent<StickManBodyPart>();
        if (bodyPart != null)
        {
            if (bodyPart.bodyType == GlobalDefine.BodyType.Spine.ToString())
            {
                moveSpeed = 10;
                isActived = true;
                expression[0].SetActive(true);
                gameObject.AddComponent<FixedJoint2D>().breakForce = 10000f;
                gameObject.GetComponent<FixedJoint2D>().connectedBody = GameplayManager.Instance.GetStickMan().GetRigidBody();
                // Only the figure's speed is copied, and it is redirected along +x.
                GetComponent<Rigidbody2D>().velocity = new Vector2(GameplayManager.Instance.GetStickMan().GetRigidBody().velocity.magnitude, 0);
                SetState(false);
            }
        }
    }
}
