/*
 * Drives the shop in a running game through its buttons and through
 * GameDataManager.PurchaseShopItem, checking what each goods row pays out, what it costs and what
 * survives a restart. Real-money goods pay only once the static IAPManager.PurchaseSucceeds switch
 * is set, so each test sets it before the purchase it means to let through. Restarts go through
 * SaveAndRestart, which pauses the app before saving, so the checks after a restart read back only
 * what reached PlayerPrefs. Prefab children that the forms look up are added with Child before the
 * form that needs them is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;
using Xunit;
using static GlobalDefine;
using Object = UnityEngine.Object;

public class ShopTests : RunningGame
{
    static GameDataManager Data => UFSingleton<GameDataManager>.Instance;
    static UFUIManager UI => UFSingleton<UFUIManager>.Instance;

    static ConfigData_Item Item(int id) => ConfigData.items.Single(item => item.ID == id);

    static int Coins => Data.GetCurrencyNumber(CurrencyType.Coins);
    static int Diamonds => Data.GetCurrencyNumber(CurrencyType.Diamonds);

    /// <summary>
    /// The buy button of a goods row in the shop, opened as the scene form's shop button opens it,
    /// on the page of the goods' type.
    /// </summary>
    static Button ShopBuyButton(int itemId)
    {
        // The row prefab gets its BuyButton before the shop is shown, since the last line looks
        // the Button up inside each built row.
        Child(Resources.Load<PackageItemUnit>("Prefabs/UI/PackageItemUnit").gameObject, "BuyButton", typeof(Button));
        UI.ShowUIForm(UIFormName.ShopForm);
        ShopForm shop = Object.FindObjectOfType<ShopForm>();
        // Page buttons are indexed from zero while goods types start at one, so goods type 1 opens
        // buttons[0].
        shop.buttons[(int)Item(itemId).GoodsType - 1].onClick.Invoke();
        EngineHost.Run(0.5f);
        // Rows are found by name, so item 1 is the row named PackageItemUnit_1, and Single throws
        // if the page built no such row or two of them.
        return shop.GetComponentsInChildren<PackageItemUnit>().Single(row => row.name == "PackageItemUnit_" + itemId).GetComponentInChildren<Button>();
    }

    /// <summary>
    /// Quits the way a phone does after the app went to the background: what the game saved on pause
    /// is kept.
    /// </summary>
    static void SaveAndRestart()
    {
        // The pause comes first so that whatever the game writes on pause is in PlayerPrefs before
        // Save flushes it and Restart reloads.
        EngineHost.SendApplicationPause(true);
        PlayerPrefs.Save();
        Restart();
    }

    [Fact]
    public void DiamondPackPaysOutOnlyWhenTheStorePays()
    {
        Button buy = ShopBuyButton(1);

        // PurchaseSucceeds is not set yet, so the store does not pay and neither the diamonds nor
        // the money spent move.
        buy.onClick.Invoke();
        Assert.Equal(0, Diamonds);
        Assert.Equal(0f, GameDataManager.PlayerSpendMoney);

        IAPManager.PurchaseSucceeds = true;
        buy.onClick.Invoke();
        // Item 1 adds 110 diamonds, asserted as the sum 60 + 50, and counts 6 toward
        // PlayerSpendMoney.
        Assert.Equal(60 + 50, Diamonds);
        Assert.Equal(6f, GameDataManager.PlayerSpendMoney);

        // Sent to the background and killed there: the bought diamonds are kept.
        EngineHost.SendApplicationPause(true);
        // No explicit PlayerPrefs.Save is made here, so the 110 diamonds read back after Restart
        // rest on what the pause alone wrote.
        Restart();
        Assert.Equal(60 + 50, Diamonds);
    }

    [Fact]
    public void FirstPurchaseGiftIsGivenOnce()
    {
        IAPManager.PurchaseSucceeds = true;
        Data.PurchaseShopItem(Item(1));
        // The run time lets the first-purchase popup come up before currentPopupName is read.
        EngineHost.Run(0.5f);
        Assert.Equal((2000, 60 + 50), (Coins, Diamonds));
        Assert.True(Data.GetCharacterUnlockState(CharacterType.FashionBoy));
        Assert.Equal(UIFormName.FirstPurchaseForm, UI.currentPopupName);

        SaveAndRestart();
        IAPManager.PurchaseSucceeds = true;
        Data.PurchaseShopItem(Item(2));
        // Coins stay at 2000, so the gift is not paid a second time after the restart, while item
        // 2 adds its 330 diamonds to the earlier 110.
        Assert.Equal((2000, 110 + 330), (Coins, Diamonds));
        // 36 is the 6 spent on item 1 plus 30 for item 2, so the spent total carries over the
        // restart.
        Assert.Equal(36f, GameDataManager.PlayerSpendMoney);
    }

    [Fact]
    public void CoinPricedPackageSpendsCoinsAndThenShowsAsBought()
    {
        PackagePurchasePopupForm OpenPopup()
        {
            UI.ShowUIForm(UIFormName.PackagePurchasePopupForm);
            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, new UpdateUIFormData { uiFormName = UIFormName.PackagePurchasePopupForm, content = Item(6) });
            return Object.FindObjectOfType<PackagePurchasePopupForm>();
        }
        Child(Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.PackagePurchasePopupForm)), "Content");
        Resources.Load<GameObject>("Prefabs/UI/Packages/Package_1").AddComponent<RectTransform>();
        Data.AddCurrency(CurrencyType.Coins, 3000);

        PackagePurchasePopupForm popup = OpenPopup();
        popup.purchaseButton.onClick.Invoke();
        // 3000 coins less the package's price leaves 500, so the package costs 2500;
        // PlayerSpendMoney stays 0 because no money was charged.
        Assert.Equal(500, Coins);
        Assert.True(Data.GetCharacterUnlockState(CharacterType.OldMan));
        Assert.True(popup.acquireButton.gameObject.activeSelf);
        Assert.Equal(0f, GameDataManager.PlayerSpendMoney);

        UI.CloseUIForm();
        EngineHost.Run(1f);
        popup = OpenPopup();
        // On the reopened popup the bought state shows in place of the purchase button.
        Assert.True(popup.purchasedGo.activeSelf);
        Assert.False(popup.purchaseButton.gameObject.activeSelf);
    }

    [Fact]
    public void PackagePopupShowsOnlyTheLastPackagesBackground()
    {
        GameObject form = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.PackagePurchasePopupForm));
        Child(form, "Content");
        Resources.Load<GameObject>("Prefabs/UI/Packages/Package_1").AddComponent<RectTransform>();
        Resources.Load<GameObject>("Prefabs/UI/Packages/Package_2").AddComponent<RectTransform>();

        UI.ShowUIForm(UIFormName.PackagePurchasePopupForm);
        foreach (int id in new[] { 6, 7 })
        {
            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, new UpdateUIFormData { uiFormName = UIFormName.PackagePurchasePopupForm, content = Item(id) });
        }
        EngineHost.Run(0.5f);

        // Only one background may remain under Content, and its name starts with Package_2, the
        // background of the item sent last.
        Transform background = Assert.Single(Object.FindObjectOfType<PackagePurchasePopupForm>().transform.Find("Content").Cast<Transform>());
        Assert.StartsWith("Package_2", background.name);
    }

    [Fact]
    public void TrialSetUnlocksUntilItsTimeIsUpAcrossARestart()
    {
        Data.AddCurrency(CurrencyType.Coins, 800);
        Data.PurchaseShopItem(Item(9));
        // After ten seconds scene 6 reads as unlocked, but queried with false it reads as locked,
        // which sets the trial unlock apart from a lasting one.
        EngineHost.Run(10f, 1f);
        Assert.True(Data.GetEntityUnlockState(EntityType.Scene, 6));
        Assert.False(Data.GetEntityUnlockState(EntityType.Scene, 6, false));

        SaveAndRestart();
        var relocked = new List<(EntityType, int, bool)>();
        UFEventCenter.AddListener<EntityType, int, bool>(UFGameEvent.Data_EntityTempUnlock, (type, id, unlocked) => relocked.Add((type, id, unlocked)));
        // 10 seconds before the restart and 580 after make 590, when the hospital bed is still
        // open; 20 more, at 610, close both it and scene 6.
        EngineHost.Run(580f, 1f);
        Assert.True(Data.GetEntityUnlockState(EntityType.Vehicle, (int)VehicleType.HospitalBed));

        EngineHost.Run(20f, 1f);
        Assert.False(Data.GetEntityUnlockState(EntityType.Vehicle, (int)VehicleType.HospitalBed));
        Assert.False(Data.GetEntityUnlockState(EntityType.Scene, 6));
        // Sorting by entity type makes the check indifferent to which relock event came first;
        // vehicle id 4 stands for HospitalBed.
        Assert.Equal(new[] { (EntityType.Scene, 6, false), (EntityType.Vehicle, 4, false) }, relocked.OrderBy(e => e.Item1));
    }

    [Fact]
    public void WeeklyPackPaysEachDayUntilItsDaysRunOut()
    {
        IAPManager.PurchaseSucceeds = true;
        Data.PurchaseShopItem(Item(7));
        Assert.Equal(50 + 20, Diamonds);
        Assert.True(Data.GetVehicleUnlockState(VehicleType.BombCart));
        Assert.True(Data.GetPackagePurchasedState(Item(7)));

        for (int day = 2; day <= 8; day++)
        {
            // The P key press, read on the next Step, comes before each save and restart, and the
            // totals asserted below count each pass as one more day.
            EngineHost.PressKey(KeyCode.P);
            EngineHost.Step();
            SaveAndRestart();
            GameObject claimForm = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.ClaimRewardForm));
            Child(claimForm, "container/Row/Icon", typeof(Image));
            Child(claimForm, "container/Row/Text", typeof(Text));
            EngineHost.Run(5f);
            // The payout stops after day 7: day 2 gives 90, day 7 gives 190, and day 8 stays at
            // 190 with no claim form text at all.
            Assert.Equal(50 + 20 * Math.Min(day, 7), Diamonds);
            Assert.Equal(day <= 7 ? "+20" : null, Object.FindObjectOfType<ClaimRewardForm>()?.container.GetComponentInChildren<Text>().text);
        }
        Assert.Empty(UFSingleton<DailyRewardManager>.Instance.dailyRewardList);
    }

    [Fact]
    public void PurchasesThatCannotBeChargedAsListed()
    {
        Data.AddCurrency(CurrencyType.Diamonds, 19);
        bool? paid = null;
        Data.PurchaseShopItem(Item(4), success => paid = success);
        // 19 diamonds do not cover item 4, so the callback reports false, nothing is taken and a
        // toast names the shortfall.
        Assert.False(paid);
        Assert.Equal((0, 19), (Coins, Diamonds));
        Assert.Equal("Not enough diamonds", Object.FindObjectOfType<ToastForm>().text_Description.text);

        var log = new List<string>();
        Application.LogCallback record = (message, trace, type) => log.Add(message);
        Application.logMessageReceived += record;
        IAPManager.PurchaseSucceeds = true;
        ConfigData_Item unlisted = new ConfigData_Item { ID = 99, GoodsType = GoodsType.Diamonds, CoinType = CoinType.Money, Price = 6, GoodsID = "Diamond9", Content = "5丨60丨1丨0" };
        Data.PurchaseShopItem(unlisted, success => paid = success);
        Application.logMessageReceived -= record;
        Assert.True(paid);
        // The store is asked for Diamond1 rather than the item's own goods id, and the 110
        // diamonds added match what item 1 pays.
        Assert.Contains(log, line => line.Contains("purchase Diamond1"));
        Assert.Equal(19 + 60 + 50, Diamonds);
    }
}
