/*
 * Popup that lets the player pay to unlock a scene, character, vehicle or posture. It receives its
 * config object through a UI_UpdateFormContent broadcast addressed to it, fills in the title and
 * icon, and picks a one-price or two-price layout from the entity's unlock info. Each price button
 * calls Unlock with its option index. On a successful payment, Unlock records the unlock, swaps
 * this popup for SceneUnlockTipForm, passes the result to it through the same event, and selects
 * the new character, vehicle or posture. On a failed payment, it reports the shortfall and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GlobalDefine;
using DG.Tweening;
using System.Linq;
using UnityFramework.UI;
using UnityEngine.Events;
using UnityFramework;

public class SceneUnlockForm : UIFormBase
{
    private ConfigData_UnlockBase data;
    private Dictionary<GlobalDefine.UnlockCondition, int> unlockInfo;
    /// <summary>
    /// Target icon sizes for each entity type, also read by SceneUnlockConfirmForm and
    /// SceneUnlockTipForm. Scene icons are wide (675 by 235), and the other types are square.
    /// </summary>
    public static Dictionary<EntityType, Vector2> iconSize = new Dictionary<EntityType, Vector2>()
    {
        { EntityType.Scene, new Vector2(675, 235) },
        { EntityType.Vehicle, new Vector2(235, 235) },
        { EntityType.Character, new Vector2(235, 235) },
        { EntityType.Posture, new Vector2(128, 128) },
    };

    /// <summary>
    /// Layout roots: element 0 holds the single-price button and element 1 holds the two-price
    /// pair. All are hidden before one is shown.
    /// </summary>
    public GameObject[] states;
    public Text text_Title;
    public Image image_Icon;
    public Button button_Close;
    public Button button_Option11;
    public Button button_Option21;
    public Button button_Option22;
    
    
    void Awake()
    {
        uiFormName = UIFormName.SceneUnlockForm;
        uiFormType = UIFormType.Popup;
        closeByBlock = true;
        base.OnAwake();

        AutoGetFields();
        button_Close.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        });
        // Option11 (single layout) and Option21 (first of two) both pay with the first unlock
        // entry; Option22 pays with the second.
        button_Option11.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            Unlock(0);
        });
        button_Option21.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            Unlock(0);
        });
        button_Option22.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            Unlock(1);
        });

        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    void UpdateUIFormHandler(UpdateUIFormData uData)
    {
        // The event reaches every listening form, so each form drops content meant for another.
        if (uData.uiFormName != uiFormName)
        {
            return;
        }
        // The content must be a ConfigData_UnlockBase; any other type makes this cast throw.
        data = (ConfigData_UnlockBase)uData.content;
        if (data.GetEntityType() == EntityType.Scene)
        {
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockScene");
            image_Icon.sprite = TextureData.GetTexture("SceneIcon_" + data.ID);
        }
        else if (data.GetEntityType() == EntityType.Character)
        {
            text_Title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("UnlockCharacter");
            image_Icon.sprite = TextureData.GetTexture("CharacterIcon_"+(CharacterType)data.ID);
        }
        else if(data.GetEntityType() == EntityType.Vehicle)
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
        if (iconSize.ContainsKey(data.GetEntityType()))
        {
            image_Icon.rectTransform.sizeDelta = iconSize[data.GetEntityType()];
        }

        // Each entry pairs an unlock condition with a price. The condition's name plus "Icon"
        // names the icon shown on that price button.
        unlockInfo = data.GetUnlockInfo();
        foreach (var item in states)
        {
            item.SetActive(false);
        }

        // Example: an entity with one condition shows states[0] with that price. With two
        // conditions, states[1] shows both prices in enumeration order, which matches the index
        // Unlock uses later.
        if (unlockInfo.Count == 1)
        {
            states[0].SetActive(true);
            button_Option11.GetComponentInChildren<Text>().text = unlockInfo.ElementAt(0).Value.ToString();
            button_Option11.transform.Find("Icon").GetComponent<Image>().sprite = TextureData.GetTexture(unlockInfo.ElementAt(0).Key.ToString() + "Icon");
        }
        else if (unlockInfo.Count == 2)
        {
            states[1].SetActive(true);
            button_Option21.GetComponentInChildren<Text>().text = unlockInfo.ElementAt(0).Value.ToString();
            button_Option21.transform.Find("Icon").GetComponent<Image>().sprite = TextureData.GetTexture(unlockInfo.ElementAt(0).Key.ToString() + "Icon");

            button_Option22.GetComponentInChildren<Text>().text = unlockInfo.ElementAt(1).Value.ToString();
            button_Option22.transform.Find("Icon").GetComponent<Image>().sprite = TextureData.GetTexture(unlockInfo.ElementAt(1).Key.ToString() + "Icon");
        }
        else
        {
            DebugTools.LogError("场景解锁信息配置错误");
        }
    }
    /// <summary>
    /// 解锁
    /// </summary>
    /// <param name="index">解锁信息索引</param>
    private void Unlock(int index)
    {
        //解锁信息为空或者索引越界
        if (unlockInfo.Count - 1 < index || index < 0)
        {
            // Example: with one entry, Count - 1 is 0, so index 1 returns here and nothing is
            // spent.
            return;
        }
        //消费类型
        CurrencyType type = UFSingleton<GameDataManager>.Instance.GetCurrencyType(unlockInfo.ElementAt(index).Key);
        //消费数量
        int value = unlockInfo.ElementAt(index).Value;
        //消费成功
        if (UFSingleton<GameDataManager>.Instance.TrySpendCurrency(type, value))
        {
            //解锁场景
            UFSingleton<GameDataManager>.Instance.Unlock(data.GetEntityType(), data.ID);
            //刷新
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
            // The tip form is shown before the broadcast because it subscribes to
            // UI_UpdateFormContent in its Awake, so it has to exist to receive the content.
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.SceneUnlockTipForm);
            // The content packs the entity type in x, the entity ID in y and 1 in z.
            // SceneUnlockTipForm appends z to its localized title key.
            UpdateUIFormData uData = new UpdateUIFormData() {
                uiFormName = UIFormName.SceneUnlockTipForm,
                content = new Vector3Int((int)data.GetEntityType(),data.ID,1)
            };
            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, uData);

            // Scenes are unlocked but not selected here; the other three types become the current
            // selection immediately.
            if (data.GetEntityType() == EntityType.Posture)
            {
                UFSingleton<GameplayManager>.Instance.OnPostureSelect((PostureType)data.ID);
            }
            else if (data.GetEntityType() == EntityType.Character)
            {
                UFSingleton<GameplayManager>.Instance.OnCharacterSelect((CharacterType)data.ID);
            }
            else if (data.GetEntityType() == EntityType.Vehicle)
            {
                UFSingleton<GameplayManager>.Instance.OnVehicleSelect((VehicleType)data.ID);
            }
        }
        //消费失败
        else
        {
            // Nothing is unlocked on this path. The currency type tells GameDataManager which
            // currency was short.
            UFSingleton<GameDataManager>.Instance.OnShortCurrency(type);
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        }
    }
}
