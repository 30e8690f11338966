/*
 * Result popup shown after an unlock. It waits for a UI_UpdateFormContent broadcast addressed to
 * it and unpacks a Vector3Int holding the entity type, the entity ID and a status value. It then
 * shows the matching icon and localized title. The confirm button only closes the form, and the
 * listener added in Awake is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using static GlobalDefine;
using DG.Tweening;
using UnityFramework.UI;
using UnityEngine.Events;
using UnityFramework;

public class SceneUnlockTipForm : UIFormBase
{
    public GameObject[] states;
    public Image image_Icon;
    public Button button_Confirm;
    public Text text_Title;

    void Awake()
    {
        uiFormName = UIFormName.SceneUnlockTipForm;
        uiFormType = UIFormType.Popup;
        closeByBlock = true;
        base.OnAwake();

        AutoGetFields();
        button_Confirm.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        });


        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateFormDataHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateFormDataHandler);
    }

    private void UpdateFormDataHandler(UpdateUIFormData uData)
    {
        if (uData.uiFormName != uiFormName)
        {
            return;
        }
        // The content must be a boxed Vector3Int, as SceneUnlockForm sends; any other type makes
        // this unboxing throw.
        Vector3Int v = (Vector3Int)uData.content;
        //数据内容
        GlobalDefine.EntityType entityType = (GlobalDefine.EntityType)v.x;
        int entityId = v.y;
        bool isUnlock = (v.z == 1) ? true : false;
        
        //设置图片 //找到类型对应的图标
        if (entityType == EntityType.Scene)
        {
            image_Icon.sprite = TextureData.GetTexture("SceneIcon_" + entityId);
            // The status value is appended to the key, so z = 1 from SceneUnlockForm gives
            // "UnlockScene_Tip1".
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockScene_Tip" + v.z);
        }
        else if (entityType == EntityType.Character)
        {
            image_Icon.sprite = TextureData.GetTexture("CharacterIcon_" + (CharacterType)entityId);
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockCharacter_Tip" + v.z);
        }
        else if (entityType == EntityType.Vehicle)
        {
            image_Icon.sprite = TextureData.GetTexture("VehicleIcon_" + (VehicleType)entityId);
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockVehicle_Tip" + v.z);
        }
        else if (entityType == EntityType.Posture)
        {
            // Posture icons use the bare enum name, unlike the prefixed names used for the other
            // three types.
            image_Icon.sprite = TextureData.GetTexture(((PostureType)entityId).ToString());
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockPosture_Tip" + v.z);
        }
        //调整图标的大小
        if (SceneUnlockForm.iconSize.ContainsKey(entityType))
        {
            // Entity types missing from the shared table keep the prefab's icon size.
            image_Icon.rectTransform.sizeDelta = SceneUnlockForm.iconSize[entityType];
        }
    }
}
