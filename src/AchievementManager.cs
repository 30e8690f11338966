/*
 * Tracks achievement progress for the game. Awake subscribes to data and gameplay events, and each
 * handler maps its event to an achievement type, an optional matching ID and a value.
 * OnAchievementProgress hands that value to every matching AchievementData, whose OnProgress
 * clamps and stores it and reports completion, so a completion event can be broadcast. The
 * achievement list is shared state. Initial fills it from the JSON saved in PlayerPrefs, or from
 * the config table when nothing can be read, and it is written back on pause and on destroy.
 * Initial has to run before the first event or timer tick, because the list is null until then.
 */
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one achievement's config values plus its changing progress and reward-claimed flag. The
/// whole object is serialized to JSON as the saved state, so any public field added here is saved
/// too.
/// </summary>
public class AchievementData
{
    public int id;                               //成就ID
    public GlobalDefine.AchievementType achievementType;            //成就类型
    public int matchingID;                  //配对ID  （如成就类型为场景分数，配对ID为场景ID）
    public bool isAccumulated;              //是否为累积值数据，如果不是，更新数据时会检测是否已到达指定值
    public double progress;                   //成就达成进度
    public double progressMax;                //成就达成最大进度
    public GlobalDefine.RewardType rewardType;      //奖励类型（金币，钻石，角色解锁，载具解锁。。。）
    public int rewardValue;                 //奖励数量/ID （角色解锁,ID为要解锁角色ID）
    public int score;                       //成就分数
    public GlobalDefine.JumpPage jumpPage;          //跳转页面类型（为0时跳转到成就界面自身）
    public int jumpValue;                   //跳转页面参数 （为0时不跳转）
    public string description;              //成就描述文案
    public string description_En;           //英文成就描述文案
    public bool alreadyAcquireReward;       //是否已领取奖励
    /// <summary>
    /// Parameterless constructor, needed when the list is read back from JSON; it defaults to
    /// additive progress.
    /// </summary>
    public AchievementData()
    {
        isAccumulated = true;
    }
    /// <summary>
    /// Builds a fresh entry from one config row. Progress starts at 0 and alreadyAcquireReward at
    /// false. UnlockCondition1 becomes the target, PointType the jump argument and Integral the
    /// score.
    /// </summary>
    public AchievementData(GlobalDefine.ConfigData_Achievement configData)
    {
        id = configData.ID;
        matchingID = configData.MatchingID;
        achievementType = configData.type;
        progressMax = configData.UnlockCondition1;
        description = configData.Column0;
        description_En = configData.Column1;
        // Only a Column3 of exactly 1 makes progress additive; any other value makes it a
        // best-value record.
        isAccumulated = (configData.Column3 == 1);
        rewardType = configData.RewardType;
        rewardValue = configData.Reward;
        jumpPage = configData.JumpPage;
        jumpValue = configData.PointType;
        score = configData.Integral;
    }

    /// <summary>
    /// 达成进度
    /// </summary>
    /// <param name="value">当前数值</param>
    public bool OnProgress(float value)
    {
        // Returns true only on the call that leaves the entry complete. Both paths return false
        // once it is already complete, so completion is reported once.
        if (isAccumulated)
        {
            return OnProgressAccumulate(value);
        }
        else
        {
            return OnProgressValue(value);
        }
    }

    public bool OnProgressValue(float value)
    {
        // Non-accumulated progress keeps the best value seen. With progress 400, a value of 350 is
        // ignored, while 1200 against a progressMax of 1000 is stored as 1000 and completes. An
        // equal value passes and rebroadcasts the unchanged progress.
        if (value < progress)
        {
            return false;
        }
        if (this.IsComplete())
        {
            return false;
        }

        progress = value;
        if (progress < 0)
        {
            progress = 0;
        }
        if (progress > progressMax)
        {
            progress = progressMax;
        }

        // Listeners receive this object itself, so they see the already clamped progress.
        UFEventCenter.BroadCast<AchievementData>(UFGameEvent.UpdateAchievementInfo, this);

        LogData();
        return IsComplete();
    }

