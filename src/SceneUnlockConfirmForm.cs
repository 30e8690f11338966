/*
 * Shows a confirmation popup for unlocking a scene, character, vehicle or posture, with a title
 * and icon chosen by the entity type. The caller stores the data and a callback through the static
 * RegisterConfirmAction before the form is shown. OnEnable reads them every time the form becomes
 * active. The close button closes the form, while the confirm button runs the callback and does
 * not close the form itself.
 */
using UnityEngine;
using UnityEngine.UI;
using static GlobalDefine;
using DG.Tweening;
using UnityFramework.UI;
using UnityEngine.Events;
using UnityFramework;

public class SceneUnlockConfirmForm : UIFormBase
{
    public Text text_Title;
    public Image image_Icon;
    public Button button_Close;
    public Button button_Confirm;

    /// <summary>
    /// These fields are static, so the registered action and data are shared by every instance and
    /// remain until the next registration.
    /// </summary>
    private static System.Action confirmAction = null;

    private static ConfigData_UnlockBase data;

    void Awake()
    {
        uiFormName = UIFormName.SceneUnlockConfirmForm;
        uiFormType = UIFormType.Popup;
        closeByBlock = true;
        base.OnAwake();

        AutoGetFields();
        button_Close.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        });
        button_Confirm.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            if (confirmAction != null)
            {
                confirmAction();
            }
        });
    }

    void OnDestroy()
    {

    }
    public static void RegisterConfirmAction(ConfigData_UnlockBase _data, System.Action callback)
    {
        // Call this before the form is enabled. OnEnable dereferences data, and null data throws
        // there.
        data = _data;
        confirmAction = callback;
    }

    private void OnEnable()
    {
        UpdateUIForm();
    }

    private void UpdateUIForm()
    {
        // An entity type other than these four leaves the previous title and icon in place.
        if (data.GetEntityType() == EntityType.Scene)
        {
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockScene");
            // Icon names differ by type: scenes use the numeric ID after a prefix, characters and
            // vehicles use the enum member name after a prefix, and postures use the bare enum
            // name.
            image_Icon.sprite = TextureData.GetTexture("SceneIcon_"+data.ID);
        }
        else if (data.GetEntityType() == EntityType.Character)
        {
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockCharacter");
            image_Icon.sprite = TextureData.GetTexture("CharacterIcon_" + (CharacterType)data.ID);
        }
        else if (data.GetEntityType() == EntityType.Vehicle)
        {
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockVehicle");
            image_Icon.sprite = TextureData.GetTexture("VehicleIcon_" + (VehicleType)data.ID);
        }
        else if (data.GetEntityType() == EntityType.Posture)
        {
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockPosture");
            image_Icon.sprite = TextureData.GetTexture(((PostureType)data.ID).ToString());
        }

        //调整图标的大小
        if (SceneUnlockForm.iconSize.ContainsKey(data.GetEntityType()))
        {
            // The size table is shared with SceneUnlockForm, so both popups size an entity's icon
            // the same way. Types missing from the table keep the prefab's size.
            image_Icon.rectTransform.sizeDelta = SceneUnlockForm.iconSize[data.GetEntityType()];
        }
    }

}
