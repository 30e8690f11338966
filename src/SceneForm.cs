/*
 * Drives the scene-selection screen. It builds a horizontal snapping scroller from the scene
 * config, wires buttons that open other forms or start gameplay, and shows an achievement hint
 * with a badge count and a periodic first-purchase popup. Awake wires the buttons and three
 * event-center listeners and builds the scroller, and OnDestroy removes the same three listeners.
 * Each OnOpen refreshes the tip text and the achievement hint and advances a static open counter.
 * When the scroller changes page, the form looks up that page's scene type and switches the
 * background music.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;
using UnityFramework.UI;
using UnityFramework;
using UnityEngine.Events;
using static GlobalDefine;
using UnityEngine.UI.Extensions;

public class SceneForm : UIFormBase
{
    public Text gameTips;
    
    public Text achievementTips;
    public Transform tipsNode;
    public Button achievementButton;
    
    public Button backButton;
    public Button playButton;
    public Button shopButton;

    public HorizontalScrollSnap sceneScroller;
    
    public List<ScenePanelUnit> scenePanelList;
    
    /// <summary>
    /// Maps a scroller page index to the scene type shown on that page. InitialSceneScroller
    /// rebuilds it, and SelectionPageChangeHandler reads it to pick the music.
    /// </summary>
    private Dictionary<int, GlobalDefine.GameSceneType> sceneTypeDic = new Dictionary<int, GlobalDefine.GameSceneType>();
    
    private Vector2 prevPosition;
    private bool touching;
    
    private float pointerDownTime;

    public GameObject bottom;

    /// <summary>
    /// Because it is static, the count survives this form being destroyed and recreated and is
    /// shared by every instance. It only grows while TutorialProgress is nonzero.
    /// </summary>
    private static int OpenTimes = 0;

    void Awake()
    {
        uiFormName = UIFormName.SceneForm;
        uiFormType = UIFormType.Normal;
        base.OnAwake();

        backButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.MenuForm);
        });
        playButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<GameController>.Instance.EnterGameplayScene();
        });
        shopButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.ShopForm);
        });
        achievementButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.AchievementForm);
        });

        // Each listener added here is removed with the same handler in OnDestroy, so the event
        // center does not keep calling into a destroyed form.
        UFEventCenter.AddListener<GameData>(UFGameEvent.OnGameDataChange, GameDataHandler);
        UFEventCenter.AddListener<AchievementData>(UFGameEvent.OnAchievementComplete, AchievementCompleteHandler);
        UFEventCenter.AddListener<UIFormName, bool>(UFGameEvent.UI_OnUIFormShowClose, UIFormShowCloseHandler);


        // The scroller is built in Awake, not OnOpen, so the pages reflect the config as it was
        // when the form was created.
        InitialSceneScroller();
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<GameData>(UFGameEvent.OnGameDataChange, GameDataHandler);
        UFEventCenter.RemoveListener<AchievementData>(UFGameEvent.OnAchievementComplete, AchievementCompleteHandler);
        UFEventCenter.RemoveListener<UIFormName, bool>(UFGameEvent.UI_OnUIFormShowClose, UIFormShowCloseHandler);
    }

    // Use this for initialization
    void Start()
    {
        base.OnStart();
        // The child is found by the path "Content/Center". If it is renamed or moved in the
        // prefab, Find returns null and this line throws.
        transform.Find("Content/Center").localScale = Vector3.one * UFUnityTools.GetScreenCorrectValue(1.5f, 1f);
    }
    

    protected override void OnOpen()
    {
        base.OnOpen();

        gameTips.text = UFSingleton<GameDataManager>.Instance.GetRandomGameTips();

        UpdateAchievementTipInfo();

        // Trace: OpenTimes starts at 0, so the first counted open skips the popup and sets it to
        // 1. The popup appears when OpenTimes is 5, 10 or 15 before the increment, which is the
        // 6th, 11th and 16th counted open. It never appears once the first purchase has been made.
        if (TutorialManager.TutorialProgress != 0)
        {
            if (OpenTimes != 0 && OpenTimes % 5 == 0 && !GameDataManager.AlreadyFirstPurchase)
            {
                UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.FirstPurchaseForm);
            }
            OpenTimes++;
        }
    }

    private void GameDataHandler(GameData data)
    {
    }

    private void AchievementCompleteHandler(AchievementData aData)
    {
    }

    /// <summary>
    /// 商店出现消失
    /// </summary>
    private void UIFormShowCloseHandler(UIFormName uiFormName, bool state)
    {
        // Only the shop closing matters here; the shop opening and events from every other form
        // are ignored.
        if (uiFormName == UIFormName.ShopForm && state == false)
        {
            // Turning the node off and then on makes Unity run OnDisable and OnEnable on it and
            // its children, so their enable-time refresh runs again after the shop closes.
            bottom.SetActive(false);
            bottom.SetActive(true);
        }
    }

    private void TutorialProgressHandler(int tutorialProgress)
    {
        Debug.LogError(tutorialProgress);
        if (tutorialProgress == -1)
        {
            InitialSceneScroller();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //每5秒刷新一次
        if (Time.frameCount % 300 == 0)
        {
            // This interval is counted in frames, not time: 300 frames is 5 seconds at 60 fps but
            // 10 seconds at 30 fps.
            UpdateAchievementTipInfo();
        }   
    }

    private void UpdateAchievementTipInfo()
    {
        // Sorting happens first so the "first" achievement read on the next line follows the
        // manager's current order.
        UFSingleton<AchievementManager>.Instance.OrderAchievement();
        achievementTips.text = UFSingleton<AchievementManager>.Instance.GetFirstNotAcquireRewardAchievementDes();
        int num = UFSingleton<AchievementManager>.Instance.GetCompleteNotAcquireRewardNumber();
        // The badge shows how many achievements are complete but have an unclaimed reward; at zero
        // the badge is hidden.
        tipsNode.GetComponentInChildren<Text>().text = num.ToString();
        tipsNode.gameObject.SetActive(num > 0);
    }

    private void CheckPageSwitch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touching = true;
            prevPosition = Input.mousePosition;
            pointerDownTime = Time.realtimeSinceStartup;
        }

        if (Input.GetMouseButtonUp(0))
        {
            touching = false;
            var diffX = Input.mousePosition.x - prevPosition.x;
            var diffY = Input.mousePosition.y - prevPosition.y;
            var diffTime = Time.realtimeSinceStartup - pointerDownTime;
            if (Mathf.Abs(diffX) > 60 && Mathf.Abs(diffX) > Mathf.Abs(diffY) && diffTime < 0.35f)
            {
                if (diffX < 0)
                {
                    sceneScroller.NextScreen();
                }
                else
                {
                    sceneScroller.PreviousScreen();
                }
            }
        }
        
    }



    private void InitialSceneScroller()
    {
        // A fresh dictionary and list are created so a rebuild never keeps entries from an earlier
        // call.
        sceneTypeDic = new Dictionary<int, GlobalDefine.GameSceneType>();

        scenePanelList = new List<ScenePanelUnit>();
        List<GameObject> finalObjList = new List<GameObject>();

        List<ConfigData_Scene> datas = ConfigData.GetAllGameScenes();
        Transform contentRoot = sceneScroller.transform.Find("Content").transform;
        // Old page objects are destroyed before new ones are added, so repeated builds do not
        // stack duplicate pages.
        UFUnityTools.DestroyAllChildObject(contentRoot);
        // If there is no config data, the scroller gets an empty child array and no pages.
        if (datas != null)
        {
            int index = 0;
            foreach (var item in datas)
            {
                // Because index goes up by one per item, this check always passes. Page N holds
                // the Nth config entry's ModelID cast to a scene type.
                if (!sceneTypeDic.ContainsKey(index))
                {
                    sceneTypeDic.Add(index, (GameSceneType)item.ModelID);
                }

                // Each page is a new instance of the SceneUnit prefab, parented under Content and
                // filled from its config row. Its name suffix matches its page index.
                var unit = UFSingleton<UFResourcesManager>.Instance.LoadResources<SceneUnit>("Prefabs/UI/SceneUnit", true);
                unit.transform.SetParentAndInitial(contentRoot);
                unit.Initial(item);
                unit.name = "SceneUnit_" + index;
                index++;

                finalObjList.Add(unit.gameObject);
            }
        }

        // The viewport is fixed at 285 by 333, whatever the prefab's own layout says.
        sceneScroller.GetComponent<RectTransform>().sizeDelta = new Vector2(285, 333);
        sceneScroller.PageStep = 1;
        Debug.LogError(finalObjList.Count);

        sceneScroller.ChildObjects = finalObjList.ToArray();
        sceneScroller.scaleElements = true;
        sceneScroller.scaleStartDist = 10f;
        sceneScroller.scaleEndDist = 200f;
        sceneScroller.scaleSize = 0.82f;
        // The listener receives the new page index and passes it on so the background music can be
        // switched.
        sceneScroller.OnSelectionPageChangedEvent.AddListener((i) => { SelectionPageChangeHandler(i); });
    }

    private void SelectionPageChangeHandler(int page)
    {
        Debug.LogError(page);
        // A page with no entry in the map leaves the current music playing.
        if (sceneTypeDic.ContainsKey(page))
        {
            GlobalDefine.GameSceneType sceneType = sceneTypeDic[page];
            // The music is requested by "BGM_" plus the enum member's name, so renaming a scene
            // type member changes which track is asked for.
            UFSingleton<AudioManager>.Instance.PlayMusic("BGM_" + sceneType.ToString());
            Debug.LogError("BGM_" + sceneType.ToString());
        }
        
    }
}
