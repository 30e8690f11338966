/*
 * Drives the unlocking of scenes, vehicles, characters and postures through the unlock popup, the
 * character form and GameplayManager's selection, checking what is paid, what PlayerPrefs keeps
 * and what ends up selected. xUnit builds a new instance for each test, so the constructor's
 * prefab children, display camera and container are in place before every test. OpenUnlockForm and
 * OpenCharacterForm open their forms the way the game's buttons do, and Click adds half a second
 * of run time so popups, tips and toasts have appeared before anything is checked. Each price
 * check adds a known amount and reads back what is left.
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

public class UnlockTests : RunningGame
{
    static GameDataManager Data => UFSingleton<GameDataManager>.Instance;
    static GameplayData Selection => UFSingleton<GameplayManager>.Instance.gameplayData;
    static UFUIManager UI => UFSingleton<UFUIManager>.Instance;

    public UnlockTests()
    {
        // The price buttons of the unlock popup carry an icon and a label.
        GameObject form = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.SceneUnlockForm));
        // Option11 is the button every single-price unlock here uses; Option21 and Option22 are
        // the two choices the last test picks between.
        foreach (string button in new[] { "button_Option11", "button_Option21", "button_Option22" })
        {
            Child(form, button + "/Icon", typeof(Image));
            Child(form, button + "/Text", typeof(Text));
        }
        // The preview the character form shows: a camera and a container.
        UFSingleton<DisplayManager>.Instance.displayCamera = new GameObject("DisplayCamera").AddComponent<Camera>();
        UFSingleton<DisplayManager>.Instance.container = new GameObject("Container").transform;
    }

    static ConfigData_Scene Scene(int id) => ConfigData.scenes.Single(row => row.ID == id);

    static ConfigData_Vehicle Vehicle(VehicleType type) => ConfigData.vehicles.Single(row => row.ID == (int)type);

    /// <summary>
    /// The unlock popup as SceneUnit's unlock button opens it: shown, then given the entity.
    /// </summary>
    static SceneUnlockForm OpenUnlockForm(ConfigData_UnlockBase entity)
    {
        UI.ShowUIForm(UIFormName.SceneUnlockForm);
        // The form is shown before the broadcast so that the open form receives the entity it is
        // to price.
        UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, new UpdateUIFormData { uiFormName = UIFormName.SceneUnlockForm, content = entity });
        return Object.FindObjectOfType<SceneUnlockForm>();
    }

    static void Click(Button button)
    {
        button.onClick.Invoke();
        // The half second of run time after each click lets the next popup, tip or toast come up.
        EngineHost.Run(0.5f);
    }

    /// <summary>
    /// The character form as the gameplay form's character button opens it, its cards built from
    /// their prefabs.
    /// </summary>
    static CharacterForm OpenCharacterForm()
    {
        GameObject form = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.CharacterForm));
        // Both tabs get their Active and Disactive states, and each card prefab gets the parts it
        // looks up, before the form builds its cards.
        foreach (string tab in new[] { "vehicleButton/Active", "vehicleButton/Disactive", "characterButton/Active", "characterButton/Disactive" })
        {
            Child(form, tab);
        }
        GameObject vehicleCard = Resources.Load<VehicleUnit>("Prefabs/UI/VehicleUnit").gameObject;
        GameObject characterCard = Resources.Load<CharacterUnit>("Prefabs/UI/CharacterUnit").gameObject;
        foreach (string path in new[] { "UnlockState/SelectState", "LockState/Cost", "DetailPos" })
        {
            Child(vehicleCard, path);
        }
        foreach (string path in new[] { "UnlockState/SelectState", "LockState/Cost", "LockState/Star" })
        {
            Child(characterCard, path);
        }
        Child(characterCard, "Name/Text", typeof(Text));
        UI.ShowUIForm(UIFormName.CharacterForm);
        EngineHost.Run(0.5f);
        return Object.FindObjectOfType<CharacterForm>();
    }

    static CharacterUnit Card(CharacterForm form, CharacterType type) =>
        form.GetComponentsInChildren<CharacterUnit>(true).Single(card => card.characterType == type);

    [Fact]
    public void ScenesUnlockWithCoinsDiamondsOrStars()
    {
        // Each case adds one more than the price, so exactly 1 is left after paying: 2001 coins
        // less 2000 for scene 2, 81 diamonds less 80 for scene 6, 4 stars less 3 for scene 3.
        foreach ((int scene, CurrencyType currency, int price) in new[] { (2, CurrencyType.Coins, 2000), (6, CurrencyType.Diamonds, 80), (3, CurrencyType.Star, 3) })
        {
            Data.AddCurrency(currency, price + 1);
            Click(OpenUnlockForm(Scene(scene)).button_Option11);
            Assert.Equal(1, Data.GetCurrencyNumber(currency));
            Assert.True(Data.GetSceneUnlockState(scene));
            Assert.Equal(UIFormName.SceneUnlockTipForm, UI.currentPopupName);
            // Closing the tip popup lets the next case open the unlock form afresh.
            UI.CloseUIForm();
        }
        // Scene 3, the last one bought, is still unlocked after the restart, so the unlock was
        // saved.
        Restart();
        Assert.True(Data.GetSceneUnlockState(3));
    }

    [Fact]
    public void ShortfallShowsTheTipAndSpendsNothing()
    {
        // 1999 coins are one short of scene 2's price of 2000.
        Data.AddCurrency(CurrencyType.Coins, 1999);
        Click(OpenUnlockForm(Scene(2)).button_Option11);
        Assert.Equal(1999, Data.GetCurrencyNumber(CurrencyType.Coins));
        Assert.False(Data.GetSceneUnlockState(2));
        Assert.Equal("Not enough coins", Object.FindObjectOfType<ToastForm>().text_Description.text);
        // No popup opens, only a toast naming the shortfall, and the coins stay untouched.
        Assert.False(UI.popupShowing);
    }

    [Fact]
    public void CharacterFormSelectsUnlockedCharactersOnly()
    {
        var selections = new List<(CharacterType, CharacterType)>();
        UFEventCenter.AddListener<CharacterType, CharacterType>(UFGameEvent.UI_OnCharacterSelect, (now, before) => selections.Add((now, before)));
        CharacterForm form = OpenCharacterForm();
        // Programmer is unlocked after the form is open, while ArabMan stays locked.
        Data.Unlock(EntityType.Character, (int)CharacterType.Programmer);

        Card(form, CharacterType.ArabMan).selectButton.onClick.Invoke();
        Card(form, CharacterType.Programmer).selectButton.onClick.Invoke();

        // Only one selection event comes: the tap on the locked ArabMan card is ignored, and
        // Programmer replaces Women, the character selected before.
        Assert.Equal(new[] { (CharacterType.Programmer, CharacterType.Women) }, selections);
        Assert.Equal(CharacterType.Programmer, Selection.selectedCharacter);
        Assert.Equal(PostureType.None_Programmer_1, Selection.selectedPosture);
        // The DisplayModel layer must exist, so the next check compares against a real layer index
        // and not -1.
        Assert.NotEqual(-1, LayerMask.NameToLayer("DisplayModel"));
        Assert.Equal(LayerMask.NameToLayer("DisplayModel"), UFSingleton<DisplayManager>.Instance.container.GetChild(0).gameObject.layer);
    }

    [Fact]
    public void CharacterPreviewSitsUnturnedInATurnedContainer()
    {
        Transform container = UFSingleton<DisplayManager>.Instance.container;
        // The container is turned 30 degrees about z before the form places the model inside it.
        container.eulerAngles = new Vector3(0, 0, 30);
        OpenCharacterForm();
        // The model's own local rotation stays zero; only the container is turned.
        Assert.Equal(Vector3.zero, container.GetChild(0).localEulerAngles);
    }

    [Fact]
    public void VehicleSelectionRefusesLockedVehicles()
    {
        var selections = new List<(VehicleType, VehicleType)>();
        UFEventCenter.AddListener<VehicleType, VehicleType>(UFGameEvent.UI_OnVehicleSelect, (now, before) => selections.Add((now, before)));

        UFSingleton<GameplayManager>.Instance.OnVehicleSelect(VehicleType.OfficeChair);
        UFSingleton<GameplayManager>.Instance.OnVehicleSelect(VehicleType.ShoppingCart);

        // The locked OfficeChair is refused, and ShoppingCart is selected with None as the vehicle
        // before it.
        Assert.Equal(new[] { (VehicleType.ShoppingCart, VehicleType.None) }, selections);
        Assert.Equal(VehicleType.ShoppingCart, Selection.selectedVehicle);
    }

    [Fact]
    public void PosturesOfAPairOfferOnlyTheFirstFree()
    {
        List<PostureType> postures = Data.GetPostureList(CharacterType.Women, VehicleType.ShoppingCart);
        // Women on a ShoppingCart have eight postures, ShoppingCart_Women_1 to
        // ShoppingCart_Women_8 in order, and of the first two only the first is unlocked.
        Assert.Equal(Enumerable.Range(1, 8).Select(n => "ShoppingCart_Women_" + n), postures.Select(p => p.ToString()));
        Assert.Equal(new[] { true, false }, postures.Take(2).Select(Data.GetPostureUnlockState));

        // With no vehicle, OldMan's default posture is None_OldMan_1.
        UFSingleton<GameplayManager>.Instance.SetDefaultPosture(VehicleType.None, CharacterType.OldMan);
        Assert.Equal(PostureType.None_OldMan_1, Selection.selectedPosture);
    }

    [Fact]
    public void CharacterBoughtFromItsCardIsUnlockedAndSelected()
    {
        CharacterForm form = OpenCharacterForm();
        Data.AddCurrency(CurrencyType.Diamonds, 60);

        // The card's unlock button opens the form's unlock area; the form's own unlock button then
        // opens the unlock popup, where Option11 pays.
        Card(form, CharacterType.OldMan).unlockButton.onClick.Invoke();
        Assert.True(form.unlockArea.activeSelf);
        Click(form.unlockButton);
        Click(Object.FindObjectOfType<SceneUnlockForm>().button_Option11);

        // 60 diamonds less OldMan's price leave 10, so the price is 50; the unlock is saved under
        // CharacterOldMan and OldMan becomes the selected character.
        Assert.Equal(10, Data.GetCurrencyNumber(CurrencyType.Diamonds));
        Assert.Equal(1, PlayerPrefs.GetInt("CharacterOldMan"));
        Assert.Equal(CharacterType.OldMan, Selection.selectedCharacter);
        Assert.Equal(UIFormName.SceneUnlockTipForm, UI.currentPopupName);
    }

    [Fact]
    public void LockedCardsShowTheirUnlockCost()
    {
        CharacterForm form = OpenCharacterForm();

        Transform characterCost = Card(form, CharacterType.OldMan).transform.Find("LockState/Cost");
        Transform vehicleCost = form.GetComponentsInChildren<VehicleUnit>(true).Single(card => card.vehicleType == VehicleType.OfficeChair).transform.Find("LockState/Cost");
        // Each locked card, OldMan's and OfficeChair's, holds exactly one cost label under
        // LockState/Cost.
        Assert.Single(characterCost.GetComponentsInChildren<CostTipLabel>(true));
        Assert.Single(vehicleCost.GetComponentsInChildren<CostTipLabel>(true));
    }

    [Fact]
    public void TappingTheSavedCharacterEndsALockedPreview()
    {
        CharacterForm form = OpenCharacterForm();

        Card(form, CharacterType.OldMan).unlockButton.onClick.Invoke();
        // Tapping Women, the character already selected, closes the unlock area that OldMan's card
        // opened and brings back the play button.
        Card(form, CharacterType.Women).selectButton.onClick.Invoke();

        Assert.False(form.unlockArea.activeSelf);
        Assert.True(form.playButton.gameObject.activeSelf);
    }

    [Fact]
    public void UnlockConfirmationIsAPopupOfItsOwn()
    {
        // A confirm action is registered for scene 2 before the form is shown, and the form then
        // counts as the current popup.
        SceneUnlockConfirmForm.RegisterConfirmAction(Scene(2), null);
        UI.ShowUIForm(UIFormName.SceneUnlockConfirmForm);
        Assert.Equal(UIFormName.SceneUnlockConfirmForm, UI.currentPopupName);
    }

    [Fact]
    public void VehicleBoughtThroughTheUnlockFormIsSelected()
    {
        Data.AddCurrency(CurrencyType.Coins, 1500);

        Click(OpenUnlockForm(Vehicle(VehicleType.Scooter)).button_Option11);

        // 1500 coins buy Scooter and leave 0; the unlock is saved under VehicleScooter and Scooter
        // becomes the selected vehicle.
        Assert.Equal(0, Data.GetCurrencyNumber(CurrencyType.Coins));
        Assert.Equal(1, PlayerPrefs.GetInt("VehicleScooter"));
        Assert.Equal(VehicleType.Scooter, Selection.selectedVehicle);
    }

    [Fact]
    public void UnlocksAndPurchasesAreReported()
    {
        // Events are counted from here, so Skip(before) compares only the events these unlocks and
        // the purchase log.
        int before = AnalysticManager.Events.Count;
        Data.AddCurrency(CurrencyType.Coins, 3000);
        Data.AddCurrency(CurrencyType.Diamonds, 50);
        Click(OpenUnlockForm(Scene(2)).button_Option11);
        Click(OpenUnlockForm(Vehicle(VehicleType.OfficeChair)).button_Option11);
        Click(OpenUnlockForm(ConfigData.characters.Single(row => row.ID == (int)CharacterType.OldMan)).button_Option11);
        IAPManager.PurchaseSucceeds = true;
        Data.PurchaseShopItem(ConfigData.items.Single(item => item.ID == 7));

        // The item 7 purchase logs four events: its BombCart unlock and its BuyItem, then a
        // FashionBoy unlock and a Diamond4 BuyItem, the same FashionBoy unlock that a first
        // purchase gives in the shop tests.
        Assert.Equal(new[]
        {
            "EventCount MapUnlock 2", "EventCount VehicleUnlock OfficeChair", "EventCount CharacterUnlock OldMan",
            "EventCount VehicleUnlock BombCart", "BuyItem Package_2 1 30", "EventCount CharacterUnlock FashionBoy", "BuyItem Diamond4 1 30",
        }, AnalysticManager.Events.Skip(before));
    }

    [Fact]
    public void APriceInTwoCurrenciesIsPaidInTheOneChosen()
    {
        Data.AddCurrency(CurrencyType.Diamonds, 50);

        // Option21 cannot be paid from 50 diamonds and no coins, so nothing is unlocked and
        // nothing is taken.
        Click(OpenUnlockForm(Scene(4)).button_Option21);
        Assert.False(Data.GetSceneUnlockState(4));
        Assert.Equal(50, Data.GetCurrencyNumber(CurrencyType.Diamonds));

        // Option22 takes all 50 diamonds and unlocks scene 4, and the coins stay at 0.
        Click(OpenUnlockForm(Scene(4)).button_Option22);
        Assert.True(Data.GetSceneUnlockState(4));
        Assert.Equal(new[] { 0, 0 }, new[] { Data.GetCurrencyNumber(CurrencyType.Coins), Data.GetCurrencyNumber(CurrencyType.Diamonds) });
    }
}