    public bool OnProgressAccumulate(float value)
    {
        // Zero and negative increments are dropped, so accumulated progress never goes down.
        if (value <= 0)
        {
            return false;
        }
        if (this.IsComplete())
        {
            return false;
        }

        // Adds to the running total. For example, progress 95 plus 10 with progressMax 100 is
        // clamped to 100 and returns true.
        this.progress += value;
        if (progress < 0)
        {
            progress = 0;
        }
        if (progress > progressMax)
        {
            progress = progressMax;
        }

        LogData();
        UFEventCenter.BroadCast<AchievementData>(UFGameEvent.UpdateAchievementInfo, this);
        return IsComplete();
    }

    /// <summary>
    /// 成就是否完成
    /// </summary>
    /// <returns></returns>
    public bool IsComplete()
    {
        // Exact comparison works because both progress methods clamp to progressMax itself. With a
        // progressMax of 0, an entry counts as complete before any progress.
        return progress == progressMax ? true : false;
    }

    /// <summary>
    /// 获取描述文字
    /// </summary>
    /// <param name="withProgress">文字里是否带有进度信息</param>
    /// <returns></returns>
    public string GetDestription(bool withProgress = false)
    {
        string text = string.Empty;
        // Uses the Chinese text when localization reports Chinese, otherwise the English column.
        if (UFSingleton<UFLocalization>.Instance.IsChinese())
        {
            text = description;
        }
        else
        {
            text = description_En;
        }

        if (!withProgress)
        {
            return text;
        }
        else
        {
            // The progress is appended in parentheses, giving for example the description followed
            // by (12/30).
            return text + "(" + this.GetProgressText() + ")";

        }
    }
    /// <summary>
    /// 获取完成文字
    /// </summary>
    public string GetCompleteDescription()
    {
        string text = string.Empty;
        if (UFSingleton<UFLocalization>.Instance.IsChinese())
        {
            text = description;
        }
        else
        {
            text = description_En;
        }

        // Prefixes the localized AchievementComplete text and a colon to the description, chosen
        // the same way as in GetDestription, but never adds progress.
        return UFSingleton<UFLocalization>.Instance.GetLocalizationText("AchievementComplete") + ":" + text;
    }

    /// <summary>
    /// 获取奖励数值描述
    /// </summary>
    /// <returns></returns>
    public string GetRewardText()
    {
        return rewardValue.ToString();
    }

    /// <summary>
    /// 获取进度文字
    /// </summary>
    /// <returns></returns>
    public string GetProgressText()
    {
        // Both values are truncated, not rounded, so 12.7 of 30 shows as 12/30.
        return (int)progress + "/" + (int)progressMax;
    }

    /// <summary>
    /// 获取进度百分比 0-1
    /// </summary>
    /// <returns></returns>
    public float GetProgressInPercent()
    {
        // Returns the ratio of progress to progressMax clamped to 0..1; OrderAchievement sorts on
        // this value.
        return Mathf.Clamp01((float)(progress / progressMax));
    }

    void LogData()
    {
        DebugTools.LogDetail("【" + this.achievementType + "】" + this.progress + "/" + this.progressMax);
    }


}

public class AchievementDataForSave
{
    public GlobalDefine.AchievementType type;
    public double value;
    public AchievementDataForSave() { }
    public AchievementDataForSave(GlobalDefine.AchievementType _type, double _value)
    {
        type = _type;
        value = _value;
    }
}
public class AchievementManager : UFSingleton<AchievementManager>
{
    /// <summary>
    /// Filled by ReadDataFromLocal and replaced by OrderAchievement with a newly sorted list; it
    /// stays null until Initial runs.
    /// </summary>
    public List<AchievementData> achievementList { get; private set; } //所有成就数据

