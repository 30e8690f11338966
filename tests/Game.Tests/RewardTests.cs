/*
 * Tests the game's reward systems by driving the running game through the calls its buttons and
 * events use: the daily sign-in, the play-time reward, achievements and the review prompt.
 * RunningGame starts the game before each test, and then this class adds rows to the claim form's
 * prefab. The helpers that restart the game add those rows again. Payouts are checked as a (coins,
 * diamonds) pair read from Wallet. Persistence is checked through Restart, which keeps the
 * saved-data folder but resets the engine and every static field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;
using Xunit;
using AchievementType = GlobalDefine.AchievementType;

public class RewardTests : RunningGame
{
    static GameDataManager Data => UFSingleton<GameDataManager>.Instance;
    static UFUIManager UI => UFSingleton<UFUIManager>.Instance;

    public RewardTests()
    {
        // The base constructor has already run Restart, so the rows go into the prefab of a game
        // that is already running.
        ClaimRows();
    }

    // ClaimRewardForm shows a row (icon and amount) per currency paid.
    static void ClaimRows()
    {
        // The prefab asset is edited rather than a shown instance, so every ClaimRewardForm opened
        // afterwards starts with two rows, each an Image with an "Amount" Text child.
        Transform rows = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.ClaimRewardForm)).GetComponent<ClaimRewardForm>().container;
        for (int i = 0; i < 2; i++)
        {
            GameObject row = new GameObject("Row" + i, typeof(RectTransform), typeof(Image));
            new GameObject("Amount", typeof(RectTransform), typeof(Text)).transform.SetParent(row.transform, false);
            row.transform.SetParent(rows, false);
        }
    }

    // The app sent to the background and then quit: what the game saved on pause is kept.
    static void PauseAndRestart()
    {
        EngineHost.SendApplicationPause(true);
        EngineHost.Quit();
        Restart();
        // The rows are added again after Restart here, and again after the bare Restart in the
        // last test.
        ClaimRows();
    }

    static void LastSignInDaysAgo(int days)
    {
        // Back-dating the stored sign-in date makes the next AcquireReward treat the last claim as
        // that many days old. A value of 1 keeps the streak going, while 2 skips a day.
        PlayerPrefs.SetString("todayAcquiredRegisterReward", DateTime.Today.AddDays(-days).ToString());
    }

    static (int, int) Wallet()
    {
        return (Data.GetCurrencyNumber(CurrencyType.Coins), Data.GetCurrencyNumber(CurrencyType.Diamonds));
    }

    // The play-time reward as its menu host holds it: a button, two labels, the coin icon and an effect.
    static OnlineReward OnlineReward()
    {
        GameObject host = new GameObject("OnlineReward", typeof(RectTransform));
        // The host is inactive while its fields are set because Unity delays Awake and OnEnable of
        // a component added to an inactive object until it is activated, so OnlineReward starts
        // with its button, labels, icon and effect in place.
        host.SetActive(false);
        OnlineReward reward = host.AddComponent<OnlineReward>();
        reward.acquireRewardButton = Child<Button>(host, "AcquireButton");
        reward.restTime = Child<Text>(host, "RestTime");
        reward.rewardNumber = Child<Text>(host, "RewardNumber");
        reward.coinsIcon = Child<Image>(host, "CoinsIcon");
        reward.fx = Child<RectTransform>(host, "Fx").gameObject;
        host.SetActive(true);
        return reward;
    }

    /// <summary>
    /// Unlike the base class's path-based Child, this always makes a new direct child holding T and
    /// never looks up an existing one.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name, typeof(RectTransform), typeof(T));
        child.transform.SetParent(parent.transform, false);
        return child.GetComponent<T>();
    }

    [Fact]
    public void DailySignInPaysOnceADayAndFollowsTheStreak()
    {
        RegisterManager register = UFSingleton<RegisterManager>.Instance;
        EngineHost.Step();
        register.AcquireReward();
        // The second claim on the same day pays nothing: the wallet still holds only the first
        // day's 100 coins.
        register.AcquireReward();
        Assert.Equal((100, 0), Wallet());
        Assert.Equal(UIFormName.ClaimRewardForm, UI.currentPopupName);

        PauseAndRestart();
        register = UFSingleton<RegisterManager>.Instance;
        EngineHost.Step();
        // The claimed-today flag comes back from saved data, so the claim made before the restart
        // still counts.
        Assert.True(register.todayAcquiredRegisterReward);
        register.AcquireReward();
        Assert.Equal((100, 0), Wallet());

        // The expected wallet after each consecutive day: 100 becomes 300 (+200 coins), then +10
        // diamonds, then +10 more diamonds, giving 0, 10 and 20.
        int[] coins = { 300, 300, 300 };
        int[] diamonds = { 0, 10, 20 };
        for (int day = 0; day < 3; day++)
        {
            LastSignInDaysAgo(1);
            register.AcquireReward();
            Assert.Equal((coins[day], diamonds[day]), Wallet());
        }
    }

    [Fact]
    public void DailySignInAfterAMissedDayRestartsAtTheSecondReward()
    {
        RegisterManager register = UFSingleton<RegisterManager>.Instance;
        EngineHost.Step();
        register.AcquireReward();
        LastSignInDaysAgo(1);
        register.AcquireReward();
        LastSignInDaysAgo(2);
        register.AcquireReward();
        // 100 on the first day, +200 on the next day, then +200 again after the two-day gap,
        // because the streak falls back to its second reward: 100 + 200 + 200 = 500.
        Assert.Equal((500, 0), Wallet());
    }

    [Fact]
    public void PlayTimeRewardPaysWhenItsTimeIsUpAndStartsTheNext()
    {
        OnlineReward reward = OnlineReward();
        EngineHost.Run(59f);
        Assert.False(reward.acquireRewardButton.interactable);
        // The first reward is 50 coins, and at 59 s it is not yet claimable. It becomes claimable
        // once 60 s have passed.
        Assert.Equal("50", reward.rewardNumber.text);
        EngineHost.Run(1.1f);
        Assert.True(reward.acquireRewardButton.interactable);

        reward.acquireRewardButton.onClick.Invoke();
        Assert.Equal((50, 0), Wallet());
        Assert.False(reward.acquireRewardButton.interactable);
        // Claiming starts the next reward, 100 coins, which is claimable after a further 300 s.
        Assert.Equal("100", reward.rewardNumber.text);
        EngineHost.Run(300.1f, 0.5f);
        Assert.True(reward.acquireRewardButton.interactable);
    }

    [Fact]
    public void PlayTimeRewardResumesAfterARestartPaysTheLastOnceAndStartsOverNextDay()
    {
        OnlineReward reward = OnlineReward();
        EngineHost.Run(60.1f, 0.5f);
        reward.acquireRewardButton.onClick.Invoke();
        // 200 s of the 300 s wait pass before the restart; 99 s more afterwards still leave the
        // button off.
        EngineHost.Run(200f, 0.5f);
        PauseAndRestart();

        reward = OnlineReward();
        EngineHost.Run(99f, 0.5f);
        Assert.Equal("100", reward.rewardNumber.text);
        Assert.False(reward.acquireRewardButton.interactable);
        EngineHost.Run(1.5f, 0.5f);
        reward.acquireRewardButton.onClick.Invoke();
        EngineHost.Run(900.5f, 0.5f);
        reward.acquireRewardButton.onClick.Invoke();
        // 50 + 100 + 200 = 350, so the third reward pays 200. After the next restart, clicking
        // hides the button and pays nothing more.
        Assert.Equal((350, 0), Wallet());
        PauseAndRestart();

        reward = OnlineReward();
        EngineHost.Run(1000f, 0.5f);
        reward.acquireRewardButton.onClick.Invoke();
        Assert.False(reward.acquireRewardButton.gameObject.activeSelf);
        Assert.Equal((350, 0), Wallet());

        // Back-dating the last claim day by one day makes the sequence start over at 50.
        PlayerPrefs.SetString("lastAcquireRewardDay", DateTime.Today.AddDays(-1).ToString());
        PauseAndRestart();
        reward = OnlineReward();
        EngineHost.Run(59f, 0.5f);
        Assert.Equal("50", reward.rewardNumber.text);
        Assert.False(reward.acquireRewardButton.interactable);
    }

    [Fact]
    public void PlayTimeRewardGoesOnWhenItsHostIsMadeAgainOrTheAppRestartsTwice()
    {
        OnlineReward reward = OnlineReward();
        EngineHost.Run(20f, 0.5f);
        UnityEngine.Object.Destroy(reward.gameObject);
        EngineHost.Step();
        reward = OnlineReward();
        EngineHost.Run(60.5f, 0.5f);
        Assert.True(reward.acquireRewardButton.interactable);
        reward.acquireRewardButton.onClick.Invoke();
        Assert.Equal((50, 0), Wallet());

        // The next reward, 300 s, counted over two restarts.
        for (int i = 0; i < 2; i++)
        {
            EngineHost.Run(100f, 0.5f);
            PauseAndRestart();
            reward = OnlineReward();
        }
        // 100 s before each of the two restarts plus 97 s gives 297 s, still short of 300 s; 5 s
        // more brings it to 302 s, and the reward becomes claimable.
        EngineHost.Run(97f, 0.5f);
        Assert.False(reward.acquireRewardButton.interactable);
        EngineHost.Run(5f, 0.5f);
        Assert.True(reward.acquireRewardButton.interactable);
    }

    [Fact]
    public void AchievementsAdvanceOnTheGamesEventsAndPayOnceWhenClaimed()
    {
        AchievementManager achievements = UFSingleton<AchievementManager>.Instance;
        var completed = new List<int>();
        UFEventCenter.AddListener<AchievementData>(UFGameEvent.OnAchievementComplete, a => completed.Add(a.id));

        Data.AddCurrency(CurrencyType.Coins, 6000);
        // The coin achievement's progress follows the coins added. After 12000 coins it reads
        // 10000, the value the assert expects once it is complete.
        Assert.Equal(6000, achievements.GetAchievement(AchievementType.AcquireCoins, 0).progress);
        Data.AddCurrency(CurrencyType.Coins, 6000);
        Data.Unlock(GlobalDefine.EntityType.Scene, 2);
        UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, GlobalDefine.GameState.OnGameStart);
        // The completion event fired for ids 3 and 6, in that order, during the currency, unlock
        // and game-start steps.
        Assert.Equal(new[] { 3, 6 }, completed);
        Assert.Equal(10000, achievements.GetAchievement(AchievementType.AcquireCoins, 0).progress);
        Assert.Equal(1, achievements.GetAchievement(AchievementType.AllLevelUnlock, 0).progress);
        Assert.Equal(1, achievements.GetAchievement(AchievementType.CharacterStartLevel, 1).progress);

        AchievementData coins = achievements.GetAchievement(AchievementType.AcquireCoins, 0);
        achievements.AcquireReward(coins);
        achievements.AcquireReward(coins);
        achievements.AcquireReward(achievements.GetAchievement(AchievementType.SingleLevelUnlock, 2));
        // 12000 coins were added directly; the rest is what the claims paid: 300 coins and 20
        // diamonds. The repeated coin claim adds nothing.
        Assert.Equal((12300, 20), Wallet());

        // The app quits without a pause first; the claimed flag and completion still come back
        // after the restart.
        EngineHost.Quit();
        Restart();
        coins = UFSingleton<AchievementManager>.Instance.GetAchievement(AchievementType.AcquireCoins, 0);
        Assert.True(coins.IsComplete() && coins.alreadyAcquireReward);

        // Paused, then killed by the OS: what was reached since the start is kept.
        Data.Unlock(GlobalDefine.EntityType.Scene, 3);
        EngineHost.SendApplicationPause(true);
        Restart();
        Assert.Equal(2, UFSingleton<AchievementManager>.Instance.GetAchievement(AchievementType.AllLevelUnlock, 0).progress);
    }

    [Fact]
    public void AchievementListScrollsOnToItsLastAchievement()
    {
        // The grid is added to the prefab's container, so the form opened from the menu button
        // carries it.
        Resources.Load<AchievementForm>(UFUIDefine.GetUIFormPath(UIFormName.AchievementForm)).container.gameObject.AddComponent<GridLayoutGroup>();
        UnityEngine.Object.FindObjectOfType<MenuForm>().button_Achievement.onClick.Invoke();
        // The check bar reads near the list's end, so the rows move on one a frame as far as they go.
        EngineHost.Run(1f);
        Transform rows = UnityEngine.Object.FindObjectOfType<AchievementForm>().container;
        // The list's last achievement must be bound to the container's last row.
        Assert.Same(UFSingleton<AchievementManager>.Instance.achievementList[^1], rows.GetChild(rows.childCount - 1).GetComponent<AchievementUnit>().data);
    }

    static void ReachReviewTime(float seconds)
    {
        EngineHost.Step(seconds);
        // Each call advances by the given seconds, re-enters the menu and runs 1 s more. With 2698
        // then 1, the second menu entry comes after 2698 + 1 + 1 = 2700 s, which is 45 minutes.
        UFSingleton<GameController>.Instance.EnterMenuScene(false);
        EngineHost.Run(1f);
    }

    [Fact]
    public void ReviewPromptAfter45MinutesPaysDiamondsForADoneReview()
    {
        ReviewManager.ReviewSucceeds = true;
        ReachReviewTime(2698f);
        Assert.Equal(UIFormName.None, UI.currentPopupName);
        ReachReviewTime(1f);
        Assert.Equal(UIFormName.AlertForm, UI.currentPopupName);

        UnityEngine.Object.FindObjectOfType<AlertForm>().confirmButton.onClick.Invoke();
        EngineHost.Run(1f);
        Assert.Equal((0, 100), Wallet());
        Assert.Equal(UIFormName.ClaimRewardForm, UI.currentPopupName);

        PauseAndRestart();
        // After a paid review, a later run past 45 minutes shows no prompt and pays nothing more.
        ReachReviewTime(2701f);
        Assert.Equal(UIFormName.None, UI.currentPopupName);
        Assert.Equal((0, 100), Wallet());
    }

    [Fact]
    public void ReviewPromptPaysNothingWhenCancelledOrNotDoneAndAsksOncePerRun()
    {
        ReachReviewTime(2701f);
        UnityEngine.Object.FindObjectOfType<AlertForm>().cancelButton.onClick.Invoke();
        EngineHost.Run(1f);
        Assert.Equal(UIFormName.None, UI.currentPopupName);
        // After a cancel, the prompt does not show again in the same run.
        ReachReviewTime(1f);
        Assert.Equal(UIFormName.None, UI.currentPopupName);

        Restart();
        ClaimRows();
        ReachReviewTime(2701f);
        UnityEngine.Object.FindObjectOfType<AlertForm>().confirmButton.onClick.Invoke();
        EngineHost.Run(1f);
        // ReviewSucceeds is not set in this test, so the confirmed review counts as not done: no
        // diamonds, no claim popup, and AlreadyReview stays false.
        Assert.Equal((0, 0), Wallet());
        Assert.Equal(UIFormName.None, UI.currentPopupName);
        Assert.False(SDKBinding.Instance.AlreadyReview());
    }
}
