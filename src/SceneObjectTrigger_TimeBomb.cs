/*
 * Time bomb that starts a countdown when triggered and explodes at its end. Entry shows main,
 * which lets Update run the timer down from 3.5. Each time the whole-second part changes, the
 * matching digit object is shown. Explosion releases the effect, destroys the bomb, applies a
 * blast of radius 15 and darkens a stick man within 15 units.
 */
using UnityEngine;

/// <summary>
/// 定时炸弹
/// </summary>
public class SceneObjectTrigger_TimeBomb : SceneObjectTriggerBase
{
    public GameObject[] timeCountObjs;
    public GameObject main;
    public GameObject fx;

    private float force = 80;

    private float explosionTimer = 3.5f;
    private int timeCount = 3;

    protected override void InitialComponent()
    {
        base.InitialComponent();
        OnTimeCount(timeCount);
        fx.gameObject.SetActive(false);
        main.SetActive(false);
    }

    private void Update()
    {
        if (main.activeSelf)
        {
            explosionTimer -= Time.deltaTime;

            // Trace: the digit 3 stays for 0.5 s, then 2 and 1 stay for 1 s each. At 2.5 s after
            // entry the value reaches 0 and the bomb explodes.
            if ((int)explosionTimer != timeCount)//计时
            {
                timeCount = (int)explosionTimer;
                OnTimeCount(timeCount);
                if (timeCount == 0)//爆炸
                {
                    Explosion();
                }
            }
        }
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (main.activeSelf)
        {
            return;
        }
        base._OnTriggerEnter(targetGo);

        main.SetActive(true);
    }

    private void OnTimeCount(int value)
    {
        if (timeCountObjs == null)
        {
            return;
        }
        // Values outside the array are ignored, so the current digit stays showing.
        if (value < 0 || value > timeCountObjs.Length - 1)
        {
            return;
        }

        foreach (var timeCountObj in timeCountObjs)
        {
            timeCountObj.gameObject.SetActive(false);
        }
        timeCountObjs[value].gameObject.SetActive(true);
    }

    private void Explosion()
    {
        fx.gameObject.SetActive(true);
        // Unparenting keeps the effect alive after the bomb is destroyed; the effect is removed 3
        // s later.
        fx.transform.SetParent(null);
        Destroy(fx, 3f);
        // Destroy takes effect at the end of the frame, so the lines below still run on this
        // object.
        Destroy(gameObject);
        StickManUtils.Explosion(transform.position, 15f, force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF, false, false);

        isActived = true;

        if (Vector2.Distance(transform.position.ToVector2(), UFSingleton<GameplayManager>.Instance.GetStickManPosition().ToVector2()) < 15)
        {
            UFSingleton<GameplayManager>.Instance.GetStickMan().ShowBodyColor(Color.black, 3);
            UFSingleton<GameplayManager>.Instance.GetStickMan().expression.ShowOrgansColor(new FaceOrginsType[] { FaceOrginsType.Nose, FaceOrginsType.Ear, FaceOrginsType.ExtraFace }, Color.black, 3, true);
        }
    }
}
