using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;

/// <summary>
/// First-purchase gift popup showing the package ConfigData.GetFirstPurchase(1). The gift is given
/// by GameDataManager after the first real-money purchase, so before that the purchase button
/// leads to the shop's diamond page, where purchases go through GameDataManager.PurchaseShopItem.
/// Once something has been bought (GameDataManager opens the form when it hands out the gift), the
/// acquire button only closes it.
/// </summary>
public class FirstPurchaseForm : UIFormBase
{
    public Text text_Title;
    public Transform container;
    public Button button_Close;
    public Button button_Purchase;
    public Button button_Acquire;

    void Awake()
    {
        uiFormName = UIFormName.FirstPurchaseForm;
        uiFormType = UIFormType.Popup;
        closeByBlock = true;
        base.OnAwake();

        AutoGetFields();
        button_Close.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        });
        button_Acquire.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        });
        button_Purchase.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
            // Opened over the shop, the shop is already below; otherwise it is opened without its own
            // first-purchase popup.
            if (UFSingleton<UFUIManager>.Instance.currentPopupName != UIFormName.ShopForm)
            {
                ShopForm.ShowFirstPurchase = false;
                UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.ShopForm);
            }
            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent,
                new UpdateUIFormData(UIFormName.ShopForm, UIFormEvent.ShowPanel, GlobalDefine.GoodsType.Diamonds));
        });
    }

    void Start()
    {
        base.OnStart();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        GlobalDefine.ConfigData_Item data = ConfigData.GetFirstPurchase(1);
        text_Title.text = UFSingleton<UFLocalization>.Instance.IsChinese() ? data.GoodsName : data.Column4;

        UFUnityTools.DestroyAllChildObject(container);
        foreach (PackageItemUnitData uData in data.ToPackageUnitDataList())
        {
            PackageItemUnit unit = UFSingleton<UFResourcesManager>.Instance.LoadResources<PackageItemUnit>("Prefabs/UI/PackageItemUnit", true);
            unit.transform.SetParentAndInitial(container);
            unit.Initial(uData);
            unit.name = "PackageItemUnit_" + uData.id;
        }

        // PlayerSpendMoney is raised before GameDataManager opens this form for the gift.
        button_Purchase.gameObject.SetActive(!GameDataManager.AlreadyFirstPurchase);
        button_Acquire.gameObject.SetActive(GameDataManager.AlreadyFirstPurchase);
    }
}
