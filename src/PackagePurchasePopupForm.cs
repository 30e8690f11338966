/*
 * Shows a popup for buying one shop package and switches it between its buy and acquired states.
 * The item arrives through the UI_UpdateFormContent event, which is registered in Awake and
 * removed in OnDestroy. UpdateUIFormHandler then fills in the title, background, price, owned tip
 * and purchase state. The purchase button hands that same item to
 * GameDataManager.PurchaseShopItem. On success it swaps to the acquire button and starts audio
 * tagged "AcquirePackage", which OnClose stops only while the acquire button is still showing.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


using UnityFramework.UI;


public class PackagePurchasePopupForm : UIFormBase
{
    //包裹宽度
    static Dictionary<int, float> PACKAGE_BG_WIDTH = new Dictionary<int, float>(){
        {1,100f},
        {2, 100f},
        {3,100f},
        {4,100f},
        {5,100f},
        {6,100f},
    };
    /// <summary>
    /// The shop item last delivered by UpdateUIFormHandler; the purchase callback reads it, so an
    /// update event must arrive before a purchase click.
    /// </summary>
    GlobalDefine.ConfigData_Item data;
    /// <summary>
    /// Background prefab instance for the current package; kept so the next update can destroy it.
    /// </summary>
    GameObject bg;
    public Transform container;
    public Button closeButton;
    public Button purchaseButton;
    public Button acquireButton;
    public Image priceIcon;
    public Text priceText;
    public Text title;
    public GameObject ownedTip;
    public GameObject purchasedGo;
    void Awake()
    {
        uiFormName = UIFormName.PackagePurchasePopupForm;
        uiFormType = UIFormType.Popup;
        base.OnAwake();


        closeButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        });
        acquireButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        });
        purchaseButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            // The result comes back through a callback, and the form changes only when success is
            // true; on failure the buttons and title stay as they were.
            UFSingleton<GameDataManager>.Instance.PurchaseShopItem(data, success =>
            {
                if (success == true)
                {
                    acquireButton.gameObject.SetActive(true);
                    purchaseButton.gameObject.SetActive(false);
                    title.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("PurchaseSuccess");
                    // The clip name is built from the goods type. For example, if GoodsType is
                    // Coin the name is "AcquireCoin", played under the tag that OnClose stops.
                    UFSingleton<AudioManager>.Instance.PlayAudioWithTag("Acquire"+data.GoodsType.ToString(), "AcquirePackage");
                }
            });
        });

        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The acquire button is shown only after a purchase succeeds, so each opening starts with
        // it hidden.
        acquireButton.gameObject.SetActive(false);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // The acquire button being active means a successful purchase happened during this
        // opening, so the tagged acquire audio may still be playing.
        if (acquireButton.gameObject.activeSelf)
        {
            UFSingleton<AudioManager>.Instance.StopAudio("AcquirePackage");
        }
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }


    void Start()
    {
        base.OnStart();
    }


    private void UpdateUIFormHandler(UpdateUIFormData uData)
    {
        // The event is shared by all forms, so updates addressed to other forms are ignored.
        if (uiFormName != uData.uiFormName)
            return;
        data = (GlobalDefine.ConfigData_Item)uData.content;

        // The Chinese name comes from GoodsName; every other language reads Column4.
        if (UFSingleton<UFLocalization>.Instance.IsChinese())
        {
            title.text = data.GoodsName;
        }
        else
        {
            title.text = data.Column4;
        }

        // Each update replaces the previous background with a new one; SetAsFirstSibling draws it
        // behind the rest, and zero offsets stretch it to fill Content.
        if (bg != null)
            Destroy(bg);
        // The prefab path is chosen by SameTypeID. For example, SameTypeID 3 loads
        // "Prefabs/UI/Packages/Package_3".
        bg = UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>("Prefabs/UI/Packages/Package_" + data.SameTypeID);
        bg.transform.SetParentAndInitial(base.transform.Find("Content"));
        bg.transform.SetAsFirstSibling();
        bg.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        bg.GetComponent<RectTransform>().offsetMin = Vector2.zero;

        priceText.text = data.Price.ToString();
        // The sprite name is the coin type plus "Icon", so a coin type of Gold looks up
        // "GoldIcon".
        priceIcon.sprite = TextureData.GetTexture(data.CoinType.ToString() + "Icon");

        // Any non-empty list of owned package items turns the owned tip on.
        if (UFSingleton<GameDataManager>.Instance.GetPackageItemOwned(data).Count != 0)
        {
            ownedTip.SetActive(true);
        }
        else
        {
            ownedTip.SetActive(false);
        }

        // An already purchased package shows the purchased marker in place of the purchase button.
        if (UFSingleton<GameDataManager>.Instance.GetPackagePurchasedState(data))
        {
            purchasedGo.SetActive(true);
            purchaseButton.gameObject.SetActive(false);
        }
        else
        {
            purchasedGo.SetActive(false);
            purchaseButton.gameObject.SetActive(true);
        }
    }
}
