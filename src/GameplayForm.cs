/*
 * Runs the in-game HUD. Its buttons pause, reset, open the character or tuning forms, or launch
 * from the vehicle, and a hold-to-charge start button sets launch strength. While that button is
 * held, Update sweeps a force coefficient back and forth and mirrors it on a fill bar; on release
 * the clamped value goes to GameplayManager.LaunchStickMan. Game state events hide the pre-game
 * controls, reset the charge on WaitForLaunch, and show the launch button with a timeout that
 * Update counts down. Three scroll-number displays show coins, best score and the current score.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameplayForm : UnityFramework.UI.UIFormBase
{
    /// <summary>
    /// Seconds the launch button stays up after OnShowLaunchButton before Update hides it.
    /// </summary>
    private const float HIDE_LAUNCH_TIME = 10.0f;


    public Button inlineAdjustButton;

    [Header("进入游戏后需要隐藏的内容")]
    public GameObject hideInGameplay;

    public UIPointerTrigger startButton;
    public Button pauseButton;
    public Button resetButton;

    public Button characterButton;

    [Header("发射按钮")]
    public Button launchButton;
    [Header("发射力量进度条")]
    public Image launchForceProgress;

    private bool isTouching = false;
    private int  force_sign = 1;
    /// <summary>
    /// Fill range of the force bar: a coefficient from 0 to 1 maps to a fill from 0.25 to 0.95.
    /// </summary>
    private Vector2 progressRange = new Vector2(0.25f, 0.95f);

    /// <summary>
    /// Triangle-wave charge value, moving at 1.6 per second in the direction of force_sign.
    /// </summary>
    private float  launch_force_coef;
    private float hideLaunchTimer;

    /// <summary>
    /// The sweep overshoots 0 and 1, so the clamped value rests at each end for a moment: going 0.1
    /// past an end and back takes 0.2 / 1.6 = 0.125 s, and a full sweep from -0.1 to 1.1 takes 0.75
    /// s.
    /// </summary>
    private const float LAUNCH_FORCE_MIN = -0.1f;
    private const float LAUNCH_FORCE_MAX = 1.1f;

    [Header("倒计时文字")]
    public Text countDownTimer;

    /// <summary>
    /// Index 0 shows coins, 1 the best score and 2 the current score, so at least three entries are
    /// required.
    /// </summary>
    public ScrollNumber[] scrollNumbers;
    public int test_number;

    #region 生命周期

    private void Awake()
    {
        uiFormName = UIFormName.GameplayForm;
        uiFormType = UnityFramework.UI.UIFormType.Normal;
        OnAwake();

        inlineAdjustButton.onClick.AddListener(() => {
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.InlineAdjustForm);
        });

        pauseButton.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<GameController>.Instance.PauseGame ();
        });

        resetButton.onClick.AddListener(()=> {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<GameController>.Instance.ResetGame ();
        });

        characterButton.onClick.AddListener(()=> {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.CharacterForm);
        });

        launchButton.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<GameplayManager>.Instance.LaunchFromVehicle();
            launchButton.gameObject.SetActive(false);
        });


        // Pointer down and up are used instead of a click so that the hold duration sets the
        // charge.
        startButton.onPointerDown += OnStartButtonDown;
        startButton.onPointerUp += OnStartButtonUp;

        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.AddListener<GameData>(UFGameEvent.OnGameDataChange, GameDataHandler);
        UFEventCenter.AddListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    private void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.RemoveListener<GameData>(UFGameEvent.OnGameDataChange, GameDataHandler);
        UFEventCenter.RemoveListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    private void GameStateHandler(GlobalDefine.GameState gameState)
    {
        if (gameState == GlobalDefine.GameState.OnGameStart)
        {
            hideInGameplay.SetActive(false);
        }
        else if (gameState == GlobalDefine.GameState.WaitForLaunch)
        {
            // A new round clears the charge and timer state and brings back the pre-game controls.
            ResetData();
            hideInGameplay.SetActive(true);
        }
        else if (gameState == GlobalDefine.GameState.OnShowLaunchButton)
        {
            launchButton.gameObject.SetActive(true);
            hideLaunchTimer = HIDE_LAUNCH_TIME;
        }
        else if (gameState == GlobalDefine.GameState.OnStickManExitVehicle)
        {
            launchButton.gameObject.SetActive(false);
        }
    }

    private void GameDataHandler(GameData gameData)
    {
        scrollNumbers[0].ShowNumber(gameData.coins);
        // The cast truncates, so a best score of 12.9 shows 12.
        scrollNumbers[1].ShowNumber((int)gameData.bestScore);
    }

    private void GameplayEventHandler(GlobalDefine.GameplayEvent gameplayEvent, object arg)
    {
        if(gameplayEvent == GlobalDefine.GameplayEvent.Score)
        {
            // For Score events arg must be a boxed float; any other boxed type throws
            // InvalidCastException here.
            float score = (float)arg;
            scrollNumbers[2].ShowNumber((int)score);
        }
    }

    private void UpdateUIFormHandler(UpdateUIFormData data)
    {
        if (data.uiFormName != this.uiFormName)
        {
            return;
        }
        
    }

    // Use this for initialization
    void Start ()
    {
		OnStart();
    }
    
    protected override void OnOpen()
    {
        base.OnOpen();

        // Each open starts the bar at the low end of progressRange, 0.25.
        this.launchForceProgress.fillAmount = this.progressRange.x;

        launchButton.gameObject.SetActive(false);
        countDownTimer.gameObject.SetActive(false);

        scrollNumbers[0].SetNumber(UFSingleton<GameDataManager>.Instance.GetCurrencyNumber(CurrencyType.Coins));
        scrollNumbers[1].SetNumber((int)UFSingleton<GameDataManager>.Instance.GetBestScore().y);
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            scrollNumbers[0].ShowNumber(test_number);
        }

        //修复问题：长时间不点击发射按钮，按钮会直接消失 以及倒计时
        if (this.hideLaunchTimer > 0)
        {
            // A value of 0 means disarmed; the button is hidden once, in the frame the timer
            // crosses zero.
            this.hideLaunchTimer -= Time.deltaTime;
            if(this.hideLaunchTimer <= 0)
            {
                launchButton.gameObject.SetActive(false);
            }
        }

        //进度条倒计时在这里更新 比较连贯性
        if(UFSingleton<GameController>.Instance.gameState == GlobalDefine.GameState.CountDown)
        {
            countDownTimer.gameObject.SetActive(true);
            // Adding 0.5 before the int cast rounds a positive value to the nearest second: 2.4
            // shows 2 and 2.6 shows 3.
            countDownTimer.text = ((int)(UFSingleton<GameplayManager>.Instance.gameplayData.countDownTimer + 0.5f)).ToString();
        }
        else
        {
            countDownTimer.gameObject.SetActive(false);
        }


        if (this.isTouching)
        {
            this.launch_force_coef  += this.force_sign * Time.deltaTime *1.6f;
            if (this.launch_force_coef >= LAUNCH_FORCE_MAX)
            {
                this.force_sign = -1;
            }
            if(this.launch_force_coef <= LAUNCH_FORCE_MIN)
            {
                this.force_sign = 1;
            }

            // Example: a coefficient of 0.5 gives 0.25 + 0.7 × 0.5 = 0.6 fill.
            float percent = progressRange.x + (progressRange.y - progressRange.x) * GetLaunchForceCoef();
            this.launchForceProgress.fillAmount = percent;

            // The first child shrinks to 0.9 while the button is held, as a pressed look, and is
            // restored on release.
            startButton.transform.GetChild(0).localScale = Vector3.one * 0.9f;

        }
        else
        {
            startButton.transform.GetChild(0).localScale = Vector3.one;
        }
    }

    private float GetLaunchForceCoef()
    {
        return Mathf.Clamp01(this.launch_force_coef);
    }

    #endregion


    private void OnStartButtonDown()
    {
        // Every press restarts the charge from 0, rising.
        this.launch_force_coef  = 0.0f;
        this.force_sign         = 1;
        this.isTouching         = true;

        // GameStateHandler also receives this state but has no branch for it, so this form does
        // not change on it.
        UFEventCenter.BroadCast<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GlobalDefine.GameState.OnStartButtonClick);
    }

    private void OnStartButtonUp()
    {
        this.isTouching = false;

        // Release sends the value clamped to 0..1, not the raw coefficient that overshoots.
        UFSingleton<GameplayManager>.Instance.LaunchStickMan(this.GetLaunchForceCoef());
    }

    
    private void ResetData()
    {
        launch_force_coef = 0.0f;
        force_sign = 1;
        this.isTouching = false;
        hideInGameplay.SetActive(true);
        launchForceProgress.fillAmount = 0.0f;
        launchButton.gameObject.SetActive(false);

        hideLaunchTimer = 0;

        scrollNumbers[2].ResetData();
    }
}
