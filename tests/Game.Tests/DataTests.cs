/*
 * Checks the game's configuration tables and localized text as loaded while the game runs: each
 * test reads ConfigData, GameDataManager or UFLocalization and compares the result with fixed
 * rows, IDs and strings. InLanguage switches EngineHost.systemLanguage for one check and restores
 * the prior language in finally, even when the check throws. Some tests change PlayerPrefs or
 * SDKBinding state partway through, so the expected values after each change depend on the changes
 * made before it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GlobalDefine;

public class DataTests : RunningGame
{
    static void InLanguage(SystemLanguage language, System.Action check)
    {
        SystemLanguage before = EngineHost.systemLanguage;
        EngineHost.systemLanguage = language;
        try
        {
            check();
        }
        finally
        {
            EngineHost.systemLanguage = before;
        }
    }

    /// <summary>
    /// Keeps the order GetAllGameScenes returns, so Assert.Equal checks order as well as
    /// membership.
    /// </summary>
    static int[] SceneIDs()
    {
        return ConfigData.GetAllGameScenes().Select(p => p.ID).ToArray();
    }

    [Fact]
    public void InitialLoadsEveryTable()
    {
        Assert.All(new System.Collections.IList[] { ConfigData.characters, ConfigData.vehicles, ConfigData.scenes, ConfigData.sceneObjects,
            ConfigData.items, ConfigData.firstPurchase, ConfigData.commons, ConfigData.registerReward, ConfigData.onlineReward,
            ConfigData.gameTips, ConfigData.achievements, ConfigData.expressions }, Assert.NotEmpty);
        // OldMan has expression 3 for VehicleCrash but none for TakeOff, where the lookup gives
        // -1.
        Assert.Equal(3, ConfigData.GetStickManExpressionByCondition(CharacterType.OldMan, ExpressionEventType.VehicleCrash));
        Assert.Equal(-1, ConfigData.GetStickManExpressionByCondition(CharacterType.OldMan, ExpressionEventType.TakeOff));
    }

    [Fact]
    public void TutorialSceneIsListedOnlyBeforeTheTutorialStarts()
    {
        // Before TutorialProgress is set here, all eleven scenes, 0 to 10, are listed.
        int[] all = Enumerable.Range(0, 11).ToArray();
        Assert.Equal(all, SceneIDs());
        Assert.Equal(new[] { 0, 1, 2, 3 }, ConfigData.GetGameScenesByType(GameSceneType.City).Select(p => p.ID));

        // A saved TutorialProgress of -1 or of 2 drops scene 0 from both the full list and the
        // City list.
        PlayerPrefs.SetInt("TutorialProgress", -1);
        Assert.Equal(all.Skip(1), SceneIDs());
        Assert.Equal(new[] { 1, 2, 3 }, ConfigData.GetGameScenesByType(GameSceneType.City).Select(p => p.ID));
        PlayerPrefs.SetInt("TutorialProgress", 2);
        Assert.Equal(all.Skip(1), SceneIDs());

        // hideScene1 removes scenes 1, 4 and 8 on top of scene 0, leaving 2, 3, 5, 6, 7, 9 and 10.
        Singleton<SDKBinding>.Instance.hideScene1 = true;
        Assert.Equal(new[] { 2, 3, 5, 6, 7, 9, 10 }, SceneIDs());
    }

    [Fact]
    public void ItemsComeByGoodsTypeInGoodsSortOrder()
    {
        Assert.Equal(new[] { 1, 2, 3 }, ConfigData.GetItems(GoodsType.Diamonds).Select(p => p.ID));
        Assert.Equal(new[] { 4, 5 }, ConfigData.GetItems(GoodsType.Coins).Select(p => p.ID));
        Assert.Equal(new[] { 6, 7 }, ConfigData.GetItems(GoodsType.Package).Select(p => p.ID));
        Assert.Equal(new[] { 8, 9 }, ConfigData.GetItems(GoodsType.Collection).Select(p => p.ID));

        // The second Package item is ID 7; its second unit sends 20 diamonds by day with lastTime
        // 7.
        PackageItemUnitData daily = ConfigData.GetItems(GoodsType.Package)[1].ToPackageUnitDataList()[1];
        Assert.Equal((EntityType.Diamonds, 20, PackageSendType.ByDay, 7), (daily.entityType, daily.concreteValue, daily.sendType, daily.lastTime));
    }

    [Fact]
    public void FirstPurchasePackageIsRowOneNamedInTheLanguage()
    {
        // ID 2 has no first-purchase row and gives null.
        Assert.Null(ConfigData.GetFirstPurchase(2));
        List<PackageItemUnitData> contents = ConfigData.GetFirstPurchase(1).ToPackageUnitDataList();
        // Unit ids count from 0 in the row's order; the third unit, a character with value 5, has
        // lastTime -1.
        Assert.Equal(new[] { (0, EntityType.Coins, 2000), (1, EntityType.Diamonds, 50), (2, EntityType.Character, 5) },
            contents.Select(p => (p.id, p.entityType, p.concreteValue)));
        Assert.Equal(-1, contents[2].lastTime);
        // goodsName follows the current language: English outside InLanguage, the Simplified
        // Chinese name inside it.
        Assert.Equal("First Purchase Gift", contents[0].goodsName);
        InLanguage(SystemLanguage.ChineseSimplified, () => Assert.Equal("首充礼包", ConfigData.GetFirstPurchase(1).ToPackageUnitDataList()[0].goodsName));
    }

    [Fact]
    public void CommonConfigGivesContentByID()
    {
        Assert.Equal("500", ConfigData.GetCommonConfigContent(1));
        // An unknown ID gives an empty string, not null.
        Assert.Equal(string.Empty, ConfigData.GetCommonConfigContent(99));
    }

    [Fact]
    public void UnlockInfoComesFromTheRowsConditions()
    {
        // Scene 4 needs both 5000 coins and 50 diamonds; the Women row has no conditions, so its
        // dictionary is empty.
        Dictionary<UnlockCondition, int> scene4 = ConfigData.scenes.Find(p => p.ID == 4).GetUnlockInfo();
        Assert.Equal(new Dictionary<UnlockCondition, int> { { UnlockCondition.Coins, 5000 }, { UnlockCondition.Diamonds, 50 } }, scene4);
        Assert.Empty(ConfigData.characters.Find(p => p.ID == (int)CharacterType.Women).GetUnlockInfo());

        GameDataManager data = UFSingleton<GameDataManager>.Instance;
        // Scene ID 11, past the last scene, reads as locked.
        Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(data.GetSceneUnlockState));
        Assert.False(data.GetSceneUnlockState(11));
        Assert.Equal(new[] { true, false }, new[] { CharacterType.Women, CharacterType.Programmer }.Select(data.GetCharacterUnlockState));
        // VehicleType.None counts as unlocked; OfficeChair is the only locked vehicle of these
        // four.
        Assert.Equal(new[] { true, true, false, true },
            new[] { VehicleType.None, VehicleType.ShoppingCart, VehicleType.OfficeChair, VehicleType.AppleOS }.Select(data.GetVehicleUnlockState));
    }

    [Fact]
    public void SceneObjectUnitIdsAreRenumberedWithinEachLevelAndType()
    {
        // UnitID restarts at 1 for each level and object type: rows 1 to 3 form one group, and
        // rows 4, 5 to 6 and 7 each start a new one.
        Assert.Equal(new[] { 1, 2, 3, 1, 1, 2, 1 }, ConfigData.sceneObjects.Select(p => p.UnitID));
        Assert.Equal(15000f, ConfigData.GetSceneObjectConfig(1, SceneObjectType.BoxGloveInStage, 2)[0]);
        Assert.Equal(10000f, ConfigData.GetSceneObjectConfig(1, SceneObjectType.BoxGloveInStage, 3)[0]);
        Assert.Equal(12500f, ConfigData.GetSceneObjectConfig(1, SceneObjectType.BoxGloveInStage, 0)[0]);
        // Unit 4 in level 1 and unit 2 in level 2 have no row and give null.
        Assert.Null(ConfigData.GetSceneObjectConfig(1, SceneObjectType.BoxGloveInStage, 4));
        Assert.Null(ConfigData.GetSceneObjectConfig(2, SceneObjectType.BoxGloveInStage, 2));
    }

    [Fact]
    public void MissingTableLoadsAsNull()
    {
        // A path with no table behind it loads as null instead of throwing.
        Assert.Null(ConfigLoader.LoadConfig<ConfigData_Item>("Configs/NoSuchConfig"));
    }

    [Fact]
    public void RandomGameTipNeverRepeatsAndFollowsTheLanguage()
    {
        GameDataManager data = UFSingleton<GameDataManager>.Instance;
        // Sixty draws must together cover every English tip and nothing else; Zip pairs each draw
        // with the one before it, so no two consecutive draws may be equal.
        List<string> tips = Enumerable.Range(0, 60).Select(i => data.GetRandomGameTips()).ToList();
        Assert.Equal(ConfigData.gameTips.Select(p => p.TipsContent_E).OrderBy(p => p), tips.Distinct().OrderBy(p => p));
        Assert.All(tips.Skip(1).Zip(tips), pair => Assert.NotEqual(pair.First, pair.Second));
        // Under Chinese the tip comes from TipsContent instead of TipsContent_E.
        InLanguage(SystemLanguage.Chinese, () => Assert.Contains(data.GetRandomGameTips(), ConfigData.gameTips.Select(p => p.TipsContent)));
    }

    [Fact]
    public void LocalizedTextFollowsTheSystemLanguage()
    {
        UFLocalization localization = UFSingleton<UFLocalization>.Instance;
        Assert.Equal("Downtown", localization.GetLocalizationText("Scene_1"));
        // Traditional Chinese gets the Chinese text, while Japanese falls back to the English one.
        InLanguage(SystemLanguage.ChineseTraditional, () => Assert.Equal("城市街道", localization.GetLocalizationText("Scene_1")));
        InLanguage(SystemLanguage.Japanese, () => Assert.Equal("Downtown", localization.GetLocalizationText("Scene_1")));
    }

    [Fact]
    public void MissingTextKeyIsLoggedAndShownAsTheKey()
    {
        List<string> errors = new List<string>();
        // Only error-level messages are collected; the handler is removed in finally so later
        // logging does not reach this list.
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += log;
        try
        {
            Assert.Equal("No_Such_Key", UFSingleton<UFLocalization>.Instance.GetLocalizationText("No_Such_Key"));
        }
        finally
        {
            Application.logMessageReceived -= log;
        }
        // A missing key is returned as is, and an error naming it is logged.
        Assert.Contains(errors, e => e.Contains("No_Such_Key"));
    }
}
