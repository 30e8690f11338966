/*
 * A corner radar that tracks the stick man on a scene map and can slide in and out, plus a banner
 * announcing high flights. Awake works out the open and closed positions and reads the map's
 * origin and size from its LeftBottom and RightTop markers. It also restores the saved open state,
 * and Update then places the icon every frame. Flight-height events above 500, and a test key,
 * show the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RadarPage : MonoBehaviour
{
    const float RADAR_MAP_WIDTH = 280f;
    public GameObject radarGo;
    public Image sceneImage;
    public Image stickManIcon;
    public Button radarButton;
    public Button hideRadarButton;
    public RectTransform heightInfo;
    Vector2 origionAnchorPos;
    Vector2 sceneSize;
    bool radarOn;
    Vector2 radarOnPos;
    Vector2 radarOffPos;

    Sequence heightInfoSeq;
    void Awake()
    {
        radarButton.onClick.AddListener(delegate ()
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            SetRadarState(!radarOn, true);
        });

        hideRadarButton.onClick.AddListener(delegate ()
        {
            SetRadarState(false, true);
        });
        
        // The closed position moves the radar left by the map image's width. On iPhone X the open
        // position shifts right by 45 units and the closed one by 65.
        if(UFUnityTools.GetDeviceType() == IPhoneDeviceType.IPhoneX)
        {
            radarOnPos = radarGo.GetComponent<RectTransform>().anchoredPosition + new Vector2(45, 0);
            radarOffPos = radarGo.GetComponent<RectTransform>().anchoredPosition - new Vector2(sceneImage.rectTransform.sizeDelta.x, 0) + new Vector2(65, 0);
        }
        else
        {
            radarOnPos = radarGo.GetComponent<RectTransform>().anchoredPosition;
            radarOffPos = radarGo.GetComponent<RectTransform>().anchoredPosition - new Vector2(sceneImage.rectTransform.sizeDelta.x, 0);
        }

        origionAnchorPos = sceneImage.transform.Find("LeftBottom").GetComponent<RectTransform>().anchoredPosition;
        sceneSize = sceneImage.transform.Find("RightTop").GetComponent<RectTransform>().anchoredPosition - origionAnchorPos;

        // The open state persists under the radarOn key and defaults to open.
        radarOn = PlayerPrefs.GetInt("radarOn", 1) == 1 ? true: false;
        SetRadarState(radarOn, false);

        // The height banner starts parked left of view, its own width plus 30 units off.
        heightInfo.anchoredPosition = new Vector2(-heightInfo.sizeDelta.x - 30, heightInfo.anchoredPosition.y);

        UFEventCenter.AddListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
        UFEventCenter.AddListener<int>(UFGameEvent.UI_OnSceneSelect, SceneSelectHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
        UFEventCenter.RemoveListener<int>(UFGameEvent.UI_OnSceneSelect, SceneSelectHandler);
    }

    void GameplayEventHandler(GlobalDefine.GameplayEvent gameplayEvent, object arg)
    {
        if(gameplayEvent == GlobalDefine.GameplayEvent.FlyHeightMax)
        {
            float flyheight = (float)arg;
            // Heights of 500 or less are ignored.
            if(flyheight > 500f)
            {
                ShowHeightInfo(flyheight);
            }
        }
    }

    void SceneSelectHandler(int sceneID)
    {
        sceneImage.sprite = TextureData.GetTexture("RadarMap_" + sceneID);
        if (sceneImage.sprite != null)
        {
            float wx = sceneImage.sprite.rect.width;
            float hy = sceneImage.sprite.rect.height;
            float wRatio = wx / hy;
        }
    }

	void Update ()
    {
        Vector2 pos = UFSingleton<GameplayManager>.Instance.GetStickManPositionInScene();
        // The position is read as a fraction of the map. For example, (0.5, 0.25) lands half the
        // marker span right of LeftBottom and a quarter of it up.
        stickManIcon.GetComponent<RectTransform>().anchoredPosition = origionAnchorPos + new Vector2(sceneSize.x * pos.x, sceneSize.y * pos.y);

        // Pressing O shows the banner with 999.
        if (Input.GetKeyDown(KeyCode.O))
        {
            ShowHeightInfo(999);
        }
    }

    void SetRadarState(bool value, bool anim = false)
    {
        radarOn = value;
        if (anim)
        {
            radarGo.GetComponent<RectTransform>().DOAnchorPos(radarOn ? radarOnPos : radarOffPos, 0.45f);
        }
        else
        {
            radarGo.GetComponent<RectTransform>().anchoredPosition = radarOn ? radarOnPos : radarOffPos;
        }
        // The arrow image is mirrored horizontally while the radar is closed.
        radarButton.transform.Find("Image").localScale = new Vector3(radarOn ? 1 : -1, 1, 1);
        // Each change is saved at once, so the next Awake restores it.
        PlayerPrefs.SetInt("radarOn", radarOn ? 1 : 0);
        PlayerPrefs.Save();
    }

    void ShowHeightInfo(float meter)
    {
        meter = meter.RoundTo(2);
        string localTxt = UFSingleton<UFLocalization>.Instance.GetLocalizationText("FlyHeightInfo");
        // The localized text carries a {0} slot that receives the rounded height.
        localTxt = localTxt.Replace("{0}", meter.ToString());
        heightInfo.GetComponentInChildren<Text>().text = localTxt;

        Vector2 originPos = new Vector2(-heightInfo.sizeDelta.x - 30, heightInfo.anchoredPosition.y);
        Vector2 dstPos = new Vector2((UFUnityTools.GetDeviceType() == IPhoneDeviceType.IPhoneX) ? 50: 0, heightInfo.anchoredPosition.y);

        // A new height cancels any banner in progress and restarts from wherever the banner is. It
        // slides in over 0.4 s, holds for 1.5 s, and slides out over 0.4 s to the parked spot.
        if(heightInfoSeq != null)
        {
            heightInfoSeq.Kill();
        }

        heightInfoSeq = DOTween.Sequence();
        heightInfoSeq.Append(heightInfo.DOAnchorPos(dstPos, 0.4f)).Append(heightInfo.DOAnchorPos(originPos, 0.4f).SetDelay(1.5f).OnComplete(delegate {

            heightInfoSeq = null;
        }));
    }
}
