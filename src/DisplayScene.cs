/*
 * Runs the display scene with a daily reward chest and a bobbing sign. Awake runs the shared layer
 * setup and shows the chest only if today's register reward is not yet taken. Start picks the sign
 * sprite by language and places the chest by device type. Clicking the chest claims the reward,
 * shows the effect and hides the chest 0.2 s later.
 */
using Constant;
using DG.Tweening;
using UnityEngine;

public class DisplayScene : SceneBase
{
    public GameObject dailyObj;
    public GameObject dailyClickObj;

    public SpriteRenderer sign;
    public Sprite[] signSprites;
    public GameObject fx;

    private void Awake()
    {
        base.OnAwake();

        dailyObj.SetActive(!UFSingleton<RegisterManager>.Instance.todayAcquiredRegisterReward);

        fx.gameObject.SetActive(false);
    }

    private void Start()
    {
        if (UFSingleton<UFLocalization>.Instance.IsChinese())
        {
            sign.sprite = signSprites[0];
        }
        else
        {
            sign.sprite = signSprites[1];
        }
        // Loops forever as a yoyo, rising 1 unit over 0.5 s and returning. SetUpdate(true) keeps
        // it running when the time scale is zero.
        sign.transform.DOMoveY(sign.transform.position.y + 1, 0.5f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);

        if (UFUnityTools.GetDeviceType() == IPhoneDeviceType.IPhoneX)
        {
            dailyObj.transform.localPosition = new Vector3(-6.23f, 6.13f, 0);
        }
        else
        {
            dailyObj.transform.localPosition = new Vector3(13.09f, 2.42f, 0);
        }
    }

    /// <summary>
    /// Replaces the base update without calling it, so the parallax layer movement does not run in
    /// this scene.
    /// </summary>
    protected override void OnUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo))
            {
                var targetGo = hitInfo.collider.gameObject;
                if (targetGo == dailyClickObj)
                {
                    UFSingleton<RegisterManager>.Instance.AcquireReward();
                    Invoke("HideChest", 0.2f);
                    fx.gameObject.SetActive(true);
                }
            }
        }
    }

    private void HideChest()
    {
        dailyObj.SetActive(false);
    }
}
