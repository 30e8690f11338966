/*
 * Launches a hidden plane when its trigger is first entered: the model appears, the body turns
 * dynamic and it flies at speed toward targetPos. Its first Ground contact calls Explosion, which
 * applies a radial push and blackens a stick man within 10 units. Explosion also shows an effect,
 * slows the plane, hides hideFxs and calls DestroySelf. While flying, hitting stick-man body parts
 * knocks them away at a random angle.
 */
using UnityEngine;

public class SceneObjectActive_FallingPlane : SceneObjectTriggerBase
{
    public Transform main;
    public Transform targetPos;

    /// <summary>
    /// Launch speed in units per second.
    /// </summary>
    private float speed = 25f;
    /// <summary>
    /// Explosion strength; any configData[0] replaces it, including zero.
    /// </summary>
    private float force = 100f;
    /// <summary>
    /// Stops repeated ground contacts from exploding more than once.
    /// </summary>
    private bool crashed;

    public GameObject[] hideFxs;

    private void Launch()
    {
        // isActived, shared with the trigger handler, makes the launch happen only once.
        if (isActived)
        {
            return;
        }
        isActived = true;

        main.gameObject.SetActive(true);
        GetComponent<Rigidbody2D>().isKinematic = false;
        // Normalized, so the speed doesn't depend on distance. A target 30 right and 40 below
        // gives (0.6, -0.8) × 25 = (15, -20).
        GetComponent<Rigidbody2D>().velocity = ((targetPos.transform.position - transform.position).ToVector2()).normalized * speed;
        StickManUtils._LookAt(transform, targetPos.position.ToVector2(), 90);

    }

    protected override void InitialComponent()
    {
        base.InitialComponent();

        // The model stays hidden until Launch.
        main.gameObject.SetActive(false);
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        if (configData != null && configData.Length > 0)
        {
            force = configData[0];
        }
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (isActived)
        {
            return;
        }

        base._OnTriggerEnter(targetGo);

        Launch();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ground"))
        {
            if (!crashed)
            {
                Explosion();
                crashed = true;
            }
        }
        else if (collision.collider.CompareTag("StickManBody"))
        {
            // The direction from the plane to the part, turned by a random whole angle from -45 to
            // 44 (integer Random.Range), then scaled to a speed of 35.
            Vector2 forceDirection = (collision.collider.transform.position - transform.position).ToVector2();
            forceDirection = forceDirection.Rotate(Random.Range(-45, 45)).normalized;

            AddVelocityToTargetGo(collision.collider.gameObject, forceDirection * 35f);
        }
    }

    private void Explosion()
    {
        // The strength passed on is the configured force times GLOBAL_FORCE_COEF.
        StickManUtils.Explosion(transform.position, 18, force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF);
        if (Vector2.Distance(transform.position.ToVector2(), UFSingleton<GameplayManager>.Instance.GetStickManPosition().ToVector2()) < 10f)
        {
            // Body, nose, ear and extra face turn black for 3 s.
            UFSingleton<GameplayManager>.Instance.GetStickMan().ShowBodyColor(Color.black, 3f);
            UFSingleton<GameplayManager>.Instance.GetStickMan().expression.ShowOrgansColor(new FaceOrginsType[] {
                FaceOrginsType.Nose , FaceOrginsType.Ear, FaceOrginsType.ExtraFace}, Color.black, 3f);
        }
        UFSingleton<FxManager>.Instance.ShowFx("Explosion", transform.position, Vector3.one * 1.2f);

        // Keeps only 10% of the velocity at impact.
        GetComponent<Rigidbody2D>().velocity *= 0.1f;

        foreach (GameObject hideFx in hideFxs)
        {
            hideFx.SetActive(false);
        }

        DestroySelf(false);
    }
}
