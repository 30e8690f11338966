/*
 * A rocket that flies right after a delay set by its id, then explodes. It goes off on reaching a
 * point ahead of its start, when its front trigger touches the stick figure or a vehicle, or, in
 * single-direction mode, on reaching the given target. Its top trigger lets one rider attach: the
 * figure's Spine part or an uncrashed vehicle, joined with a FixedJoint2D that breaks at 10000.
 * Explosion disables all colliders, shows the effect and removes the rocket two seconds later.
 */
using UnityEngine;

public class SceneObjectCollision_Rocket : SceneObjectCollisionBase
{
    private bool isMoving;
    public TriggerArea2D topTriggerArea;
    public TriggerArea2D frowardTriggerArea;
    bool isTopTriggered;
    public GameObject fx;
    public SpriteRenderer sprRender;
    const float EXPLOSION_DISTANCE = 65;
    const float SPEED = 10;
    Vector3 targetPos;
    float force = 80;
    protected override void InitialComponent()
    {
        base.InitialComponent();
        // The body starts kinematic, so only the velocity set by Launch or SingleDirectionMove
        // moves it.
        _rigidbody.isKinematic = true;
        frowardTriggerArea.Initial(new string[] { GlobalDefine.TagInfo.STICK_MAN_BODY, GlobalDefine.TagInfo.VEHICLE }, go =>
         {
             Explosion();
         }, null);
        topTriggerArea.Initial(new string[] { GlobalDefine.TagInfo.STICK_MAN_BODY, GlobalDefine.TagInfo.VEHICLE }, go =>
        {
            // isTopTriggered stops a second rider from adding another joint.
            if (isTopTriggered == false)
            {
                StickManBase stickMan = go.GetComponentInParent<StickManBase>();
                if (stickMan != null)
                {
                    if (go.GetComponent<StickManBodyPart>() != null)
                    {
                        if (go.GetComponent<StickManBodyPart>().bodyType == GlobalDefine.BodyType.Spine.ToString())
                        {
                            gameObject.AddComponent<FixedJoint2D>().breakForce = 10000f;
                            gameObject.GetComponent<FixedJoint2D>().connectedBody = stickMan.GetRigidBody();
                            isTopTriggered = true;
                        }
                    }
                }
                // An intact vehicle attaches when the figure check above did not.
                VehicleBase vehicel = go.GetComponentInParent<VehicleBase>();
                if (isTopTriggered == false && vehicel != null && vehicel.crashed == false)
                {
                    gameObject.AddComponent<FixedJoint2D>().breakForce = 10000f;
                    gameObject.GetComponent<FixedJoint2D>().connectedBody = vehicel.GetRigidBody();
                    isTopTriggered = true;
                }
            }
        }, null);

        fx.SetActive(false);
    }

    protected override void OnStart()
    {
        base.OnStart();
        // The blast point lies 65 units ahead, plus 10 for each id above 1. For id 3 starting at
        // x, it explodes near x + 85.
        targetPos = transform.position + new Vector3(EXPLOSION_DISTANCE + (data.id - 1) * 10, 0, 0);
    }
    void Update()
    {
        if (singleDirection)
        {
            if (Vector3.Distance(transform.position, singleMoveTargerPos) < 1)
            {
                Explosion();
            }
        }
        else
        {
            // isActived is checked only here. In single-direction mode, the guard inside Explosion
            // stops repeats.
            if (Vector3.Distance(transform.position, targetPos) < 1 && isActived == false)
            {
                Explosion();
            }
        }
    }

    public override void SingleDirectionMove(Vector3 _targetPos, float duration, bool autoDestroy)
    {
        singleDirection = true;
        singleMoveTargerPos = _targetPos;
        // Speed is distance over duration, so 20 units in 4 seconds gives 5 per second. Only x
        // velocity is set, so the distance check in Update passes only if the target lies within 1
        // unit of the rocket's path.
        var speed = (transform.position - singleMoveTargerPos).magnitude / duration;
        var dirct = transform.position.x > singleMoveTargerPos.x ? -1 : 1;

        GetComponent<Rigidbody2D>().velocity = new Vector2(dirct * speed, 0);
    }

    public override void StopSingleMove()
    {
        singleDirection = false;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }

    void Launch()
    {
        if (singleDirection)
        {
            return;
        }
        GetComponent<Rigidbody2D>().velocity = new Vector2(SPEED, 0);
        isMoving = true;
        // The x scale is mirrored once, at launch.
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);
        if (configData != null)
        {
            // A zero or missing config keeps the default force of 80.
            if (configData.Length > 0 && configData[0] != 0)
            {
                force = configData[0];
            }
        }
        if (singleDirection == false)
        {
            // Launch is invoked by name after (id - 1) * 2 seconds. Id 1 launches at once and id 3
            // after 4 seconds.
            Invoke("Launch", (data.id - 1) * 2);
        }
    }

    void Explosion()
    {
        if (isActived)
        {
            return;
        }

        // Removing the joint releases any rider before the blast.
        if (gameObject.GetComponent<FixedJoint2D>() != null)
        {
            GameObject.Destroy(gameObject.GetComponent<FixedJoint2D>());
        }
        GetComponent<Rigidbody2D>().isKinematic = true;
        sprRender.gameObject.SetActive(false);
        // Disabling every child collider stops the triggers from firing again in the two seconds
        // before removal.
        Collider2D[] boxes = GetComponentsInChildren<Collider2D>();
        foreach (Collider2D cl in boxes)
        {
            cl.enabled = false;
        }

        StickManUtils.Explosion(transform.position, 15f, force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF);
        fx.SetActive(true);

        // The blacken radius reuses SPEED, so the figure must be within 10 units.
        if (Vector2.Distance(transform.position.ToVector2(), GameplayManager.Instance.GetStickManPosition().ToVector2()) < SPEED)
        {
            GameplayManager.Instance.GetStickMan().ShowBodyColor(Color.black, 3f);
            var partList = new FaceOrginsType[] { FaceOrginsType.Nose, FaceOrginsType.Ear, FaceOrginsType.ExtraFace };
            GameplayManager.Instance.GetStickMan().expression.ShowOrgansColor(partList, Color.black, 3, true);
        }
        isActived = true;

        // DelayDes is also invoked by name.
        Invoke("DelayDes", 2);
    }

    void DelayDes()
    {
        DestroySelf(false);
    }

    protected override void GameStateHandler(GlobalDefine.GameState gameState)
    {
        base.GameStateHandler(gameState);
        switch (gameState)
        {
            case GlobalDefine.GameState.OnGameStart:
                break;
        }
    }
}
