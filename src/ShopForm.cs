/*
 * Popup shop form that builds one page unit per goods type except Package from a prefab, and shows
 * one page at a time. Package instead uses a prebuilt page plus extra objects. Pages switch
 * through the tab buttons or through a UI update event aimed at this form. On open, a static flag
 * may trigger the first-purchase form, and closing resets that flag. Event listeners added in
 * Awake are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;
using UnityFramework;

public class ShopForm : UIFormBase
{
    public Button backButton;
    public Button[] buttons;
    public static bool ShowFirstPurchase = true;
    private static int openTimes = 0;

    public List<ShopPageUnit> pages;
    public Transform pagesContainer;
    public GameObject packagePage;
    public GameObject[] packagePageExtras;

    private void Awake()
    {
        uiFormName = UIFormName.ShopForm;
        uiFormType = UIFormType.Popup;
        base.OnAwake();


        backButton.onClick.AddListener(delegate ()
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        });

        for (var i = 0; i < buttons.Length; i++)
        {
            // Button i maps to goods type value i+1, so buttons[0] opens value 1. The
            // per-iteration local gives each lambda its own page instead of sharing the loop
            // counter.
            GlobalDefine.GoodsType page = (GlobalDefine.GoodsType)(i + 1);
            buttons[i].onClick.AddListener(() => {
                UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
                OpenPage(page);
            });
        }


        // Runs after the buttons are wired and ends by showing the Coins page.
        Initial();

        // event
        UFEventCenter.AddListener<GameData>(UFGameEvent.OnGameDataChange, GameDataHandler);
        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);

    }


    private void OnDestroy()
    {
        UFEventCenter.RemoveListener<GameData>(UFGameEvent.OnGameDataChange, GameDataHandler);
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);

    }

    void Start()
    {
        base.OnStart();

        UnityFramework.Tools.UITools.SetFullScreen(GetComponent<RectTransform>());

    }
    private void Initial()
    {
        // Any units already in pages are destroyed before the list is rebuilt.
        if (pages != null)
        {
            foreach (var page in pages)
            {
                Destroy(page.gameObject);
            }
        }

        packagePage.SetActive(false);
        foreach (var ui in packagePageExtras)
        {
            ui.SetActive(false);
        }


        pages = new List<ShopPageUnit>();

        int i = 0;
        // i counts only created units, so names stay contiguous when Package is skipped. For enum
        // values Coins, Package, Gems the units are named _0 and _1.
        foreach (GlobalDefine.GoodsType page in System.Enum.GetValues(typeof(GlobalDefine.GoodsType)))
        {
            if (page == GlobalDefine.GoodsType.Package)
                continue;

            var unit = UFSingleton<UFResourcesManager>.Instance.LoadResources<ShopPageUnit>("Prefabs/UI/ShopPageUnit", false);
            unit.transform.SetParent(pagesContainer);
            unit.Initial(page);
            unit.name = "ShopPageUnit_" + i;
            unit.transform.localScale = new Vector3(0.8f,0.8f,1f);
            ++i;
            pages.Add(unit);
        }


        OpenPage(GlobalDefine.GoodsType.Coins);
    }


    protected override void OnOpen()
    {
        base.OnOpen();
        // ShowFirstPurchase is static and OnClose sets it back to true. Clearing it before opening
        // therefore suppresses the prompt and the openTimes count for that one opening.
        if (ShowFirstPurchase)
        {
            if (!GameDataManager.AlreadyFirstPurchase)
            {
                UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.FirstPurchaseForm);
            }
            openTimes++;
        }
    }
    protected override void OnClose()
    {
        base.OnClose();
        ShowFirstPurchase = true;
    }

    /// <summary>
    /// game data change event
    /// </summary>
    /// <param name="data"></param>
    private void GameDataHandler(GameData data)
    {

    }

    /// <summary>
    /// update ui form event
    /// </summary>
    /// <param name="uData"></param>
    private void UpdateUIFormHandler(UpdateUIFormData uData)
    {
        if (uData.uiFormName != uiFormName)
        {
            return;
        }

        if (uData.uiFormEvent == UIFormEvent.ShowPanel)
        {
            // content is cast straight to a goods type, so senders must put a GoodsType value in
            // it.
            OpenPage((GlobalDefine.GoodsType)uData.content);
        }
    }
    void OpenPage(GlobalDefine.GoodsType page)
    {
        HideAllPages();

        // Package has no unit in pages because Initial skipped it, so its prebuilt objects are
        // shown instead.
        if(page == GlobalDefine.GoodsType.Package)
        {
            packagePage.SetActive(true);
            foreach (var ui in packagePageExtras)
            {
                ui.SetActive(true);
            }
            return;
        }

        foreach (var unit in pages)
        {
            // Only the first unit with a matching type is shown. If none matches, every page stays
            // hidden.
            if (unit.goodsType == page)
            {
                unit.gameObject.SetActive(true);
                break;
            }
        }
    }
    void HideAllPages()
    {
        foreach (var unit in pages)
        {
            unit.gameObject.SetActive(false);
        }
        packagePage.SetActive(false);
        foreach (var ui in packagePageExtras)
        {
            ui.SetActive(false);
        }
    }

}
