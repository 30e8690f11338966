/*
 * Drives the selection popup for characters, vehicles and postures. It builds one unit per vehicle
 * and character type from prefabs, switches between the two panels, and previews the current pick
 * through DisplayManager. Selection and unlock events from UFEventCenter update the static
 * selectedDisplayCharacter/selectedDisplayVehicle pair and swap the footer between the play button
 * and the unlock area. OnEntityUnlockClick is the only method that shows the unlock area. OnOpen
 * snapshots the gameplay data's vehicle, character and posture so the back button can restore
 * them. OnClose asks GameplayManager to create the character and stops the preview.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityFramework;
using UnityFramework.UI;
using UnityFramework.Tools;
using ElneTix;
using System;
using UnityEngine.EventSystems;

public class CharacterForm : UIFormBase
{
    /// <summary>
    /// Set by OnEntityUnlockClick and replaced on every call. The unlock button invokes whichever
    /// callback was stored last.
    /// </summary>
    private Action unlockButtonEvent;

    /// <summary>
    /// Static, so the value outlives the form instance. Start, OnOpen, the selection handlers and
    /// OnEntityUnlockClick write it, and VehicleSelectHandler pairs the new vehicle with this
    /// character.
    /// </summary>
    public static GlobalDefine.CharacterType selectedDisplayCharacter;
    public static GlobalDefine.VehicleType selectedDisplayVehicle;

    public RectTransform characterScroller;
    public RectTransform vehicleScroller;
    public Button backButton;
    public Button playButton;
    public Button unlockButton;
    public Button vehicleButton;
    public Button characterButton;
    public GameObject vehiclePanel;
    public GameObject characterPanel;
    public GameObject unlockArea;
    public Transform displayCont;
    public Transform vehicleCont;
    public Transform characterCont;
    public Transform postureCont;
    VehicleDetailPopup vehicleDetail;
    public Transform selectionTran;
    public Transform centerTran;
    public GameObject posturePage;

    /// <summary>
    /// Packs the selection taken in OnOpen as ints: x is the vehicle, y the character and z the
    /// posture.
    /// </summary>
    Vector3Int prevSelection;
    public GameObject chineseTips;
    public GameObject englishTips;
    void Awake()
    {
        uiFormName = UIFormName.CharacterForm;
        uiFormType = UIFormType.Popup;

        base.OnAwake();

        // Re-applies the snapshot from OnOpen before closing, which discards every vehicle,
        // character and posture change made while the form was open.
        backButton.onClick.AddListener(()=>{
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<GameplayManager>.Instance.OnVehicleSelect((GlobalDefine.VehicleType)prevSelection.x);
            UFSingleton<GameplayManager>.Instance.OnCharacterSelect((GlobalDefine.CharacterType)prevSelection.y);
            UFSingleton<GameplayManager>.Instance.OnPostureSelect((GlobalDefine.PostureType)prevSelection.z);
            UFSingleton<UFUIManager>.Instance.CloseUIForm(null);
        });

        // Closes without restoring anything, so the selection already applied stays. OnClose then
        // builds the character from it.
        playButton.onClick.AddListener(()=>{
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
			UFSingleton<UFUIManager>.Instance.CloseUIForm(null);
        });

        vehicleButton.onClick.AddListener(()=>{
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            ShowPanel("Vehicle");
        });

        characterButton.onClick.AddListener(()=>{
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            ShowPanel("Character");
        });

        unlockButton.onClick.AddListener(()=>{
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            //行走者界面的解锁事件
            if (unlockButtonEvent != null)
            {
                unlockButtonEvent();
            }
        });

        // The orthographic size shrinks as the usable canvas height grows relative to the display
        // area's width. For example, a canvas height of 1100 with a width of 1000 gives ratio 1
        // and size 10.5, while a ratio of 1.5 gives 8 - 1.5 + 2.5 = 9.
        float ratio = (UFSingleton<UFUIManager>.Instance.GetCanvasSize().y - 100) / (displayCont.GetComponent<RectTransform>().sizeDelta.x);
        UFSingleton<DisplayManager>.Instance.SetOrthSize((8 - 3 * (ratio - 1) ) + 2.5f);

        Initial();
        UFEventCenter.AddListener<GlobalDefine.CharacterType, GlobalDefine.CharacterType>(UFGameEvent.UI_OnCharacterSelect, CharacterSelectHandler);
        UFEventCenter.AddListener<GlobalDefine.VehicleType, GlobalDefine.VehicleType>(UFGameEvent.UI_OnVehicleSelect, VehicleSelectHandler);
        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
        UFEventCenter.AddListener<GlobalDefine.PostureType>(UFGameEvent.UI_OnPostureSelect, PostureSelectHandler);

        UFEventCenter.AddListener<GlobalDefine.VehicleType>(UFGameEvent.Data_OnVehicleUnlock, VehicleUnlockHandler);
        UFEventCenter.AddListener<GlobalDefine.CharacterType>(UFGameEvent.Data_OnCharacterUnlock, CharacterUnlockHandler);
        UFEventCenter.AddListener<GlobalDefine.PostureType>(UFGameEvent.Data_OnPostureUnlock, PostureUnlockHandler);

        //内容区自适应
        float contentHeight = UFUnityTools.GetScreenCorrectValue(888f, 525.5f);
        float contentPosY = UFUnityTools.GetScreenCorrectValue(-240f, -51f);

        // Both scrollers get the same height and vertical offset, so the list does not jump when
        // the two panels are swapped.
        characterScroller.sizeDelta = new Vector2(characterScroller.sizeDelta.x, contentHeight);
        characterScroller.anchoredPosition = new Vector2(characterScroller.anchoredPosition.x, contentPosY);

        vehicleScroller.sizeDelta = new Vector2(vehicleScroller.sizeDelta.x, contentHeight);
        vehicleScroller.anchoredPosition = new Vector2(vehicleScroller.anchoredPosition.x, contentPosY);

        // On iPhone X the selection area is shifted 60 units right.
        if (UFUnityTools.GetDeviceType() == IPhoneDeviceType.IPhoneX)
        {
            selectionTran.GetComponent<RectTransform>().anchoredPosition = new Vector2(60, 0);
        }

        // This class never re-enables the unlock button; only the unlock area around it is toggled
        // afterwards.
        unlockButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes the seven listeners added in Awake. The OnGameDataChange listener is paired
    /// separately in OnOpen and OnClose.
    /// </summary>
    void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.CharacterType, GlobalDefine.CharacterType>(UFGameEvent.UI_OnCharacterSelect, CharacterSelectHandler);
        UFEventCenter.RemoveListener<GlobalDefine.VehicleType, GlobalDefine.VehicleType>(UFGameEvent.UI_OnVehicleSelect, VehicleSelectHandler);
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
        UFEventCenter.RemoveListener<GlobalDefine.PostureType>(UFGameEvent.UI_OnPostureSelect, PostureSelectHandler);

        UFEventCenter.RemoveListener<GlobalDefine.VehicleType>(UFGameEvent.Data_OnVehicleUnlock, VehicleUnlockHandler);
        UFEventCenter.RemoveListener<GlobalDefine.CharacterType>(UFGameEvent.Data_OnCharacterUnlock, CharacterUnlockHandler);
        UFEventCenter.RemoveListener<GlobalDefine.PostureType>(UFGameEvent.Data_OnPostureUnlock, PostureUnlockHandler);
    }

    void UpdateUIFormHandler(UpdateUIFormData uData)
    {
        // Only ShowPanel events for this form are handled. Their content must be a panel name
        // string, and any name other than "Vehicle" or "Character" leaves both panels hidden.
        if(uData.uiFormName!=uiFormName)
            return;

        if(uData.uiFormEvent==UIFormEvent.ShowPanel)
        {
            string panelName = (string)uData.content;
            ShowPanel(panelName);
        }
    }

    /// <summary>
    /// 载具选择的入口
    /// </summary>
    /// <param name="vehicleType"></param>
    /// <param name="oldValue"></param>
    void VehicleSelectHandler(GlobalDefine.VehicleType vehicleType, GlobalDefine.VehicleType oldValue)
    {
        // The posture is reset only on a real change of vehicle, using the character currently on
        // display.
        if (vehicleType != oldValue)
        {
            UFSingleton<GameplayManager>.Instance.SetDefaultPosture(vehicleType, selectedDisplayCharacter);
        }

        unlockArea.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);

        selectedDisplayVehicle = vehicleType;
        // With no vehicle the posture page is hidden, and DisplayStickMan below previews the stick
        // man on his own.
        if (vehicleType == GlobalDefine.VehicleType.None)
        {
            SetPosturePage(false);
        }
        DisplayStickMan(selectedDisplayCharacter, vehicleType);
    }

    /// <summary>
    /// 行走者选择的入口
    /// </summary>
    /// <param name="characterType"></param>
    /// <param name="oldValue"></param>
    void CharacterSelectHandler(GlobalDefine.CharacterType characterType, GlobalDefine.CharacterType oldValue)
    {
        selectedDisplayCharacter = characterType;

        // Choosing the same character again moves on to the vehicle panel. Choosing a different
        // character resets the posture through the parameterless SetDefaultPosture and stays on
        // the character panel.
        if (characterType == oldValue)
        {
            unlockArea.gameObject.SetActive(false);
            playButton.gameObject.SetActive(true);
            ShowPanel("Vehicle");
            return;
        }
        else
        {
            UFSingleton<GameplayManager>.Instance.SetDefaultPosture();
        }

        unlockArea.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// 姿态选择的入口
    /// </summary>
    /// <param name="postureType"></param>
    void PostureSelectHandler(GlobalDefine.PostureType postureType)
    {
        // Any posture pick returns the footer to the play button.
        unlockArea.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }

    void Start()
    {
       base.OnStart();

        // Start reads the selection from gameplay data here, and OnOpen repeats the same reads on
        // every opening.
        UITools.SetFullScreen(GetComponent<RectTransform>(), false, -1);

        selectedDisplayCharacter = UFSingleton<GameplayManager>.Instance.gameplayData.selectedCharacter;
        selectedDisplayVehicle = UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle;

        //判断选择ui来显示tips
        if(UFSingleton<UFLocalization>.Instance.IsChinese())//true表示中文
        {
            chineseTips.SetActive(true);
            englishTips.SetActive(false);
        }
        else//英文
        {
            chineseTips.SetActive(false);
            englishTips.SetActive(true);
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // This listener is only registered while the form is open. OnClose removes it.
        UFEventCenter.AddListener<GameData>(UFGameEvent.OnGameDataChange, GameDataHandler);

        UpdateData();

        // ShowPanel("Character") already hides the posture page, so the next call repeats that.
        ShowPanel("Character");
        SetPosturePage(false);

        // Snapshot taken before any selection event of this showing, for the back button to
        // restore.
        prevSelection = new Vector3Int((int)UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle,
            (int)UFSingleton<GameplayManager>.Instance.gameplayData.selectedCharacter, 
            (int)UFSingleton<GameplayManager>.Instance.gameplayData.selectedPosture);

        unlockArea.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
        
        selectedDisplayCharacter = UFSingleton<GameplayManager>.Instance.gameplayData.selectedCharacter;
        selectedDisplayVehicle = UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle;
    }

    protected override void OnClose()
    {
        base.OnClose();

        UFEventCenter.RemoveListener<GameData>(UFGameEvent.OnGameDataChange, GameDataHandler);
        // The character is rebuilt from the gameplay data on every close, whether the form closed
        // through back or through play.
        UFSingleton<GameplayManager>.Instance.CreateCharacter();

        UFSingleton<DisplayManager>.Instance.StopDisplay();
    }

    void GameDataHandler(GameData data)
    {
    }

    /// <summary>
    /// 行走者解锁
    /// </summary>
    /// <param name="characterType"></param>
    void CharacterUnlockHandler(GlobalDefine.CharacterType characterType)
    {
        // Each unlock handler only swaps the unlock area back to the play button. The unlocked
        // type is not used.
        unlockArea.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// 载具解锁
    /// </summary>
    /// <param name="vehicleType"></param>
    void VehicleUnlockHandler(GlobalDefine.VehicleType vehicleType)
    {
        unlockArea.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }
    /// <summary>
    /// 姿态解锁
    /// </summary>
    /// <param name="postureType"></param>
    void PostureUnlockHandler(GlobalDefine.PostureType postureType)
    {
        unlockArea.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }

    void UpdateData()
    {

    }

    /// <summary>
    /// Rebuilds both lists from prefabs. Vehicles start at value 0; characters start at 1, so value
    /// 0 gets no unit, and unit names are shifted down one (CharacterType 1 becomes
    /// CharacterUnit_0). Each enum's Length member serves as the count.
    /// </summary>
    void Initial()
    {
        #region 创建载具选项

        // Existing children are destroyed first, so calling this again does not duplicate units.
        UFUnityTools.DestroyAllChildObject(vehicleCont);

        string path = "Prefabs/UI/VehicleDetailPopup";
        vehicleDetail = UFSingleton<UFResourcesManager>.Instance.LoadResources<VehicleDetailPopup>(path, true);
        vehicleDetail.transform.SetParentAndInitial(vehicleCont.parent);
        // Moved to the last sibling so the detail popup draws above the vehicle list under the
        // same parent.
        vehicleDetail.transform.SetAsLastSibling();
        vehicleDetail.HidePopup();

        path = "Prefabs/UI/VehicleUnit";

        for (int i = 0; i < (int)GlobalDefine.VehicleType.Length; i++)//创建底盘选择列表
        {
            GlobalDefine.VehicleType type = (GlobalDefine.VehicleType)i;

            VehicleUnit vUnit = UFSingleton<UFResourcesManager>.Instance.LoadResources<VehicleUnit>(path, false);
            vUnit.transform.SetParentAndInitial(vehicleCont);
            // Every vehicle unit gets the shared detail popup instance.
            vUnit.Initial(type, i, vehicleDetail);
            vUnit.name = "VehicleUnit_" + i;
        }
        #endregion

        #region 创建行走者选项
        UFUnityTools.DestroyAllChildObject(characterCont);

        path = "Prefabs/UI/CharacterUnit";

        for (int i = 1; i < (int)GlobalDefine.CharacterType.Length; i++)
        {
            GlobalDefine.CharacterType type = (GlobalDefine.CharacterType)i;

            CharacterUnit cUnit = UFSingleton<UFResourcesManager>.Instance.LoadResources<CharacterUnit>(path, false);
            cUnit.transform.SetParentAndInitial(characterCont);
            cUnit.Initial(type);
            cUnit.name = "CharacterUnit_" + (i - 1);
        }
        #endregion
    }

    /// <summary>
    /// Previews the clicked locked entity and replaces the play button with the unlock area, whose
    /// button will run callback. A character is shown on its own and the displayed vehicle becomes
    /// None. A vehicle is shown with the displayed character, and the posture page is hidden if the
    /// vehicle is None or still locked. A posture is applied at once through OnPostureSelect, which
    /// the back button's restore undoes.
    /// </summary>
    public void OnEntityUnlockClick(GlobalDefine.EntityType entityType, int concreteType, Action callback)
    {
        unlockButtonEvent = callback;

        if (entityType == GlobalDefine.EntityType.Character)
        {
            UFSingleton<DisplayManager>.Instance.DisplayStickMan((GlobalDefine.CharacterType)concreteType, GlobalDefine.VehicleType.None, 1);
            selectedDisplayCharacter = (GlobalDefine.CharacterType)concreteType;
            selectedDisplayVehicle = GlobalDefine.VehicleType.None;
        }
        else if (entityType == GlobalDefine.EntityType.Vehicle)
        {
            UFSingleton<DisplayManager>.Instance.DisplayStickMan(selectedDisplayCharacter, (GlobalDefine.VehicleType)concreteType, 1);
            selectedDisplayVehicle = (GlobalDefine.VehicleType)concreteType;

            if (concreteType == (int)GlobalDefine.VehicleType.None ||
                !UFSingleton<GameDataManager>.Instance.GetVehicleUnlockState((GlobalDefine.VehicleType)concreteType))
            {
                SetPosturePage(false);
            }
        }
        else if (entityType == GlobalDefine.EntityType.Posture)
        {
            UFSingleton<GameplayManager>.Instance.OnPostureSelect((GlobalDefine.PostureType)concreteType);
            UFSingleton<DisplayManager>.Instance.DisplayStickMan((GlobalDefine.PostureType)concreteType);
        }

        unlockArea.gameObject.SetActive(true);
        playButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Passes the position to the PosturePage component on posturePage.
    /// </summary>
    public void ShowPosturePage(Vector3 position)
    {
        posturePage.GetComponent<PosturePage>().ShowPosturePage(position);
    }

    void SetPosturePage(bool state)
    {
        posturePage.SetActive(state);
    }

    /// <summary>
    /// Every tab starts hidden, so only the named tab's panel and its "Active" child end up
    /// visible. Each tab button needs children named exactly "Active" and "Disactive", otherwise
    /// Find returns null and the SetActive call throws.
    /// </summary>
    void ShowPanel(string panelName)
    {
        HideAllPanel();

        if(panelName=="Vehicle")
        {
            vehiclePanel.SetActive(true);
            vehicleButton.transform.Find("Active").gameObject.SetActive(true);
            vehicleButton.transform.Find("Disactive").gameObject.SetActive(false);
        }
        else if(panelName=="Character")
        {
            characterButton.transform.Find("Active").gameObject.SetActive(true);
            characterButton.transform.Find("Disactive").gameObject.SetActive(false);
            characterPanel.SetActive(true);
            SetPosturePage(false);
        }
    }

    void HideAllPanel()
    {
        vehiclePanel.SetActive(false);
        characterPanel.SetActive(false);

        vehicleButton.transform.Find("Active").gameObject.SetActive(false);
        vehicleButton.transform.Find("Disactive").gameObject.SetActive(true);
        characterButton.transform.Find("Active").gameObject.SetActive(false);
        characterButton.transform.Find("Disactive").gameObject.SetActive(true);
    }

    #region 展示小人部分
    private void Update()
    {
        // Pressing D previews the cType/vType pair set on the component.
        if (Input.GetKeyDown(KeyCode.D))
        {
            DisplayStickMan(cType, vType);
        }
    }

    public GlobalDefine.CharacterType cType;
    public GlobalDefine.VehicleType vType;
    public int _pos;
    public void DisplayStickMan(GlobalDefine.CharacterType characterType, GlobalDefine.VehicleType vehicleType = GlobalDefine.VehicleType.None)
    {
        // VehicleType.None previews the stick man alone with DisplayModel's flag false. Any other
        // vehicle builds the combined model and passes true.
        if (vehicleType == GlobalDefine.VehicleType.None)
        {
            GameObject stickMan = EntityFactory.CreateStickManForDisplay(characterType);
            UFSingleton<DisplayManager>.Instance.DisplayModel(stickMan, false);
        }
        else
        {
            GameObject stickMan = EntityFactory.CreateStickManWithVehicleForDisplay(vehicleType, characterType, 1);
            UFSingleton<DisplayManager>.Instance.DisplayModel(stickMan, true);
        }
    }
    #endregion
}
