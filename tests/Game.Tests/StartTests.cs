/*
 * Runs the game from its start through the menu, scene selection, a round's countdown, pause,
 * resume, reset and quit, checking the state GameController reports and the state events it
 * broadcasts. Listen subscribes a list to OnGameStateChange, so the list holds only the events
 * after the call, and each test calls it just before the steps it checks. Prefabs get the child
 * objects their forms and scenes look up before the code that opens them runs. Achievement
 * progress is read before and after a step to check that the step adds exactly one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;
using Xunit;
using GameState = GlobalDefine.GameState;
using Object = UnityEngine.Object;

public class StartTests : RunningGame
{
    static GameController Game => UFSingleton<GameController>.Instance;

    static List<GameState> Listen()
    {
        var seen = new List<GameState>();
        // The list's own Add is the handler, so events land in broadcast order and a test can
        // compare the whole sequence.
        UFEventCenter.AddListener<GameState>(UFGameEvent.OnGameStateChange, seen.Add);
        return seen;
    }

    static void PauseFormContent()
    {
        PauseForm form = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.PauseForm)).GetComponent<PauseForm>();
        // Each of the pause form's two toggle buttons gets On and Off children before any test
        // shows the form.
        foreach (Button toggle in new[] { form.button_Vibration, form.button_Videotape })
        {
            new GameObject("On").transform.SetParent(toggle.transform);
            new GameObject("Off").transform.SetParent(toggle.transform);
        }
    }

    static double Progress(GlobalDefine.AchievementType type)
    {
        // Only the first achievement of the given type is read.
        return UFSingleton<AchievementManager>.Instance.GetAchievements(type)[0].progress;
    }

    [Fact]
    public void LogoSceneStartsTheGameIntoTheMenu()
    {
        Assert.Equal(GameState.MenuScene, UFSingleton<GameController>.Instance.gameState);
        Assert.Same(Object.FindObjectOfType<GameController>(), UFSingleton<GameController>.Instance);
        // The scene count reported is 10, and adding one gives the 11 checked.
        Assert.Equal(11, ConfigData.GetSceneNumber() + 1);
        Assert.Equal(0, UFSingleton<GameDataManager>.Instance.GetCurrencyNumber(CurrencyType.Coins));
        Assert.Equal(UIFormName.MenuForm, UFSingleton<UFUIManager>.Instance.currentNormalName);

        UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Coins, 120);
        // The pause, save and restart keep the 120 coins and bring the game back to the menu with
        // the menu form.
        EngineHost.SendApplicationPause(true);
        PlayerPrefs.Save();
        Restart();

        Assert.Equal(120, UFSingleton<GameDataManager>.Instance.GetCurrencyNumber(CurrencyType.Coins));
        Assert.Equal(GameState.MenuScene, Game.gameState);
        Assert.Equal(UIFormName.MenuForm, UFSingleton<UFUIManager>.Instance.currentNormalName);
    }

    [Fact]
    public void TheMenuShowcaseHoldsARiderOnItsVehicleStillUntilGLaunchesThem()
    {
        // The DisplayScene prefab and the showcase's vehicle, as the engine's prefabs hold them.
        GameObject scene = SceneContent(Resources.Load<GameObject>("Prefabs/DisplayScene/DisplayScene"));
        Child(scene, "SceneObjects/Accelerate", typeof(AreaEffector2D));
        // The showcase vehicle is expected to stand at this position, (3, 4), once the display
        // wakes.
        Child(scene, "Common/VehiclePos").localPosition = new Vector3(3, 4);
        GameObject cart = Resources.Load<VehicleBase>(GlobalDefine.PrefabPath.VEHICLE + GlobalDefine.VehicleType.ShoppingCart).gameObject;
        cart.AddComponent<Rigidbody2D>().mass = 3;
        // Every character from Women up to, but not including, Length gets a first posture child
        // on the cart, named by its enum value.
        for (var character = GlobalDefine.CharacterType.Women; character < GlobalDefine.CharacterType.Length; character++)
        {
            Child(cart, "Postures/" + character + "/1");
            PostureContent(GlobalDefine.VehicleType.ShoppingCart, character);
        }
        var logged = new List<string>();
        // Only exceptions are collected, message and stack together, so a failed launch shows its
        // trace in the assertion output.
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) logged.Add(text + stack); };
        Application.logMessageReceived += log;

        // The menu scene's showcase, its inspector field set before it wakes.
        GameObject holder = new GameObject("StartSceneDisplay");
        // A component added to an inactive GameObject gets no Awake until the object is activated,
        // which is what lets the field be set in time.
        holder.SetActive(false);
        holder.AddComponent<StartSceneDisplay>()._vehicleType = GlobalDefine.VehicleType.ShoppingCart;
        holder.SetActive(true);
        EngineHost.Run(0.1f);
        VehicleBase vehicle = Assert.Single(Object.FindObjectsOfType<VehicleBase>());
        StickManBase stickMan = Assert.Single(Object.FindObjectsOfType<StickManBase>());
        Assert.Equal((GlobalDefine.VehicleType.ShoppingCart, new Vector3(3, 4)), (vehicle.vehicleType, vehicle.transform.position));
        // Both bodies are kinematic, so nothing moves before G is pressed.
        Assert.True(vehicle.GetRigidBody().isKinematic && stickMan.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(15f, Object.FindObjectOfType<AreaEffector2D>().forceMagnitude);

        EngineHost.PressKey(KeyCode.G);
        // G is read on this Step; afterwards both bodies are dynamic, no exception was logged and
        // the vehicle has a velocity.
        EngineHost.Step();
        Application.logMessageReceived -= log;
        Assert.Empty(logged);
        Assert.False(vehicle.GetRigidBody().isKinematic || stickMan.GetComponent<Rigidbody2D>().isKinematic);
        Assert.NotEqual(Vector2.zero, vehicle.GetRigidBody().velocity);
    }

    [Fact]
    public void AnotherSceneTakesTheOldLevelAwayAndTheSameSceneIsReplayedInPlace()
    {
        RoundContent(1, 2);
        UFSingleton<GameDataManager>.Instance.Unlock(GlobalDefine.EntityType.Scene, 2);
        GameplayManager play = UFSingleton<GameplayManager>.Instance;
        play.OnSceneSelect(1);
        // The Step lets scene 1 load; its level object is kept to check that picking scene 1 again
        // reuses it.
        EngineHost.Step();
        SceneBase level = Object.FindObjectOfType<SceneBase>();
        List<GameState> seen = Listen();
        play.OnSceneSelect(1);
        EngineHost.Step();
        Assert.Same(level, Assert.Single(Object.FindObjectsOfType<SceneBase>()));
        // Picking the same scene again is reported as OnReplay and leaves that same SceneBase as
        // the only one.
        Assert.Equal(GameState.OnReplay, seen[0]);

        // After going back to the menu, picking scene 2 leaves only Scene_2 and one stick man, and
        // the game waits for the launch.
        Game.EnterMenuScene(false);
        play.OnSceneSelect(2);
        EngineHost.Step();
        Assert.Equal("Scene_2", Assert.Single(Object.FindObjectsOfType<SceneBase>()).name);
        Assert.Single(Object.FindObjectsOfType<StickManBase>());
        Assert.Equal(GameState.WaitForLaunch, Game.gameState);
    }

    [Fact]
    public void ARoundStartsCountsDownRecoversPausesAndResumes()
    {
        PauseFormContent();
        List<GameState> seen = Listen();

        Game.StartGame();
        Game.CountDown();
        // The second CountDown call still leaves the game in the CountDown state.
        Game.CountDown();
        Assert.Equal(GameState.CountDown, Game.gameState);
        Assert.True(Game.IsGamePlayingOrCountDown());
        Game.RecoverFromCountDown();
        Assert.True(Game.IsGamePlaying());

        // Slow motion, as a fracture sets it off, paused half way.
        TimeManager time = UFSingleton<TimeManager>.Instance;
        (time.slowDuration, time.slowCurve) = (1f, new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(1f, 0.5f)));
        // The curve holds 0.5 from start to end, so for the one second of slow motion the time
        // scale is 0.5 at any point.
        time.SlowTime(1f);
        EngineHost.Run(0.5f);
        Assert.Equal(0.5f, Time.timeScale);

        // Pausing sets the time scale to 0, so Time.time does not move over the half second run
        // next.
        Game.PauseGame();
        Assert.Equal(GameState.GamePause, Game.gameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(UIFormName.PauseForm, UFSingleton<UFUIManager>.Instance.currentPopupName);
        float gameTime = Time.time;
        EngineHost.Run(0.5f);
        Assert.Equal(gameTime, Time.time);

        Object.FindObjectOfType<PauseForm>().button_Resume.onClick.Invoke();
        Assert.Equal(GameState.GamePlaying, Game.gameState);
        // Resume restores 1, not the 0.5 of the slow motion that was running when the game paused.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(UIFormName.None, UFSingleton<UFUIManager>.Instance.currentPopupName);
        Assert.Equal(new[] { GameState.OnGameStart, GameState.OnCountDown, GameState.OnRecoverFromCountDown,
            GameState.OnGamePause, GameState.OnGameResume }, seen);

        // The rest of the slow motion runs out, and normal speed stays.
        EngineHost.Run(0.9f);
        // 0.9 seconds is more than the 0.5 left of the slow motion, and the time scale is still 1
        // at its end.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CountDownLeftRunningEndsTheGameAndResetGoesBackToLaunch()
    {
        double ended = Progress(GlobalDefine.AchievementType.TotalGameTimes);
        double resets = Progress(GlobalDefine.AchievementType.ClickResetButtonTimes);
        RoundContent(1);
        UFSingleton<GameplayManager>.Instance.OnSceneSelect(1);
        EngineHost.Step();
        StickManBase played = UFSingleton<GameplayManager>.Instance.GetStickMan();
        Game.StartGame();
        Game.CountDown();
        // At 2 seconds the countdown is still running; by 2.6 it has ended the game and the game
        // count has gone up by one.
        EngineHost.Run(2f);
        Assert.Equal(GameState.CountDown, Game.gameState);
        EngineHost.Run(0.6f);
        Assert.Equal(GameState.GameEnd, Game.gameState);
        Assert.Equal(ended + 1, Progress(GlobalDefine.AchievementType.TotalGameTimes));

        Game.ResetGame();
        EngineHost.Step();
        Assert.Equal(GameState.WaitForLaunch, Game.gameState);
        // Unity's == reports a destroyed object as null, so the old stick man is gone and the
        // manager holds a new one.
        Assert.True(played == null && UFSingleton<GameplayManager>.Instance.GetStickMan() != null);
        Assert.Equal(resets + 1, Progress(GlobalDefine.AchievementType.ClickResetButtonTimes));
    }

    [Fact]
    public void QuittingFromThePausePopupGoesBackToTheMenu()
    {
        PauseFormContent();
        Transform tips = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.SceneForm)).GetComponent<SceneForm>().tipsNode;
        // The scene form prefab's tips node gets a Number text before the quit path shows that
        // form.
        new GameObject("Number", typeof(Text)).transform.SetParent(tips);
        Game.StartGame();
        Game.PauseGame();
        List<GameState> seen = Listen();
        // The event count taken before quitting marks where the new analytics events start.
        int events = AnalysticManager.Events.Count;

        Object.FindObjectOfType<PauseForm>().button_Quit.onClick.Invoke();

        Assert.Equal(GameState.MenuScene, Game.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(UIFormName.SceneForm, UFSingleton<UFUIManager>.Instance.currentNormalName);
        // Quitting from the pause popup first resumes, then enters the menu, then reports the
        // quit, while the normal form left showing is SceneForm.
        Assert.Equal(new[] { GameState.OnGameResume, GameState.OnEnterMenuScene, GameState.OnQuit }, seen);
        // GetRange takes only the events logged after the quit, and one of them must name the
        // selected scene's level.
        Assert.Contains("FinishLevel Level_" + UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene,
            AnalysticManager.Events.GetRange(events, AnalysticManager.Events.Count - events));
    }
}
