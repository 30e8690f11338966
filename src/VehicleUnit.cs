/*
 * Controls one vehicle entry in the character selection list. Initial binds the entry to a vehicle
 * type and its config data, sets the icon, name and description, and then calls UpdateState.
 * UpdateState switches between the unlocked view and a locked view with a cost label, and it marks
 * the current selection. Global events for selection, unlock and temporary unlock keep the entry
 * in sync; handlers are added in Awake and removed in OnDestroy. While the entry stays selected, a
 * countdown of SHOW_DES_TIME unscaled seconds starts a DOTween scroll of the name and description,
 * and HideDescription resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class VehicleUnit : MonoBehaviour
{
    /// <summary>
    /// The config entry whose ID matches the index given to Initial; it stays null if no entry
    /// matches, and then no cost label is built.
    /// </summary>
    public GlobalDefine.ConfigData_Vehicle data;
    public GlobalDefine.VehicleType vehicleType;
    public Image icon;
    public Button unlockButton;
    public Button selectButton;
    public Text vehicleName;
    public Text description;
    VehicleDetailPopup vehicleDetail;
    public int index;

    #region 共有静态数据
    /// <summary>
    /// Seconds a selected entry waits before its description starts scrolling.
    /// </summary>
    const float SHOW_DES_TIME = 4;
    #endregion

    /// <summary>
    /// Counts down in unscaled time, so it still runs while Time.timeScale is zero. Once it reaches
    /// zero it stops until HideDescription resets it.
    /// </summary>
    float showDesTimer;
    bool isSelected;
    /// <summary>
    /// Marker shown while this locked vehicle is the one CharacterForm is displaying.
    /// </summary>
    public GameObject displaySelected;



    #region UNITY CALLBACKS
    void Awake()
    {
        // The vehicle data is broadcast to SceneUnlockForm at once. When this entry sits under a
        // CharacterForm, the data is sent again from the callback after that form is shown.
        unlockButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            UpdateUIFormData uifData = new UpdateUIFormData();
            uifData.uiFormName = UIFormName.SceneUnlockForm;
            uifData.content = data;
            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, uifData);


            var charForm = GetComponentInParent<CharacterForm>();
            if (charForm != null)
            {
                charForm.OnEntityUnlockClick(GlobalDefine.EntityType.Vehicle, (int)vehicleType, () =>
                {
                    UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.SceneUnlockForm);
                    UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, uifData);
                });
            }
        });
        selectButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            UFSingleton<GameplayManager>.Instance.OnVehicleSelect(vehicleType);
        });

        // Selection events carry the new and the old vehicle type, so that one handler can start
        // the effect on one entry and stop it on the other.
        UFEventCenter.AddListener<GlobalDefine.VehicleType, GlobalDefine.VehicleType>(UFGameEvent.UI_OnVehicleSelect, VehicleSelectHandler);
        UFEventCenter.AddListener<GlobalDefine.VehicleType>(UFGameEvent.Data_OnVehicleUnlock, VehicleUnlockHandler);
        UFEventCenter.AddListener<GlobalDefine.EntityType, int, bool>(UFGameEvent.Data_EntityTempUnlock, EntityTempUnlockHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.VehicleType, GlobalDefine.VehicleType>(UFGameEvent.UI_OnVehicleSelect, VehicleSelectHandler);
        UFEventCenter.RemoveListener<GlobalDefine.VehicleType>(UFGameEvent.Data_OnVehicleUnlock, VehicleUnlockHandler);
        UFEventCenter.RemoveListener<GlobalDefine.EntityType, int, bool>(UFGameEvent.Data_EntityTempUnlock, EntityTempUnlockHandler);
    }

    void OnEnable()
    {
        UpdateState();
        HideDescription();

        // Unlocked vehicles never show the display marker; locked ones show it only when they
        // match CharacterForm.selectedDisplayVehicle. Update repeats this check every frame.
        bool unlocked = UFSingleton<GameDataManager>.Instance.GetEntityUnlockState(GlobalDefine.EntityType.Vehicle, (int)vehicleType, true);
        if (unlocked)
        {
            displaySelected.SetActive(false);

        }
        else
        {
            displaySelected.SetActive(vehicleType == CharacterForm.selectedDisplayVehicle);
        }
    }

    void Update()
    {
        bool unlocked = UFSingleton<GameDataManager>.Instance.GetEntityUnlockState(GlobalDefine.EntityType.Vehicle, (int)vehicleType, true);
        if (unlocked)
        {
            displaySelected.SetActive(false);
        }
        else
        {
            displaySelected.SetActive(vehicleType == CharacterForm.selectedDisplayVehicle);
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            ShowDescription();
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            HideDescription();
        }
        // The description appears only for the selected entry, and only once, when the timer
        // crosses zero.
        if (isSelected && showDesTimer > 0)
        {
            showDesTimer -= Time.unscaledDeltaTime;
            if (showDesTimer <= 0)
            {
                ShowDescription();
            }
        }
    }
    #endregion UNITY CALLBACKS
    #region GENERAL METHODS
    public void Initial(GlobalDefine.VehicleType _vehicleType, int _index, VehicleDetailPopup _vehicleDetail)
    {
        this.index = _index;
        this.vehicleDetail = _vehicleDetail;
        this.vehicleType = _vehicleType;
        // The entry is found by comparing the config ID with the list index, not with the vehicle
        // type. The loop stops at the first match.
        if (ConfigData.vehicles != null)
        {
            foreach (GlobalDefine.ConfigData_Vehicle vehicle in ConfigData.vehicles)
            {
                if (vehicle.ID == _index)
                {
                    data = vehicle;
                    break;
                }
            }
        }
        icon.sprite = TextureData.GetTexture("VehicleIcon_" + _vehicleType);
        // Every type except SPACE_SHIP replaces the icon's children with a prefab named after the
        // vehicle type. That prefab is scaled 2x, and the icon Image itself is hidden.
        if (_vehicleType != GlobalDefine.VehicleType.SPACE_SHIP)
        {
            UFUnityTools.DestroyAllChildObject(icon.transform);
            var fx = UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>("Prefabs/UI/Vehicles/" + vehicleType);
            fx.transform.SetParent(icon.transform);
            fx.transform.localPosition = Vector3.zero;
            fx.transform.localScale = Vector3.one * 2;
            icon.enabled = false;
        }
        vehicleName.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("Vehicle_" + (int)_vehicleType);
        description.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("VehicleDescription_" + (int)_vehicleType);

        UpdateState();
    }

    /// <summary>
    /// Rebuilds the whole visual state from GameDataManager and the current selection. It runs
    /// again after Initial, on every enable, and on a temporary unlock.
    /// </summary>
    private void UpdateState()
    {
        bool vehicleUnlock = UFSingleton<GameDataManager>.Instance.GetEntityUnlockState(GlobalDefine.EntityType.Vehicle, (int)vehicleType, true);
        if (vehicleUnlock)
        {
            transform.Find("UnlockState").gameObject.SetActive(true);
            transform.Find("LockState").gameObject.SetActive(false);
            transform.Find("UnlockState/SelectState").gameObject.SetActive(UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle == vehicleType);
        }
        else
        {
            transform.Find("UnlockState").gameObject.SetActive(false);
            transform.Find("LockState").gameObject.SetActive(true);
            if (data != null)
            {
                var costs = data.GetUnlockInfo();
                Transform costsContainer = transform.Find("LockState/Cost");
                // Previous cost labels are destroyed before a fresh CostTipLabel is loaded with
                // the unlock costs.
                UFUnityTools.DestroyAllChildObject(costsContainer);
                CostTipLabel label = UFSingleton<UFResourcesManager>.Instance.LoadResources<CostTipLabel>("Prefabs/UI/CostTipLabel");
                label.transform.SetParentAndInitial(costsContainer);
                label.Initial(costs);
            }
        }

        // Selection is applied outside the unlock branches, so a locked vehicle can still show
        // SelectState and DetailPos when it is the selected one.
        bool selectedVehicle = vehicleType == UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle;
        isSelected = selectedVehicle;
        transform.Find("UnlockState/SelectState").gameObject.SetActive(selectedVehicle);
        transform.Find("DetailPos").gameObject.SetActive(selectedVehicle);
        // The display effect starts only when a VehicleDisplay exists under the icon and this
        // vehicle is the selected one.
        if (icon.GetComponentInChildren<VehicleDisplay>() != null && selectedVehicle)
        {
            icon.GetComponentInChildren<VehicleDisplay>().StartFx();
        }
    }
    #endregion GENERAL METHODS
    #region EVENT HANDLER
    void VehicleSelectHandler(GlobalDefine.VehicleType _vehicleType, GlobalDefine.VehicleType oldValue)
    {
        bool _selected = _vehicleType == this.vehicleType;
        if (icon.GetComponentInChildren<VehicleDisplay>() != null)
        {
            if (_selected)
            {
                icon.GetComponentInChildren<VehicleDisplay>().StartFx();
            }
            // The entry that lost the selection stops its effect. An entry that was both the old
            // and new value starts and then stops.
            if (oldValue == this.vehicleType)
            {
                icon.GetComponentInChildren<VehicleDisplay>().StopFx();
            }
        }
        transform.Find("UnlockState/SelectState").gameObject.SetActive(_selected);
        transform.Find("DetailPos").gameObject.SetActive(_selected);
        if (_selected)
        {
            // The posture page opens at this entry's world position for every vehicle except
            // SPACE_SHIP.
            if (_vehicleType != GlobalDefine.VehicleType.SPACE_SHIP)
            {
                CharacterForm form = GetComponentInParent<CharacterForm>();
                form.ShowPosturePage(this.transform.position);
            }
        }
        else
        {
            // Deselected entries stop scrolling and restart their countdown.
            HideDescription();
        }
        isSelected = _selected;
    }

    void VehicleUnlockHandler(GlobalDefine.VehicleType _vehicleType)
    {
        if (this.vehicleType == _vehicleType)
        {
            transform.Find("UnlockState").gameObject.SetActive(true);
            transform.Find("LockState").gameObject.SetActive(false);
            // This check uses GetVehicleUnlockState instead of GetEntityUnlockState, and the
            // branch it takes decides the final visible state.
            bool vehicleUnlock = UFSingleton<GameDataManager>.Instance.GetVehicleUnlockState(vehicleType);
            if (vehicleUnlock)
            {
                transform.Find("UnlockState").gameObject.SetActive(true);
                transform.Find("LockState").gameObject.SetActive(false);
                transform.Find("UnlockState/SelectState").gameObject.SetActive(UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle == vehicleType);
            }
            else
            {
                transform.Find("UnlockState").gameObject.SetActive(false);
                transform.Find("LockState").gameObject.SetActive(true);
                if (data != null)
                {
                    var costs = data.GetUnlockInfo();
                    Transform costsContainer = transform.Find("LockState/Cost");
                    UFUnityTools.DestroyAllChildObject(costsContainer);
                    CostTipLabel label = UFSingleton<UFResourcesManager>.Instance.LoadResources<CostTipLabel>("Prefabs/UI/CostTipLabel");
                    label.transform.SetParentAndInitial(costsContainer);
                    label.Initial(costs);
                }
            }
        }
    }

    /// <summary>
    /// Only vehicle events whose ID equals this vehicle type trigger a full UpdateState; the unlock
    /// flag itself is not read.
    /// </summary>
    private void EntityTempUnlockHandler(GlobalDefine.EntityType entityType, int concreteID, bool unlock)
    {
        if (entityType != GlobalDefine.EntityType.Vehicle)
            return;
        if ((int)vehicleType == concreteID)
            UpdateState();
    }
    #endregion
    /// <summary>
    /// The name slides left by WIDTH at SPEED units per second. For example, 190 / 80 gives the
    /// 2.375 s used for the name tween.
    /// </summary>
    const float WIDTH = 190;
    const float SPEED = 80;
    bool showingDes;
    /// <summary>
    /// The showingDes guard stops a second call from starting duplicate tweens until
    /// HideDescription clears it.
    /// </summary>
    void ShowDescription()
    {
        if (showingDes)
            return;
        showingDes = true;
        vehicleName.rectTransform.DOAnchorPos(new Vector2(-WIDTH, 0), 2.375f).SetEase(Ease.Linear);
        // The duration is the distance to x = -100 - width, divided by SPEED. For example, with
        // width 300 and x at 190, the distance is |-400 - 190| = 590, which takes 590 / 80 = 7.375
        // s.
        float duration = Mathf.Abs(-100 - description.rectTransform.sizeDelta.x - description.rectTransform.anchoredPosition.x) / SPEED;
        description.rectTransform.DOAnchorPos(new Vector2(-100 - description.rectTransform.sizeDelta.x, 0), duration).SetEase(Ease.Linear).SetLoops(-1)
            .OnComplete(() =>
            {
                description.rectTransform.anchoredPosition = new Vector2(WIDTH, 0);
            });


    }

    /// <summary>
    /// Kills both tweens and snaps the name back to 0 and the description to WIDTH. It also refills
    /// the timer and allows ShowDescription to run again.
    /// </summary>
    void HideDescription()
    {
        DOTween.Kill(vehicleName.rectTransform);
        DOTween.Kill(description.rectTransform);
        vehicleName.rectTransform.anchoredPosition = new Vector2(0, 0);
        description.rectTransform.anchoredPosition = new Vector2(WIDTH, 0);
        showDesTimer = SHOW_DES_TIME;
        showingDes = false;
    }
}
