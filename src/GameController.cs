using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityFramework.Timer;
using GameState = GlobalDefine.GameState;

/// <summary>
/// Starts the game and owns its state. LogoScene instantiates the prefab Prefabs/Core/GameController;
/// Awake starts the managers in the order the code needs, Start opens the menu. Every state change
/// sets gameState first and then broadcasts its On* value through OnGameStateChange.
/// </summary>
public class GameController : UFSingleton<GameController>
{
    /// <summary>
    /// Current state: LogoScene, MenuScene, WaitForLaunch, GamePlaying, CountDown, GameEnd or GamePause.
    /// </summary>
    public GameState gameState { get; private set; }

    /// <summary>
    /// The state a pause interrupted, so ResumeGame goes back to it.
    /// </summary>
    private GameState stateBeforePause;

    /// <summary>
    /// The scene last loaded through OnEnterGameplayScene; -1 before the first. Playing the same
    /// scene again replays it in place instead of loading it a second time.
    /// </summary>
    private int loadedScene = -1;

    void Awake()
    {
        // LogoScene's copy of the prefab becomes the singleton here: Instance finds it in the scene
        // and keeps it across scene loads, before any manager below asks for it.
        _ = Instance;
        gameState = GameState.LogoScene;

        // Timers first: Awake reloads the saved timers that GameDataManager.Initial binds the
        // temp-unlock callbacks to.
        _ = UFSingleton<UFTimerManager>.Instance;
        // The config tables come before the data, achievements and forms that count or look up rows.
        ConfigData.Initial();
        UFSingleton<GameDataManager>.Instance.Initial();
        UFSingleton<AchievementManager>.Instance.Initial();
        UFSingleton<GameplayManager>.Instance.Initial();
        UFSingleton<AudioManager>.Instance.Initial();
        UFSingleton<FxManager>.Instance.Initial();
        // Pays the by-day packages bought on earlier days; nothing else wakes it after a restart.
        _ = UFSingleton<DailyRewardManager>.Instance;
        // TimeManager stops game time on OnGamePause and restores it on OnGameResume, so it must be
        // listening before the first pause.
        _ = UFSingleton<TimeManager>.Instance;
        // Awake of the UI manager finds RootCanvas and starts the mask, roll text and tutorial.
        _ = UFSingleton<UFUIManager>.Instance;

        // Analytics listens for the whole game; on this object it also gets OnApplicationPause.
        gameObject.AddComponent<GameAnalystic>();

        UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, GameState.OnEnterLogoScene);
    }

    void Start()
    {
        EnterMenuScene(false);
    }

    private void OnApplicationPause(bool pause)
    {
        UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, pause ? GameState.OnEnterBackground : GameState.OnExitBackground);
    }

    private void OnApplicationQuit()
    {
        UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, GameState.OnApplicationQuit);
    }

    void ChangeState(GameState state, GameState stateChange)
    {
        // The state is set before the broadcast: a listener may change it again (TutorialManager
        // resets the game on OnGameEnd), and that later change must stand.
        gameState = state;
        DebugTools.LogDetail("游戏状态:" + stateChange + " -> " + state);
        UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, stateChange);
    }

    /// <summary>
    /// Menu: at start-up the main menu, when leaving a round the scene list the player chose from.
    /// </summary>
    public void EnterMenuScene(bool fromGameplay)
    {
        ChangeState(GameState.MenuScene, GameState.OnEnterMenuScene);

        // The review prompt checks once, in its Start, whether the player has played long enough;
        // a fresh one makes that check on every return to the menu.
        CheckShowReview review = GetComponent<CheckShowReview>();
        if (review != null)
        {
            Destroy(review);
        }
        gameObject.AddComponent<CheckShowReview>();

        UFSingleton<UFUIManager>.Instance.ShowUIForm(fromGameplay ? UIFormName.SceneForm : UIFormName.MenuForm);
    }

    /// <summary>
    /// Plays the selected scene (GameplayManager.gameplayData.selectedScene): a new scene comes with
    /// the Gameplay scene, which takes the old level and stick man with the scene they were in
    /// (OnEnterGameplayScene once it has loaded); the scene already loaded is played again in place
    /// (OnReplay).
    /// </summary>
    public void EnterGameplayScene()
    {
        int sceneID = UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene;
        if (sceneID == loadedScene)
        {
            EnterLoadedScene(GameState.OnReplay);
        }
        else
        {
            loadedScene = sceneID;
            SceneManager.LoadScene(GlobalDefine.SceneName.GAMEPLAY);
            StartCoroutine(IEnum_EnterLoadedScene());
        }
    }

    /// <summary>
    /// A scene loads at the end of the frame it is asked for, so the level is entered on the next.
    /// </summary>
    IEnumerator IEnum_EnterLoadedScene()
    {
        yield return null;
        EnterLoadedScene(GameState.OnEnterGameplayScene);
    }

    void EnterLoadedScene(GameState stateChange)
    {
        ChangeState(GameState.WaitForLaunch, stateChange);
        // GameplayManager opens the form itself on a replay; a first entry opens it here.
        if (UFSingleton<UFUIManager>.Instance.currentNormalName != UIFormName.GameplayForm)
        {
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.GameplayForm);
        }
        UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, GameState.WaitForLaunch);
    }

    public void StartGame()
    {
        ChangeState(GameState.GamePlaying, GameState.OnGameStart);
    }

    public void CountDown()
    {
        // StickManObserver may ask twice in one frame (speed and head checks); only the first counts.
        if (gameState != GameState.GamePlaying)
        {
            return;
        }
        ChangeState(GameState.CountDown, GameState.OnCountDown);
    }

    public void RecoverFromCountDown()
    {
        ChangeState(GameState.GamePlaying, GameState.OnRecoverFromCountDown);
    }

    public void EndGame()
    {
        ChangeState(GameState.GameEnd, GameState.OnGameEnd);
    }

    /// <summary>
    /// TimeManager freezes game time on OnGamePause; the pause popup animates on unscaled time.
    /// </summary>
    public void PauseGame()
    {
        stateBeforePause = gameState;
        ChangeState(GameState.GamePause, GameState.OnGamePause);
        UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.PauseForm);
    }

    public void ResumeGame()
    {
        // PauseForm's resume button leaves the popup open; its quit button has closed it already.
        if (UFSingleton<UFUIManager>.Instance.currentPopupName == UIFormName.PauseForm)
        {
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
        }
        ChangeState(stateBeforePause, GameState.OnGameResume);
    }

    /// <summary>
    /// Back to the launch position in the same scene.
    /// </summary>
    public void ResetGame()
    {
        ChangeState(GameState.WaitForLaunch, GameState.OnReset);
        UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, GameState.WaitForLaunch);
    }

    /// <summary>
    /// Called after EnterMenuScene when the player quits a round from the pause popup.
    /// </summary>
    public void OnGameQuit()
    {
        ChangeState(GameState.MenuScene, GameState.OnQuit);
    }

    public bool IsGamePlaying()
    {
        return gameState == GameState.GamePlaying;
    }

    public bool IsGamePlayingOrCountDown()
    {
        return gameState == GameState.GamePlaying || gameState == GameState.CountDown;
    }
}
