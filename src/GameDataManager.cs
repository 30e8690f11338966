/*
 * Holds the player's coins, diamonds and stars in a GameData object, and keeps unlock, score, star
 * and purchase flags under separate PlayerPrefs keys. Initial must run first: it loads GameData
 * from its JSON string and binds callbacks to temporary-unlock timers that already exist, and the
 * currency methods read gameData, which is null until then. Shop purchases go through the SDK's
 * in-app flow or through TrySpendCurrency. On success, GiveoffUnitItem turns each package unit
 * into a currency grant, a daily reward, a timed unlock or a permanent unlock. Changes are
 * announced by UFEventCenter broadcasts, and GameData is written back only on application pause
 * and on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityFramework.Timer;

/// <summary>
/// 数据管理
/// 宝石、金币的增加消费
/// 解锁状态存储
/// </summary>
public class GameDataManager : UFSingleton<GameDataManager>
{
    /// <summary>
    /// Stays null until Initial runs; SaveDataToLocal skips saving while it is null.
    /// </summary>
    private GameData gameData;

    /// <summary>
    /// Index of the last tip returned by GetRandomGameTips; -1 means no tip has been shown yet, so
    /// the first roll is never rejected as a repeat.
    /// </summary>
    private int lastGameTip = -1;

    #region 数据定义

    #region PlayerPrefs

    public static bool AlreadyFirstPurchase
    {
        // Derived from the stored spend total rather than its own key, so any non-zero total
        // counts as a first purchase.
        get => PlayerSpendMoney != 0;
    }

    public static bool AlreadySendoffFirstPurchaseReward
    {
        // Missing key reads as 0, so a fresh install reports false until OnPlayerSpendMoneyChange
        // sets it.
        get => PlayerPrefs.GetInt("AlreadySendoffFirstPurchaseReward", 0) == 1;
        set
        {
            PlayerPrefs.SetInt("AlreadySendoffFirstPurchaseReward", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static float PlayerSpendMoney
    {
        get => PlayerPrefs.GetFloat("PlayerSpendMoney", 0);
        set
        {
            // Saved at once so the running total of real-money spend survives a crash;
            // OnPurchaseShopItemSuccess adds each money purchase's price here.
            PlayerPrefs.SetFloat("PlayerSpendMoney", value);
            PlayerPrefs.Save();
        }
    }

    #endregion

    #endregion

    public void Initial()
    {
        //本地GameData
        gameData = ReadGameDataFromLocal();

        //绑定临时解锁事件
        BindingTempUnlockCBEvent();
    }

    #region 解锁

    /// <summary>
    /// Routes a permanent unlock by entity type, casting the int id to the matching enum; any other
    /// type, such as Coins, is ignored.
    /// </summary>
    public void Unlock(GlobalDefine.EntityType entityType, int id)
    {
        if (entityType == GlobalDefine.EntityType.Character)
        {
            UnlockCharacter((GlobalDefine.CharacterType) id);
        }
        else if (entityType == GlobalDefine.EntityType.Vehicle)
        {
            UnlockVehicle((GlobalDefine.VehicleType) id);
        }
        else if (entityType == GlobalDefine.EntityType.Scene)
        {
            UnlockScene(id);
        }
        else if (entityType == GlobalDefine.EntityType.Posture)
        {
            UnlockPosture((GlobalDefine.PostureType) id);
        }
    }

    /// <summary>
    /// 临时解锁
    /// 仅本次游戏有效，退出后再次进入，恢复锁定状态
    /// 时限性解锁，销毁性临时解锁
    /// 解决同类型不同实体的临时解锁时长问题（1.终止先前的临时解锁状态；2.累加总时间）
    /// </summary>
    public void TempUnlock(GlobalDefine.EntityType entityType, int id, float duration)
    {
        // The timer key is the enum name and id joined by an underscore, e.g. Scene and 3 give
        // "Scene_3"; GetTempUnlockState and BindingTempUnlockCBEvent build the same key.
        var name = entityType + "_" + id;
        var timer = UFSingleton<UFTimerManager>.Instance.GetTimer(name);
        var isExistTimer = timer != null;

        if (!isExistTimer)
        {
            // Created timers are marked persistent so they outlive scene changes, and callbacks
            // are bound right after creation through AddTimerEvent.
            UFSingleton<UFTimerManager>.Instance.CreateTimer(name)
                .SetDuration(duration)
                .SetPersistent(true) //不因切换场景销毁
                .SetUpdate(true);
            AddTimerEvent(name, entityType, id);
        }
        else
        {
            //叠加时间
            UFSingleton<UFTimerManager>.Instance.GetTimer(name).AddSeconds(duration);
        }
    }

    public bool GetTempUnlockState(GlobalDefine.EntityType entityType, int id, out float restTime)
    {
        // restTime stays 0 when no timer exists, so callers get 0 together with false.
        restTime = 0f;
        var name = entityType + "_" + id;
        if (UFSingleton<UFTimerManager>.Instance.ContainsTimer(name))
        {
            restTime = UFSingleton<UFTimerManager>.Instance.GetTimer(name).GetRestTime();
            return true;
        }

        return false;
    }

    public bool GetTempUnlockState(GlobalDefine.EntityType entityType, int id)
    {
        var name = entityType + "_" + id;
        return UFSingleton<UFTimerManager>.Instance.ContainsTimer(name);
    }

    /// <summary>
    /// 实体查重
    /// 确认实体是否已解锁（包含临时解锁）
    /// </summary>
    public bool GetEntityUnlockState(GlobalDefine.EntityType entityType, int id, bool includeTemp = true)
    {
        // Each branch ORs the permanent state with the temp state; includeTemp false reduces it to
        // the permanent state only.
        if (entityType == GlobalDefine.EntityType.Scene)
        {
            //正常解锁/临时解锁
            return GetSceneUnlockState(id) || (GetTempUnlockState(entityType,id) && includeTemp);
        }
        else if (entityType == GlobalDefine.EntityType.Character)
        {
            return GetCharacterUnlockState((GlobalDefine.CharacterType) id) ||
                   (GetTempUnlockState(entityType, id) && includeTemp);
        }
        else if (entityType == GlobalDefine.EntityType.Vehicle)
        {
            return GetVehicleUnlockState((GlobalDefine.VehicleType) id) ||
                   (GetTempUnlockState(entityType, id) && includeTemp);
        }
        else if (entityType == GlobalDefine.EntityType.Posture)
        {
            // Postures have no temporary-unlock check here, so includeTemp has no effect for them.
            return GetPostureUnlockState((GlobalDefine.PostureType) id);
        }

        return false;
    }

    #endregion

    #region 货币操作

    public bool TrySpendCurrency(Dictionary<GlobalDefine.UnlockCondition, int> unlockInfo, bool shortTip = true)
    {
        // Every cost is checked before anything is spent, so a shortfall in one currency leaves
        // all balances untouched; only the first short currency gets a toast.
        foreach (var info in unlockInfo)
        {
            if (!CheckCurrency(GetCurrencyType(info.Key), info.Value))
            {
                if (shortTip)
                {
                    OnShortCurrency(GetCurrencyType(info.Key));
                }

                return false;
            }
        }

        foreach (var info in unlockInfo)
        {
            // Each call re-checks its currency and raises OnGameDataChange once per entry.
            TrySpendCurrency(GetCurrencyType(info.Key), info.Value, true);
        }

        return true;
    }

    public bool TrySpendCurrency(CurrencyType currencyType, int value, bool shortTip = true)
    {
        // Enough means value does not exceed the balance, so spending exactly the balance (100 of
        // 100) succeeds and leaves 0.
        if (!CheckCurrency(currencyType, value))
        {
            if (shortTip)
            {
                OnShortCurrency(currencyType);
            }

            return false;
        }

        // A currency type outside the three branches changes nothing but still reports success and
        // raises the change event.
        if (currencyType == CurrencyType.Coins)
        {
            gameData.coins -= value;
        }
        else if (currencyType == CurrencyType.Diamonds)
        {
            gameData.diamonds -= value;
        }
        else if (currencyType == CurrencyType.Star)
        {
            gameData.stars -= value;
        }

        OnGameDataChange();
        return true;
    }

    /// <summary>
    /// 检查货币是否足够
    /// </summary>
    public bool CheckCurrency(CurrencyType currencyType, int value)
    {
        // GetCurrencyNumber returns 0 for an unmatched type, so any positive amount of such a type
        // fails the check.
        var currencyNum = GetCurrencyNumber(currencyType);

        if (value > currencyNum)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 添加货币
    /// </summary>
    public void AddCurrency(CurrencyType currencyType, int value, bool triggerAcquireEvent = true)
    {
        // Zero or negative amounts return early without raising any event.
        if (value <= 0)
        {
            return;
        }
        else
        {
            if (currencyType == CurrencyType.Coins)
            {
                gameData.coins += value;
            }
            else if (currencyType == CurrencyType.Star)
            {
                gameData.stars += value;
            }
            else if (currencyType == CurrencyType.Diamonds)
            {
                gameData.diamonds += value;
            }

            OnGameDataChange();

            // The acquire event carries the added amount, not the new balance; callers can pass
            // false to change the balance silently.
            if (triggerAcquireEvent)
            {
                OnAcquireCurrency(currencyType, value);
            }
        }
    }

    public void AddCurrency(GlobalDefine.GoodsType goodType, int value)
    {
        if (goodType == GlobalDefine.GoodsType.Coins)
        {
            // Only Coins and Diamonds goods map to currency; any other goods type is logged as an
            // error and adds nothing.
            UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Coins, value);
        }
        else if (goodType == GlobalDefine.GoodsType.Diamonds)
        {
            UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Diamonds, value);
        }
        else
        {
            DebugTools.LogError("添加货币出错");
        }
    }

    public void AddCurrency(GlobalDefine.EntityType entityType, int value)
    {
        if (entityType == GlobalDefine.EntityType.Coins)
        {
            // Same mapping as the goods overload, keyed by entity type, which is how
            // GiveoffUnitItem grants currency units.
            UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Coins, value);
        }
        else if (entityType == GlobalDefine.EntityType.Diamonds)
        {
            UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Diamonds, value);
        }
        else
        {
            DebugTools.LogError("添加货币出错");
        }
    }

    #endregion

    #region 商店

    public void PurchaseShopItem(GlobalDefine.ConfigData_Item item, Action<bool> callback = null, bool defaultItem = false)
    {
        if (item == null)
        {
            DebugTools.LogError("购买商品出错");
            return;
        }
        
        // Diamond1 is kept as the product id when defaultItem is true or when GoodsID does not
        // parse to an ItemName; the parse failure is swallowed.
        ItemName enumItem = ItemName.Diamond1;
        
        if (defaultItem)
        {
              
        }
        else
        {
            try
            {
                enumItem = (ItemName) Enum.Parse(typeof(ItemName), item.GoodsID);
            }
            catch
            {
            }   
        }
        
        // Real-money items go through the SDK's asynchronous purchase, and the units are granted
        // only inside its success callback; other coin types are paid at once from the in-game
        // balance.
        if (item.CoinType == GlobalDefine.CoinType.Money)
        {
            //IAP购买
            IAPSDKType defaultIAPSDK = IAPSDKType.GoogleIAP;
            //产品ID
            SDKBinding.Instance.PurchaseItem(defaultIAPSDK, enumItem, (success) =>
            {
                if (success)
                {
                    //成功则发放物品
                    var unitDatas = item.ToPackageUnitDataList();
                    foreach (var uData in unitDatas)
                    {
                        GiveoffUnitItem(uData);
                    }

                    callback?.Invoke(true);
                    OnPurchaseShopItemSuccess(item);
                }
                else
                {
                    callback?.Invoke(false);
                    OnPurchaseShopItemFailed(item);
                }
            });
        }
        else
        {
            //货币购买
            var coinType = (CurrencyType) Enum.Parse(typeof(CurrencyType), item.CoinType.ToString());

            // A shortfall shows the currency toast inside TrySpendCurrency before the failure
            // callback runs.
            if (TrySpendCurrency(coinType, item.Price))
            {
                var unitDatas = item.ToPackageUnitDataList();
                foreach (var uData in unitDatas)
                {
                    GiveoffUnitItem(uData);
                }

                // The caller's callback runs before the success bookkeeping (package flag, spend
                // total, first-purchase reward).
                callback?.Invoke(true);
                OnPurchaseShopItemSuccess(item);
            }
            else
            {
                callback?.Invoke(false);
                OnPurchaseShopItemFailed(item);
            }
        }
    }

    private void GiveoffUnitItem(PackageItemUnitData uData)
    {
        if (uData.entityType == GlobalDefine.EntityType.Coins || uData.entityType == GlobalDefine.EntityType.Diamonds)
        {
            // Once grants the amount immediately; any other send type hands the amount and
            // lastTime to DailyRewardManager as a daily reward.
            if (uData.sendType == PackageSendType.Once)
            {
                AddCurrency(uData.entityType, uData.concreteValue);
            }
            else
            {
                CurrencyType type = (CurrencyType) Enum.Parse(typeof(CurrencyType), uData.entityType.ToString());
                UFSingleton<DailyRewardManager>.Instance.AddDailyReward(type, uData.concreteValue, uData.lastTime, true);
            }
        }
        else
        {
            // For non-currency units, lastTime -1 marks a permanent unlock; any other value is a
            // temp-unlock duration, and concreteValue is the entity id.
            if (uData.lastTime != -1)
            {
                //临时
                TempUnlock(uData.entityType, uData.concreteValue, uData.lastTime);
            }
            else
            {
                Unlock(uData.entityType, uData.concreteValue);
            }
        }
    }

    #endregion

    #region 解锁数据

    public int GetCurrencyNumber(CurrencyType currencyType)
    {
        var num = 0;

        if (currencyType == CurrencyType.Coins)
        {
            num = gameData.coins;
        }
        else if (currencyType == CurrencyType.Star)
        {
            num = gameData.stars;
        }
        else if (currencyType == CurrencyType.Diamonds)
        {
            num = gameData.diamonds;
        }

        return num;
    }

    public int GetUnlockVehicleNumber()
    {
        var num = 0;

        // Walks every vehicle enum value below Length and skips Cannon, so Cannon never adds to
        // the count.
        for (int i = 0; i < (int)GlobalDefine.VehicleType.Length; i++)
        {
            GlobalDefine.VehicleType type = (GlobalDefine.VehicleType) i;

            if (type == GlobalDefine.VehicleType.Cannon)
            {
                continue;
            }

            if (GetVehicleUnlockState(type))
            {
                num++;
            }
        }

        return num;
    }

    public int GetPostureNumber()
    {
        return (int)GlobalDefine.PostureType.Length;
    }

    public int GetVehicleNumber()
    {
        return 8;
    }

    public void UnlockAllPosture()
    {
        // Writes every posture with save off and calls PlayerPrefs.Save once at the end, instead
        // of once per posture.
        for (int i = 0; i < (int)GlobalDefine.PostureType.Length; i++)
        {
            GlobalDefine.PostureType posture = (GlobalDefine.PostureType) i;

            UnlockPosture(posture, false);
        }

        PlayerPrefs.Save();
    }

    public void UnlockPosture(GlobalDefine.PostureType posture, bool save = true)
    {
        // Already-unlocked postures return early, so no duplicate unlock event is broadcast; this
        // includes postures unlocked by the name rule in GetPostureUnlockState.
        if (GetPostureUnlockState(posture))
        {
            return;
        }

        PlayerPrefs.SetInt("Posture" + posture, 1);

        if (save)
        {
            PlayerPrefs.Save();
        }

        UFEventCenter.BroadCast(UFGameEvent.Data_OnPostureUnlock, posture);
    }

    public bool GetPostureUnlockState(GlobalDefine.PostureType posture)
    {
        // A name with exactly three underscore-separated parts whose last part parses to 1, such
        // as A_B_1, counts as unlocked without a stored flag; A_B_0 falls through to PlayerPrefs,
        // and a non-numeric third part makes int.Parse throw.
        var splits = posture.ToString().Split('_');
        if (splits.Length == 3 && int.Parse(splits[2]) == 1)
        {
            //版本付费
            return true;
        }

        var state = PlayerPrefs.GetInt("Posture" + posture, 0) == 1;

        return state;
    }

    public int GetUnlockPostureNumber()
    {
        var num = 0;

        for (int i = 0; i < (int)GlobalDefine.PostureType.Length; i++)
        {
            GlobalDefine.PostureType posture = (GlobalDefine.PostureType) i;

            if (GetPostureUnlockState(posture))
            {
                num++;
            }
        }

        return num;
    }

    private void UnlockScene(int sceneID)
    {
        // No check for an existing unlock here, so unlocking a scene again re-broadcasts the
        // event.
        PlayerPrefs.SetInt("GameScene" + sceneID, 1);
        PlayerPrefs.Save();

        UFEventCenter.BroadCast(UFGameEvent.Data_OnSceneUnlock, sceneID);
    }

    public bool GetSceneUnlockState(int sceneID)
    {
        // Checks in order: config default, the SDK's hideScene1 flag, then the stored flag; the
        // first true wins.
        if (ConfigData.GetSceneInitialUnlockState(sceneID))
        {
            return true;
        }

        //特殊处理,关卡一隐藏
        if (SDKBinding.Instance.hideScene1)
        {
            // While the hideScene1 flag is on, scene 2 counts as unlocked regardless of stored
            // state.
            if (sceneID == 2)
            {
                return true;
            }
        }

        if (PlayerPrefs.GetInt("GameScene" + sceneID, 0) == 1)
        {
            return true;
        }

        return false;
    }

    #region 分数

    public float GetSceneScore(int sceneID)
    {
        return PlayerPrefs.GetFloat("SceneScore" + sceneID, 0);
    }

    public void OnSceneScore(int sceneID, float score)
    {
        // 教程场景不记录分数
        if (ConfigData.IsTutorialScene(sceneID))
        {
            return;
        }
        
        // Only a strictly higher score is kept, e.g. stored 50 rejects 40 and 50.
        if (score <= GetSceneScore(sceneID))
        {
            return;
        }

        //历史最好
        if (score > gameData.bestScore)
        {
            gameData.bestScore = score; //更新最好分
            gameData.bestScene = sceneID;
            OnGameDataChange();
        }

        // No Save call here, so the value reaches disk with the next PlayerPrefs.Save, such as the
        // one in SaveDataToLocal.
        PlayerPrefs.SetFloat("SceneScore" + sceneID, score);

        UFEventCenter.BroadCast(UFGameEvent.Data_SceneScore, sceneID, score);
    }

    public float GetTotalScore()
    {
        var total = 0f;
        // Scene ids are 1-based, so with 3 scenes this sums scenes 1, 2 and 3.
        for (int i = 1; i < ConfigData.GetSceneNumber() + 1; i++)
        {
            total += GetSceneScore(i);
        }

        return total;
    }

    //x: sceneID, y: bestScore
    public Vector2 GetBestScore()
    {
        return new Vector2(gameData.bestScene, (float)gameData.bestScore);
    }

    #endregion

    #region 星星数据存储

    public int GetStarTotalNumber(int sceneID)
    {
        // A scene missing from SceneStarsNumber logs an error and reports 0 stars, which also
        // makes GetAcquiredStarNumber return 0.
        if (!GlobalDefine.SceneData.SceneStarsNumber.ContainsKey(sceneID))
        {
            DebugTools.LogError("星星信息配置错误:" + sceneID);
            return 0;
        }

        return GlobalDefine.SceneData.SceneStarsNumber[sceneID];
    }

    public int GetAcquiredStarNumber(int sceneID)
    {
        var total = GetStarTotalNumber(sceneID);

        var num = 0;

        // Star ids run from 1 to total; a star counts as acquired when its spawn state is false,
        // e.g. total 3 with stars 1 and 3 collected gives 2.
        for (int i = 0; i < total; i++)
        {
            int starID = i + 1;
            if (!GetStarSpawnState(sceneID, starID))
            {
                num++;
            }
        }

        return num;
    }

    public bool GetStarSpawnState(int sceneID, int id)
    {
        // The flag is stored as collected, so the spawn state is its negation: an unset key means
        // the star still spawns.
        var collected = PlayerPrefs.GetInt("Star" + sceneID + "_" + id, 0) == 1;
        return !collected;
    }

    public void SaveStarSpawnState(int sceneID, int id)
    {
        PlayerPrefs.SetInt("Star" + sceneID + "_" + id, 1);
        PlayerPrefs.Save();
    }

    public string GetRandomGameTips()
    {
        if (null == ConfigData.gameTips || ConfigData.gameTips.Count == 0)
        {
            return string.Empty;
        }

        var content = string.Empty;
        //获取一条Tips
        var id = UnityEngine.Random.Range(0, ConfigData.gameTips.Count);
        
        //去除贺岁版
        while (id == 6)
        {
            id = UnityEngine.Random.Range(0, ConfigData.gameTips.Count);
        }
        
        //maintain no-repeat order 
        while (lastGameTip == id)
        {
            id = UnityEngine.Random.Range(0, ConfigData.gameTips.Count);
        }

        lastGameTip = id;

        // Chinese locale reads TipsContent; every other locale reads TipsContent_E.
        if (UFSingleton<UFLocalization>.Instance.IsChinese())
        {
            content = ConfigData.gameTips[id].TipsContent;
        }
        else
        {
            content = ConfigData.gameTips[id].TipsContent_E;
        }

        return content;
    }

    #endregion

    #endregion

    #region 工具方法

    public List<GlobalDefine.PostureType> GetPostureList(GlobalDefine.CharacterType characterType,
        GlobalDefine.VehicleType vehicleType)
    {
        var list = new List<GlobalDefine.PostureType>();

        for (int i = 0; i < (int)GlobalDefine.PostureType.Length; i++)
        {
            GlobalDefine.PostureType posture = (GlobalDefine.PostureType) i;

            // Matching is by substring of enum names: a posture is listed when its name contains
            // both the character name and the vehicle name.
            if (posture.ToString().Contains(characterType.ToString()) &&
                posture.ToString().Contains(vehicleType.ToString()))
            {
                list.Add(posture);
            }
        }

        return list;
    }

    public CurrencyType GetCurrencyType(GlobalDefine.UnlockCondition unlockCondition)
    {
        if (unlockCondition == GlobalDefine.UnlockCondition.Coins)
        {
            return CurrencyType.Coins;
        }
        else if (unlockCondition == GlobalDefine.UnlockCondition.Diamonds)
        {
            return CurrencyType.Diamonds;
        }
        else if (unlockCondition == GlobalDefine.UnlockCondition.Star)
        {
            return CurrencyType.Star;
        }

        // Any other unlock condition maps to None, which TrySpendCurrency cannot pay for a
        // positive amount.
        return CurrencyType.None;
    }

    public GlobalDefine.CharacterKind GetCharacterKind(GlobalDefine.CharacterType characterType)
    {
        // The argument is not used; every character type returns Women.
        return GlobalDefine.CharacterKind.Women;
    }

    #endregion

    #region 国际化

    public string GetEntityLocalization(string entity, int id)
    {
        // The localization key is the entity string, an underscore and the id, the same pattern as
        // the timer names.
        return UFSingleton<UFLocalization>.Instance.GetLocalizationText(entity + "_" + id);
    }

    #endregion

    #region IAP

    private void OnPurchaseShopItemSuccess(GlobalDefine.ConfigData_Item item)
    {
        // Only Package goods get the purchased flag that GetPackagePurchasedState reads back; the
        // analytics id is the goods type prefix plus SameTypeID.
        if (item.GoodsType == GlobalDefine.GoodsType.Package)
        {
            SetPackagePurchasedState(item); //记录已购物品
            SDKBinding.Instance.Analystic_BuyItem(AnalysticSDKType.Umeng, "Package_" + item.SameTypeID, 1, item.Price);
        }

        if (item.GoodsType == GlobalDefine.GoodsType.Coins)
        {
            SDKBinding.Instance.Analystic_BuyItem(AnalysticSDKType.Umeng, "Coins_" + item.SameTypeID, 1, item.Price);
        }

        //第一次充值
        if (item.CoinType == GlobalDefine.CoinType.Money)
        {
            // The spend total is updated before OnPlayerSpendMoneyChange, so the first money
            // purchase already sees a positive value and triggers the first-purchase reward.
            PlayerSpendMoney += item.Price;
            OnPlayerSpendMoneyChange(PlayerSpendMoney);
            SDKBinding.Instance.Analystic_BuyItem(AnalysticSDKType.Umeng, item.GoodsID, 1, item.Price);
        }
    }

    private void OnPurchaseShopItemFailed(GlobalDefine.ConfigData_Item item)
    {
    }

    private void OnPlayerSpendMoneyChange(float value)
    {
        // Grants the first-purchase package once: the flag is set only after its units are given
        // and the form is shown.
        if (value > 0 && !AlreadySendoffFirstPurchaseReward)
        {
            //发放第一充值的礼包
            var firstPurchase = ConfigData.GetFirstPurchase(1);
            var unitDatas = firstPurchase.ToPackageUnitDataList();
            foreach (var uData in unitDatas)
            {
                GiveoffUnitItem(uData);
            }

            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.FirstPurchaseForm);
            AlreadySendoffFirstPurchaseReward = true;
        }
    }

    #endregion

    #region 角色解锁

    private void OnAcquireCurrency(CurrencyType currencyType, int value)
    {
        UFEventCenter.BroadCast(UFGameEvent.Data_OnCurrencyChange, currencyType, value);
    }

    public void OnShortCurrency(CurrencyType currencyType)
    {
        // The toast text comes from the key CurrencyShort_ plus the currency name, e.g.
        // CurrencyShort_Coins.
        var content = new ToastUpdateArgs
        {
            description = UFSingleton<UFLocalization>.Instance.GetLocalizationText("CurrencyShort_" +
                                                                                   currencyType.ToString()),
            tipsType = ToastForm.ToastTipsType.Text
        };

        var data = new UpdateUIFormData
        {
            uiFormName = UIFormName.ToastForm,
            content = content
        };

        // Opens the toast form first, then broadcasts the content update for it.
        UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.ToastForm);
        UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, data);
    }

    private void UnlockCharacter(GlobalDefine.CharacterType characterType)
    {
        // Character flags use the key Character plus the enum name, are saved at once, and are
        // broadcast without checking for an existing unlock.
        PlayerPrefs.SetInt("Character" + characterType, 1);
        PlayerPrefs.Save();

        UFEventCenter.BroadCast(UFGameEvent.Data_OnCharacterUnlock, characterType);
    }

    public bool GetCharacterUnlockState(GlobalDefine.CharacterType characterType)
    {
        // Config default unlock wins; otherwise the stored flag decides, and a missing key reads
        // as locked.
        if (ConfigData.GetCharacterInitialUnlockState(characterType))
        {
            return true;
        }

        if (PlayerPrefs.GetInt("Character" + characterType, 0) == 1)
        {
            return true;
        }

        return false;
    }

    #endregion

    #region 载具解锁

    private void UnlockVehicle(GlobalDefine.VehicleType vehicleType)
    {
        // Vehicle flags use the key Vehicle plus the enum name and follow the same
        // save-then-broadcast order as characters.
        PlayerPrefs.SetInt("Vehicle" + vehicleType, 1);
        PlayerPrefs.Save();

        UFEventCenter.BroadCast(UFGameEvent.Data_OnVehicleUnlock, vehicleType);
    }

    public bool GetVehicleUnlockState(GlobalDefine.VehicleType vehicleType)
    {
        if (ConfigData.GetVehicleInitialUnlockState(vehicleType))
        {
            return true;
        }

        if (PlayerPrefs.GetInt("Vehicle" + vehicleType, 0) == 1)
        {
            return true;
        }

        return false;
    }

    #endregion

    #region 礼包UI

    public List<Vector2Int> GetPackageItemOwned(GlobalDefine.ConfigData_Item packageItem)
    {
        var owned = new List<Vector2Int>();
        var units = packageItem.ToPackageUnitDataList();
        foreach (var unit in units)
        {
            // Only scenes, characters and vehicles are checked; currency units are never reported
            // as owned.
            if (unit.entityType == GlobalDefine.EntityType.Scene ||
                unit.entityType == GlobalDefine.EntityType.Character ||
                unit.entityType == GlobalDefine.EntityType.Vehicle)
            {
                // Passing false counts only permanent unlocks, so a temp-unlocked entity is not
                // listed as owned.
                if (GetEntityUnlockState(unit.entityType, unit.concreteValue, false))
                {
                    // Each owned unit is encoded as x = entity type value, y = entity id.
                    owned.Add(new Vector2Int((int) unit.entityType, unit.concreteValue));
                }
            }
        }

        return owned;
    }

    public bool GetPackagePurchasedState(GlobalDefine.ConfigData_Item packageItem)
    {
        // A missing key reads as 0, so a package never bought reports false.
        return PlayerPrefs.GetInt("PackagePurchase_" + packageItem.SameTypeID) == 1;
    }

    public void SetPackagePurchasedState(GlobalDefine.ConfigData_Item packageItem)
    {
        PlayerPrefs.SetInt("PackagePurchase_" + packageItem.SameTypeID, 1);
        PlayerPrefs.Save();
    }

    #endregion

    #region 临时解锁事件

    private void BindingTempUnlockCBEvent()
    {
        //场景/角色/载具
        foreach (GlobalDefine.EntityType value in Enum.GetValues(typeof(GlobalDefine.EntityType)))
        {
            // Only Scene, Character and Vehicle produce timer names below; other entity types fall
            // through without effect.
            if (value == GlobalDefine.EntityType.None)
            {
                continue;
            }

            string name = string.Empty;

            if (value == GlobalDefine.EntityType.Scene)
            {
                // Ids run from 1 to the configured count, matching the 1-based ids used by
                // TempUnlock; e.g. 4 scenes bind Scene_1 to Scene_4.
                for (int i = 0; i < ConfigData.GetSceneNumber(); i++)
                {
                    var id = (i + 1);
                    name = value + "_" + id;
                    AddTimerEvent(name, value, id);
                }
            }

            if (value == GlobalDefine.EntityType.Character)
            {
                for (int i = 0; i < ConfigData.GetCharacterNumber(); i++)
                {
                    var id = (i + 1);
                    name = value + "_" + id;
                    AddTimerEvent(name, value, id);
                }
            }

            if (value == GlobalDefine.EntityType.Vehicle)
            {
                for (int i = 0; i < ConfigData.GetVehicleNumber(); i++)
                {
                    var id = (i + 1);
                    name = value + "_" + id;
                    AddTimerEvent(name, value, id);
                }
            }
        }
    }

    private void AddTimerEvent(string timerName, GlobalDefine.EntityType entityType, int concreteID)
    {
        var timer = UFSingleton<UFTimerManager>.Instance.GetTimer(timerName);

        // Callbacks are attached only to a timer that already exists; for a missing name this does
        // nothing, which is why TempUnlock calls it right after creating the timer.
        if (timer != null)
        {
            //绑定回调
            timer.OnStart(() =>
                {
                    DebugTools.LogError("临时解锁开始" + timerName);
                    // Both start and end notifications go through a coroutine, so this needs the
                    // component active to run them.
                    StartCoroutine(Delay_BroadTempUnlock(entityType, concreteID, true));
                })
                .OnUpdate(() => { })
                .OnLoopsOver(() =>
                {
                    DebugTools.LogError("临时解锁结束" + timerName);
                    StartCoroutine(Delay_BroadTempUnlock(entityType, concreteID, false));
                });
        }
    }

    private IEnumerator Delay_BroadTempUnlock(GlobalDefine.EntityType entityType, int concreteID, bool unlock)
    {
        // Delays the broadcast to the end of the current frame before listeners receive it.
        yield return new WaitForEndOfFrame();
        UFEventCenter.BroadCast(UFGameEvent.Data_EntityTempUnlock, entityType, concreteID, unlock);
    }

    #endregion

    #region 数据保存 / 读取

    private void OnGameDataChange()
    {
        // Passes the live GameData object to listeners; nothing is written to PlayerPrefs here.
        UFEventCenter.BroadCast(UFGameEvent.OnGameDataChange, gameData);
    }

    /// <summary>
    /// 读取本地游戏数据
    /// </summary>
    private GameData ReadGameDataFromLocal()
    {
        DebugTools.LogDetail("读取GameData数据");

        GameData data = null;
        // The key is the enum member's name; a missing key yields an empty string for the JSON
        // parse.
        string jsonString = PlayerPrefs.GetString(GlobalDefine.PlayPrefsType.GameData.ToString(), string.Empty);

        try
        {
            // A parse exception falls back to a fresh GameData with a warning, and a null result
            // falls back below, so this method never returns null.
            data = JsonMapper.ToObject<GameData>(jsonString);
        }
        catch
        {
            data = new GameData();
            DebugTools.LogWarning("GameData读取失败");
        }

        if (data == null)
        {
            return new GameData();
        }

        return data;
    }

    /// <summary>
    /// 保存游戏数据
    /// </summary>
    private void SaveDataToLocal()
    {
        DebugTools.LogDetail("保存GameData数据");
        
        // Guards calls that arrive before Initial has loaded the data.
        if (gameData == null)
        {
            return;
        }

        string jsonString = JsonMapper.ToJson(gameData);
        // Written to disk at once: an app killed in the background never gets to quit.
        PlayerPrefs.SetString(GlobalDefine.PlayPrefsType.GameData.ToString(), jsonString);
        PlayerPrefs.Save();
    }

    private void OnApplicationPause(bool state)
    {
        // Unity calls this on both pause and resume; the state is ignored and the data is saved
        // each time.
        SaveDataToLocal();
    }

    private void OnDestroy()
    {
        SaveDataToLocal();
    }

    #endregion
}