    /// <summary>
    /// Seconds left until the next TotalGameDuration credit, counting down from
    /// GAME_DURATION_COUNT_INTERVAL.
    /// </summary>
    float gameDurationTimer;
    const float GAME_DURATION_COUNT_INTERVAL = 5;

    void Awake()
    {
        // Each subscription here is paired with a RemoveListener in OnDestroy with the same event
        // and handler. Add or remove both together so no handler stays subscribed after destroy.
        UFEventCenter.AddListener<int, float>(UFGameEvent.Data_SceneScore, SceneScoreHandler);
        UFEventCenter.AddListener<CurrencyType, int>(UFGameEvent.Data_OnCurrencyChange, OnCurrencyChange);
        UFEventCenter.AddListener<int>(UFGameEvent.Data_OnSceneUnlock, SceneUnlockHandler);
        UFEventCenter.AddListener<GlobalDefine.CharacterType>(UFGameEvent.Data_OnCharacterUnlock, CharacterUnlockHandler);
        UFEventCenter.AddListener<GlobalDefine.VehicleType>(UFGameEvent.Data_OnVehicleUnlock, VehicleUnlockHandler);
        UFEventCenter.AddListener<GlobalDefine.PostureType>(UFGameEvent.Data_OnPostureUnlock, PostureUnlockHandler);

        UFEventCenter.AddListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler); //游戏内容事件
        UFEventCenter.AddListener<SceneObjectType, object>(UFGameEvent.GP_OnSceneObjectActive, SceneObjectActiveHandler); //场景物体事件
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler); //游戏状态变化事件
        UFEventCenter.AddListener<StickManStateData>(UFGameEvent.GP_StickManStateData, StickManStateDataHandler);

        gameDurationTimer = GAME_DURATION_COUNT_INTERVAL;
    }

    void Update()
    {
        // Unscaled time ignores Time.timeScale, so slowed or frozen gameplay still counts. Every 5
        // seconds of real time adds 5 to TotalGameDuration, and any overshoot below zero is
        // dropped when the timer resets.
        gameDurationTimer -= Time.unscaledDeltaTime;
        if (gameDurationTimer < 0)
        {
            gameDurationTimer = GAME_DURATION_COUNT_INTERVAL;
            OnAchievementProgress(GlobalDefine.AchievementType.TotalGameDuration, GAME_DURATION_COUNT_INTERVAL);
        }
    }

    /// <summary>
    /// Runs on both pause and resume, so progress is written when the app goes to the background.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        SaveDataToLocal();
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<int, float>(UFGameEvent.Data_SceneScore, SceneScoreHandler);
        UFEventCenter.RemoveListener<CurrencyType, int>(UFGameEvent.Data_OnCurrencyChange, OnCurrencyChange);
        UFEventCenter.RemoveListener<int>(UFGameEvent.Data_OnSceneUnlock, SceneUnlockHandler);
        UFEventCenter.RemoveListener<GlobalDefine.CharacterType>(UFGameEvent.Data_OnCharacterUnlock, CharacterUnlockHandler);
        UFEventCenter.RemoveListener<GlobalDefine.VehicleType>(UFGameEvent.Data_OnVehicleUnlock, VehicleUnlockHandler);
        UFEventCenter.RemoveListener<GlobalDefine.PostureType>(UFGameEvent.Data_OnPostureUnlock, PostureUnlockHandler);

        UFEventCenter.RemoveListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler); //游戏内容事件
        UFEventCenter.RemoveListener<SceneObjectType, object>(UFGameEvent.GP_OnSceneObjectActive, SceneObjectActiveHandler); //场景物体事件
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler); //游戏状态变化事件
        UFEventCenter.RemoveListener<StickManStateData>(UFGameEvent.GP_StickManStateData, StickManStateDataHandler);
        // Progress is written to PlayerPrefs here and on pause.
        SaveDataToLocal();
    }

    #region 事件响应

    /// <summary>
    /// 场景得分事件
    /// </summary>
    void SceneScoreHandler(int sceneID, float score)
    {
        // The scene score goes only to SingleLevelScore entries whose matchingID is that scene.
        // The overall total from GameDataManager goes to every TotalScore entry, since matchingID
        // 0 selects the whole type.
        this.OnAchievementProgress(GlobalDefine.AchievementType.SingleLevelScore, sceneID, score);

        float totalScore = UFSingleton<GameDataManager>.Instance.GetTotalScore();
        this.OnAchievementProgress(GlobalDefine.AchievementType.TotalScore, 0, totalScore);
    }

    void OnCurrencyChange(CurrencyType currencyType, int value)
    {
        if (currencyType == CurrencyType.Coins)
        {
            // Coin values of zero or less are dropped here. Star values are forwarded unchanged,
            // and accumulated entries ignore non-positive values on their own.
            if (value > 0)
            {
                this.OnAchievementProgress(GlobalDefine.AchievementType.AcquireCoins, 0, value);
            }
        }
        else if (currencyType == CurrencyType.Star)
        {
            this.OnAchievementProgress(GlobalDefine.AchievementType.AcquireTotalStar, 0, value);
            // Stars are credited to the scene currently selected in GameplayManager, not to a
            // scene carried by the event.
            this.OnAchievementProgress(GlobalDefine.AchievementType.SingleLevelAcquireStars, UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene, value);
        }
    }

    void SceneUnlockHandler(int sceneID)
    {
        // The unlocked scene feeds its own SingleLevelUnlock entries, and each unlock adds 1
        // toward every AllLevelUnlock entry. The character, vehicle and posture handlers below
        // follow the same single-plus-total pattern.
        this.OnAchievementProgress(GlobalDefine.AchievementType.SingleLevelUnlock, sceneID, 1);
        this.OnAchievementProgress(GlobalDefine.AchievementType.AllLevelUnlock, 1);
    }

    void CharacterUnlockHandler(GlobalDefine.CharacterType characterType)
    {
        this.OnAchievementProgress(GlobalDefine.AchievementType.SingleCharacterUnlock, (int)characterType, 1);
        this.OnAchievementProgress(GlobalDefine.AchievementType.AllCharacterUnlock, 1);
    }

    void VehicleUnlockHandler(GlobalDefine.VehicleType vehicleType)
    {
        this.OnAchievementProgress(GlobalDefine.AchievementType.SingleVehicleUnlock, (int)vehicleType, 1);
        this.OnAchievementProgress(GlobalDefine.AchievementType.AllVehicleUnlock, 1);
    }

    void PostureUnlockHandler(GlobalDefine.PostureType postureType)
    {
        // The y component of the posture data is used as the character ID that filters
        // SingleCharacterAllPostureUnlock.
        int characterType = StickManUtils.GetPostureData(postureType).y;
        this.OnAchievementProgress(GlobalDefine.AchievementType.SingleCharacterAllPostureUnlock, characterType, 1);
        this.OnAchievementProgress(GlobalDefine.AchievementType.AllPostureUnlock, 1);
    }

    /// <summary>
    /// 游戏内容事件
    /// </summary>
    void GameplayEventHandler(GlobalDefine.GameplayEvent gameplayEvent, object arg)
    {
        if (gameplayEvent == GlobalDefine.GameplayEvent.FlyHeightMax)
        {
            // The boxed argument must be a float for FlyHeightMax and an int for MaxCombo;
            // unboxing to any other type throws InvalidCastException.
            float flyHeight = (float)arg;
            this.OnAchievementProgress(GlobalDefine.AchievementType.SingleLevelFlyHeight, UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene, flyHeight);
            this.OnAchievementProgress(GlobalDefine.AchievementType.TotalFlyHeight, flyHeight);
        }
        else if (gameplayEvent == GlobalDefine.GameplayEvent.Combo)
        {
            // Each Combo event counts one combo, both for the selected scene and overall.
            this.OnAchievementProgress(GlobalDefine.AchievementType.SingleLevelTotalCombo, UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene, 1);
            this.OnAchievementProgress(GlobalDefine.AchievementType.TotalCombo, 1);
        }
        else if (gameplayEvent == GlobalDefine.GameplayEvent.MaxCombo)
        {
            int comboCount = (int)arg;
            this.OnAchievementProgress(GlobalDefine.AchievementType.SingleLevelComboMax, UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene, comboCount);
        }
        else if (gameplayEvent == GlobalDefine.GameplayEvent.VehicleCrash)
        {
            // Crashes count only while a round is playing or counting down.
            if (UFSingleton<GameController>.Instance.IsGamePlayingOrCountDown())
            {
                this.OnAchievementProgress(GlobalDefine.AchievementType.VehicleCrashTimes, 1);
            }
        }
        else if (gameplayEvent == GlobalDefine.GameplayEvent.HitByBoxGlove)
        {
            this.OnAchievementProgress(GlobalDefine.AchievementType.TotalHitByBoxGlove, 1);
        }
        else if (gameplayEvent == GlobalDefine.GameplayEvent.HitByFallingObjects)
        {
            this.OnAchievementProgress(GlobalDefine.AchievementType.TotalHitByFallingObjects, 1);
        }
    }

    /// <summary>
    /// 场景物体事件
    /// </summary>
    void SceneObjectActiveHandler(SceneObjectType sceneObjectType, object arg)
    {
        if (sceneObjectType == SceneObjectType.Cat)
        {
            this.OnAchievementProgress(GlobalDefine.AchievementType.TotalKillCat, 1);
        }
        else if (sceneObjectType == SceneObjectType.Bird)
        {
            this.OnAchievementProgress(GlobalDefine.AchievementType.TotalKillBird, 1);
        }
    }

    /// <summary>
    /// 游戏状态变化事件
    /// </summary>
    void GameStateHandler(GlobalDefine.GameState gameState)
    {
        //游戏开始
        if (gameState == GlobalDefine.GameState.OnGameStart)
        {
            this.OnAchievementProgress(GlobalDefine.AchievementType.CharacterStartLevel, (int)UFSingleton<GameplayManager>.Instance.gameplayData.selectedCharacter, 1);
            // Starting with VehicleType.None credits no vehicle achievement; the character and
            // scene counts are still credited.
            if (UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle != GlobalDefine.VehicleType.None)
            {
                this.OnAchievementProgress(GlobalDefine.AchievementType.VehicleStartLevel, (int)UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle, 1);
            }
            this.OnAchievementProgress(GlobalDefine.AchievementType.SingleLevelGameTimes, UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene, 1);
        }
        //点击重试
        else if (gameState == GlobalDefine.GameState.OnReset)
        {
            this.OnAchievementProgress(GlobalDefine.AchievementType.ClickResetButtonTimes, 1);
        }
        //游戏结束
        else if (gameState == GlobalDefine.GameState.OnGameEnd)
        {
            this.OnAchievementProgress(GlobalDefine.AchievementType.TotalGameTimes, 1);
        }
    }

    void StickManStateDataHandler(StickManStateData data)
    {
        // Passes the state data's flyingTotalTime on every event. Whether it adds up or is kept as
        // a best value depends on each entry's isAccumulated.
        this.OnAchievementProgress(GlobalDefine.AchievementType.TotalInAirDuration, data.flyingTotalTime);
    }

    /// <summary>
    /// 成就进度变化（判断类型和木标值直接修改进度）
    /// </summary>
    /// <param name="achievementType">成就类型</param>
    /// <param name="value">当前成绩【此处为场景ID时，应为ID】</param>
    void OnAchievementProgress(GlobalDefine.AchievementType achievementType, float value)
    {
        // Shorthand for type-wide progress, since matchingID 0 reaches every entry of the type.
        OnAchievementProgress(achievementType, 0, value);
    }
    /// <summary>
    /// 成就进度变化（判断类型和木标值直接修改进度）
    /// </summary>
    /// <param name="achievementType">成就类型</param>
    /// <param name="matchingID">配对ID，比如当成就类型为场景分数时，配对ID必须为场景ID</param>
    /// <param name="value">当前成绩【此处为场景ID时，应为ID】</param>
    void OnAchievementProgress(GlobalDefine.AchievementType achievementType, int matchingID, float value)
    {
        // Negative IDs are logged and dropped. ID 0 selects every entry of the type regardless of
        // its own matchingID, and any other ID selects only exact matches. So SingleLevelScore for
        // scene 3 touches only entries whose matchingID is 3, and an ID of 0 from a handler
        // reaches all entries of that type.
        if (matchingID < 0)
        {
            DebugTools.LogError("成就信息错误:" + achievementType + " " + matchingID);
            return;
        }
        AchievementData[] achievements = null;
        if (matchingID == 0)
        {
            achievements = GetAchievements(achievementType);
        }
        else
        {
            achievements = GetAchievements(achievementType, matchingID);
        }


        foreach (var item in achievements)
        {
            // OnProgress returns true only on the completing call, so OnAchievementComplete fires
            // once per achievement.
            bool isComplete = item.OnProgress(value);
            if (isComplete)
            {
                OnAchievementComplete(item);
            }
        }
    }
    /// <summary>
    /// 单一成就达成
    /// </summary>
    /// <param name="aData"></param>
    void OnAchievementComplete(AchievementData aData)
    {
        UFEventCenter.BroadCast<AchievementData>(UFGameEvent.OnAchievementComplete, aData);
    }

    #endregion

    #region 逻辑处理

    /// <summary>
    /// 成就初始化
    /// </summary>
    public void Initial()
    {
        // Must run before any tracked event or the first Update tick, because the list is null
        // until it has been read.
        ReadDataFromLocal();
    }

    public void OrderAchievement()
    {
        // Sorts by progress percentage, highest first. Among equal percentages, claimed entries
        // come before unclaimed ones, since true sorts after false and the order is descending.
        // The property receives a new list.
        achievementList = achievementList.OrderByDescending(p => p.GetProgressInPercent()).ThenByDescending(p => p.alreadyAcquireReward).ToList();
    }

    /// <summary>
    /// 玩家累计成就分数统计
    /// </summary>
    public int GetTotalScores()
    {
        int total = 0;
        foreach (var item in achievementList)
        {
            if(item.IsComplete())
            {
                // Score counts as soon as an entry is complete, whether or not its reward was
                // claimed.
                total += item.score;
            }
        }

        return total;
    }
    /// <summary>
    /// 成就等级
    /// </summary>
    /// <returns></returns>
    public AchievementLevel GetAchievementLevel()
    {
        AchievementLevel level = AchievementLevel.Level0;
        int score = this.GetTotalScores();
        // Upper bounds are exclusive: a total of 29999 is Level0, exactly 82755 is Level2, and
        // 220000 or more is Level4.
        if(score < 30000)
        {
            level = AchievementLevel.Level0;
        }
        else if(score < 82755)
        {
            level = AchievementLevel.Level1;
        }
        else if(score < 150000)
        {
            level = AchievementLevel.Level2;
        }
        else if(score < 220000)
        {
            level = AchievementLevel.Level3;
        }
        else
        {
            level = AchievementLevel.Level4;
        }
        return level;

    }
    /// <summary>
    /// 成就等级描述
    /// </summary>
    /// <returns></returns>
    public string GetAchievementLevelDes()
    {
        // The enum's integer value forms the localization key, such as AchievementLevel_2.
        return UFSingleton<UFLocalization>.Instance.GetLocalizationText("AchievementLevel_" + (int)this.GetAchievementLevel());
    }

    /// <summary>
    /// 按照指定顺序获取第一个未领取奖励的成就
    /// </summary>
    /// <returns></returns>
    public string GetFirstNotAcquireRewardAchievementDes()
    {
        AchievementData achievementData = null;
        // Sorting first makes the result the unclaimed entry with the highest progress, and it
        // also reorders achievementList for every other caller. The method returns an empty string
        // when all rewards are claimed.
        this.OrderAchievement();
        foreach (var item in this.achievementList)
        {
            if (!item.alreadyAcquireReward)
            {
                achievementData = item;
                break;
            }
        }

        if (achievementData == null)
        {
            return string.Empty;
        }
        else
        {
            return achievementData.GetDestription(true);
        }
    }

    /// <summary>
    /// 获取已完成成就数量
    /// </summary>
    /// <returns></returns>
    public int GetCompleteAchievementNumber()
    {
        int sum = 0;
        foreach (var item in achievementList)
        {
            if (item.IsComplete())
            {
                sum++;
            }
        }

        return sum;
    }

    /// <summary>
    /// 获取已完成并领取了奖励的成就
    /// </summary>
    /// <returns></returns>
    public int GetCompleteAndAcquireRewardNumber()
    {
        int sum = 0;
        foreach (var item in achievementList)
        {
            if (item.IsComplete() && item.alreadyAcquireReward)
            {
                sum++;
            }
        }

        return sum;
    }

    /// <summary>
    /// 获取已完成但未领取奖励的成就
    /// </summary>
    /// <returns></returns>
    public int GetCompleteNotAcquireRewardNumber()
    {
        // Counts by subtraction; for example, 10 complete entries of which 7 are claimed gives 3.
        return GetCompleteAchievementNumber() - GetCompleteAndAcquireRewardNumber();
    }

    /// <summary>
    /// 根据成就类型和配对ID，查找成就
    /// </summary>
    public AchievementData GetAchievement(GlobalDefine.AchievementType achievementType, int matchingID)
    {
        // Returns the first entry, in current list order, that matches both fields, or null. Here
        // matchingID 0 matches only entries stored with 0, unlike OnAchievementProgress.
        foreach (var item in achievementList)
        {
            if (item.achievementType == achievementType && item.matchingID == matchingID)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据成就类型，查找多组成就
    /// </summary>
    public AchievementData[] GetAchievements(GlobalDefine.AchievementType achievementType)
    {
        List<AchievementData> aList = new List<AchievementData>();

        foreach (var item in achievementList)
        {
            if (item.achievementType == achievementType)
            {
                aList.Add(item);
            }
        }

        // Returns a new array on each call, empty when nothing matches.
        return aList.ToArray();
    }

    /// <summary>
    /// 根据成就类型和配对ID，查找多组成就
    /// </summary>
    public AchievementData[] GetAchievements(GlobalDefine.AchievementType achievementType, int matchingID)
    {
        List<AchievementData> aList = new List<AchievementData>();

        foreach (var item in achievementList)
        {
            if (item.achievementType == achievementType && item.matchingID == matchingID)
            {
                aList.Add(item);
            }
        }

        return aList.ToArray();
    }

    #endregion

    #region 成就操作

    /// <summary>
    /// 领取成就奖励
    /// </summary>
    /// <param name="aData"></param>
    public void AcquireReward(AchievementData aData)
    {
        // A second claim is logged and ignored. Completion is not checked here.
        if (aData.alreadyAcquireReward)
        {
            DebugTools.LogError("重复领取成就奖励");
            return;
        }

        // Only Coins and Diamonds are credited; for any other reward type the entry is only marked
        // claimed. The flag reaches PlayerPrefs only with the next pause or destroy save.
        if (aData.rewardType == GlobalDefine.RewardType.Coins)
        {
            UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Coins, aData.rewardValue);
        }
        else if (aData.rewardType == GlobalDefine.RewardType.Diamonds)
        {
            UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Diamonds, aData.rewardValue);
        }

        //已领取奖励
        aData.alreadyAcquireReward = true;
    }

    /// <summary>
    /// 成就跳转关联页面
    /// </summary>
    public void JumpToPage(AchievementData aData)
    {
        // The current form is closed first, so a jumpPage with no branch below leaves only that
        // close.
        UFSingleton<UFUIManager>.Instance.CloseUIForm();
        if (aData.jumpPage == GlobalDefine.JumpPage.MenuForm)
        {
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.MenuForm);
        }
        else if (aData.jumpPage == GlobalDefine.JumpPage.SceneForm)
        {
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.SceneForm);
        }
        else if (aData.jumpPage == GlobalDefine.JumpPage.ShopForm)
        {
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.ShopForm);
        }
        else if (aData.jumpPage == GlobalDefine.JumpPage.CharacterForm)
        {
            // Character and vehicle jumps select scene 2 when hideScene1 is set and scene 1
            // otherwise, before opening the form.
            if (Singleton<SDKBinding>.Instance.hideScene1)
            {
                UFSingleton<GameplayManager>.Instance.OnSceneSelect(2);
            }
            else
            {
                UFSingleton<GameplayManager>.Instance.OnSceneSelect(1);
            }

            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.CharacterForm);
            // jumpValue is cast to the character type to preselect. Then the default posture is
            // applied and the form is told to show its Character panel.
            UFSingleton<GameplayManager>.Instance.OnCharacterSelect((GlobalDefine.CharacterType)aData.jumpValue);
            UFSingleton<GameplayManager>.Instance.SetDefaultPosture();
            UpdateUIFormData updateUIFormData = new UpdateUIFormData()
            {
                uiFormName = UIFormName.CharacterForm,
                uiFormEvent = UIFormEvent.ShowPanel,
                content = "Character"
            };
            UFEventCenter.BroadCast<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, updateUIFormData);
        }
        else if (aData.jumpPage == GlobalDefine.JumpPage.VehicleForm)
        {
            if (Singleton<SDKBinding>.Instance.hideScene1)
            {
                UFSingleton<GameplayManager>.Instance.OnSceneSelect(2);
            }
            else
            {
                UFSingleton<GameplayManager>.Instance.OnSceneSelect(1);
            }
            // Vehicle jumps open the same CharacterForm but preselect the vehicle from jumpValue
            // and ask for the Vehicle panel.
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.CharacterForm);
            UFSingleton<GameplayManager>.Instance.OnVehicleSelect((GlobalDefine.VehicleType)aData.jumpValue);
            UFSingleton<GameplayManager>.Instance.SetDefaultPosture();
            UpdateUIFormData updateUIFormData = new UpdateUIFormData()
            {
                uiFormName = UIFormName.CharacterForm,
                uiFormEvent = UIFormEvent.ShowPanel,
                content = "Vehicle"
            };
            UFEventCenter.BroadCast<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, updateUIFormData);
        }
    }
    #endregion

    #region 成就数据本地保存与读取
    void SaveDataToLocal()
    {
        DebugTools.LogDetail("保存成就数据");
        // Serializes the whole list, progress and claimed flags included, under the
        // AchievementsData key; Save flushes PlayerPrefs at once.
        string file = JsonMapper.ToJson(achievementList);
        PlayerPrefs.SetString("AchievementsData", file);
        PlayerPrefs.Save();
    }

    void ReadDataFromLocal()
    {
        string aJsonString = PlayerPrefs.GetString("AchievementsData", string.Empty);
        // A stored list is used as it is. The config table is read only when deserialization
        // yields null.
        achievementList = JsonMapper.ToObject<List<AchievementData>>(aJsonString);

        if (achievementList == null)
        {
            achievementList = new List<AchievementData>();
            foreach (var item in ConfigData.achievements)
            {
                achievementList.Add(new AchievementData(item));
            }
        }
    }

    #endregion
}

/// <summary>
/// 成就等级，数值用于本地化键 "AchievementLevel_" + n
/// </summary>
public enum AchievementLevel
{
    Level0 = 0,
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
    Level4 = 4,
}
