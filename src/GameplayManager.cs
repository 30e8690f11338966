/*
 * Runs one round of the stick-man game. It reacts to game-state broadcasts by building the scene,
 * camera, stick man and optional vehicle, and it launches them. Each frame it tracks the
 * launch-button and countdown timers and turns the observer's state data into a running score; at
 * game end that score becomes a coin reward. Selections of scene, vehicle, character and posture
 * are stored in gameplayData, which Initial creates and Update and the handlers read, and each
 * selection is echoed as a UI event.
 */
using UnityEngine;
using UnityFramework;
using DG.Tweening;
using static GlobalDefine;
using Anima2D;
using System.Linq;
using UnityFramework.Timer;
using System.Collections.Generic;
using System;

/// <summary>
/// 游戏管理器
/// </summary>
public class GameplayManager : UFSingleton<GameplayManager>
{
    public int arg;
    /// <summary>
    /// Velocity added to the stick man by the B debug key.
    /// </summary>
    public Vector2 test_force;
    /// <summary>
    /// 游戏数据
    /// </summary>
    public GameplayData gameplayData;
    /// <summary>
    /// Found on, or added to, the main camera when the gameplay scene is entered; each new stick
    /// man's spine becomes its target.
    /// </summary>
    GameCamera gameCamera;

    /// <summary>
    /// Started in Awake with an int.MaxValue limit; its elapsed time is logged on destroy.
    /// </summary>
    UFTimer gameTimer;

    /// <summary>
    /// Debug key bindings polled every frame from Update. F7 and F8 show a localized toast, F5
    /// temporarily unlocks vehicle 1 for 30 and F6 logs its remaining time, and F4 adds currency.
    /// Space launches at coefficient 1, S and D start and stop a tagged sound, R resets, V spawns a
    /// scooter, A freezes time and B pushes the stick man by test_force.
    /// </summary>
    void ForTest()
    {
        if (Input.GetKeyDown(KeyCode.F7))
        {
            ToastUpdateArgs toastArgs = new ToastUpdateArgs();
            toastArgs.description = UFSingleton<UFLocalization>.Instance.GetLocalizationText("VidoTape_Success");
            toastArgs.tipsType = ToastForm.ToastTipsType.Text;
            UpdateUIFormData updateUIFormData = new UpdateUIFormData();
            updateUIFormData.uiFormName = UIFormName.ToastForm;
            updateUIFormData.content = toastArgs;
            // The form is shown first and its content is broadcast afterwards; OnGameEnd and
            // RegisterManager use the same show-then-update order.
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.ToastForm);
            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, updateUIFormData);
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            ToastUpdateArgs toastArgs = new ToastUpdateArgs();
            toastArgs.description = UFSingleton<UFLocalization>.Instance.GetLocalizationText("VidoTape_Failure");
            toastArgs.tipsType = ToastForm.ToastTipsType.Text;
            UpdateUIFormData updateUIFormData = new UpdateUIFormData();
            updateUIFormData.uiFormName = UIFormName.ToastForm;
            updateUIFormData.content = toastArgs;
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.ToastForm);
            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, updateUIFormData);
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            UFSingleton<GameDataManager>.Instance.TempUnlock(EntityType.Vehicle, 1, 30f);
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            float restTime;
            UFSingleton<GameDataManager>.Instance.GetTempUnlockState(EntityType.Vehicle, 1, out restTime);
            DebugTools.Log(restTime);
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Diamonds, 10000);
            UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Coins, 1000000);
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            LaunchStickMan(1f);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            UFSingleton<AudioManager>.Instance.PlayAudioWithTag("CatYell", "CatYell");
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            UFSingleton<AudioManager>.Instance.StopAudio("CatYell");
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            UFSingleton<GameController>.Instance.ResetGame();
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            VehicleBase vehicle = EntityFactory.CreateVehicle(global::GlobalDefine.VehicleType.Scooter);
            vehicle.transform.position = UFSingleton<ScenesManager>.Instance.GetStickManSpawnPosWithVehicle().position;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            UFSingleton<TimeManager>.Instance.FreezeTime();
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            UFSingleton<GameplayManager>.Instance.GetStickMan().AddRigidbodyVelocity(test_force);
        }
        
    }

    void Awake()
    {
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.AddListener<AnimationEventType>(UFGameEvent.GP_AnimationCB, AnimationCBHandler);

        gameTimer = UFSingleton<UFTimerManager>.Instance.CreateTimer(int.MaxValue).Start();
    }
    void Start()
    {
    }
    void OnDestroy()
    {
        DebugTools.LogDetail("游戏时长:" + gameTimer.GetPastTime());
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.RemoveListener<AnimationEventType>(UFGameEvent.GP_AnimationCB, AnimationCBHandler);
    }

    void Update()
    {
        ForTest();
        if (UFSingleton<GameController>.Instance.IsGamePlaying())
        {
            // A value of -1 marks the launch-button timer as idle; any other value counts down in
            // scaled time.
            if (gameplayData.launchTimer != -1f)
            {
                gameplayData.launchTimer -= Time.deltaTime;
                if (gameplayData.launchTimer <= 0)
                {
                    // The launch button is only announced when a vehicle is selected, but either
                    // way the timer goes idle, so this runs once per round.
                    if (gameplayData.selectedVehicle != VehicleType.None)
                    {
                        UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, GlobalDefine.GameState.OnShowLaunchButton);
                    };
                    gameplayData.launchTimer = -1;
                }
            }
            // Recomputed on every playing frame, so the score sound and the scene's best score
            // update live and not only at game end.
            UpdateCalcGameScore();
        }

        if (UFSingleton<GameController>.Instance.gameState == GameState.CountDown)
        {
            // Only the CountDown state drains this timer. Every other frame refills it to
            // COUNT_DOWN_TIME, so each countdown starts from the full value and an interrupted one
            // starts over.
            gameplayData.countDownTimer -= Time.deltaTime;
            if (gameplayData.countDownTimer < 0)
            {
                UFSingleton<GameController>.Instance.EndGame();
            }
        }
        else
        {
            gameplayData.countDownTimer = GameConfig.COUNT_DOWN_TIME;
        }
    }

    public bool IsFormalGameplaying()
    {
        // True once the game is playing and more than GAME_FORMAL_START_AFTER_TIME seconds have
        // passed since OnGameStart stamped gameStartTime.
        return UFSingleton<GameController>.Instance.IsGamePlaying() && Time.time - gameplayData.gameStartTime > GameConfig.GAME_FORMAL_START_AFTER_TIME;
    }



    /// <summary>
    /// Routes each game-state broadcast. Entering the gameplay scene builds everything, reset and
    /// replay rebuild the character and clear the round, and the other states drive audio, layer
    /// collisions, the score start time and posture imitation.
    /// </summary>
    void GameStateHandler(GlobalDefine.GameState gameState)
    {
        if (gameState == GlobalDefine.GameState.OnEnterGameplayScene)
        {
            InitialSceneAndCharacter();
        }
        else if (gameState == GlobalDefine.GameState.OnReset || gameState == GlobalDefine.GameState.OnReplay)
        {
            // Same rebuild as CreateCharacter, plus re-arming the launch-button timer so the
            // button can appear again.
            gameplayData.launchTimer = GameConfig.LAUNCH_BUTTON_SHOW_TIME;
            CheckClearStickManAndVehicle();
            if (gameplayData.selectedVehicle == VehicleType.None)
            {
                CreateStickMan(gameplayData.selectedPosture);
            }
            else
            {
                CreateStickManWithVehicle(gameplayData.selectedPosture);
            }
            if (UFSingleton<UFUIManager>.Instance.currentNormalName != UIFormName.GameplayForm)
            {
                UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.GameplayForm);
            }


            // Removes every child of CommonContainer before the new round.
            UFUnityTools.DestroyAllChildObject(GetCommonContainer());
            UFSingleton<AudioManager>.Instance.StopAudio("CountDown");
            ResetData();
        }
        else if (gameState == GlobalDefine.GameState.OnCountDown)
        {
            UFSingleton<AudioManager>.Instance.PlayAudioWithTag("CountDown", "CountDown");
        }
        else if (gameState == GlobalDefine.GameState.OnRecoverFromCountDown)
        {
            UFSingleton<AudioManager>.Instance.StopAudio("CountDown");
        }
        else if (gameState == GlobalDefine.GameState.OnStickManExitVehicle)
        {
            // Re-enables the body-vehicle collisions that CreateStickManWithVehicle switched off.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("StickManBody"), LayerMask.NameToLayer("Vehicle"), false);
        }
        else if (gameState == GlobalDefine.GameState.OnGameEnd)
        {
            OnGameEnd();
        }
        else if (gameState == GameState.OnGameStart)
        {
            // Start time read by IsFormalGameplaying.
            gameplayData.gameStartTime = Time.time;
        }
        else if (gameState == GameState.OnStartButtonClick)
        {
            // Postures whose name contains None get the imitation animation. OnNewStickManCreate
            // marks the same postures for animation launch, so their real launch waits for the
            // LaunchStickMan animation event.
            if (gameplayData.selectedPosture.ToString().Contains("None"))
            {
                UFSingleton<StickManImitate>.Instance.Initial(gameplayData.stickMan, gameplayData.selectedPosture);
                UFSingleton<StickManImitate>.Instance.StartImitate();
            }
        }
        else if(gameState == GameState.OnEnterLogoScene)
        {
            UFSingleton<AudioManager>.Instance.StopMusic();
        }
    }

    /// <summary>
    /// Destroys the stick man and vehicle from the previous round, if any.
    /// </summary>
    void CheckClearStickManAndVehicle()
    {
        if (gameplayData.stickMan != null)
        {
            Destroy(gameplayData.stickMan.gameObject);
        }
        if(gameplayData.vehicle != null)
        {
            Destroy(gameplayData.vehicle.gameObject);
        }
    }

    void CreateStickMan(PostureType postureType)
    {
        // The spawn position is the scene's stick-man spawn point plus the map offset, plus the
        // posture's own offset when the prefab has a StickManPosture.
        StickManBase stickManBase = EntityFactory.CreateStickMan(postureType);
        Vector3 _offset = GameConfig.STICK_MAN_OFFSET_IN_MAP;
        if (stickManBase.GetComponent<StickManPosture>() != null)
        {
            _offset += stickManBase.GetComponent<StickManPosture>().postureOffset;
        }
        stickManBase.transform.position = UFSingleton<ScenesManager>.Instance.GetStickManSpawnPos().position + _offset;
        // The y of GetPostureData is cast to the character type, and its z goes where
        // CreateStickManWithVehicle passes the posture index; with no vehicle, Initial receives
        // null.
        stickManBase.GetComponent<StickManPosture>().Initial(null, (CharacterType)StickManUtils.GetPostureData(postureType).y, StickManUtils.GetPostureData(postureType).z);
        OnNewStickManCreate(stickManBase);
    }
    void CreateStickManWithVehicle(PostureType postureType)
    {
        // Vehicle postures are named VehicleType_CharacterType_index, so a name such as
        // Scooter_Women_1 yields VehicleType.Scooter, CharacterType.Women and index 1. Any other
        // part count logs an error and creates nothing; an unknown type name or a non-numeric
        // index makes Enum.Parse or int.Parse throw.
        string[] _content = postureType.ToString().Split('_');
        if(_content.Length != 3)
        {
            Debug.LogError("姿势信息设置错误:" + postureType.ToString());
            return;
        }
        VehicleType vehicleType = (VehicleType)Enum.Parse(typeof(VehicleType), _content[0]);
        CharacterType characterType = (CharacterType)Enum.Parse(typeof(CharacterType), _content[1]);
        int defaultPostureIndex = int.Parse(_content[2]);

        // Body and vehicle layers ignore each other until the OnStickManExitVehicle state turns
        // collisions back on.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("StickManBody"), LayerMask.NameToLayer("Vehicle"), true);
        VehicleBase vehicle = EntityFactory.CreateVehicle(vehicleType);
        StickManBase stickManBase = EntityFactory.CreateStickMan(postureType);

        // Only the vehicle is moved to the vehicle spawn point; the stick man is handed the
        // vehicle through Initial.
        vehicle.transform.position = UFSingleton<ScenesManager>.Instance.GetStickManSpawnPosWithVehicle().position;
        stickManBase.GetComponent<StickManPosture>().Initial(vehicle, characterType, defaultPostureIndex);

        OnNewStickManCreate(stickManBase);
        OnNewVehicleCreate(vehicle);
    }

    public void Initial()
    {
        // Replaces all round data with a fresh GameplayData whose selected character is Women.
        gameplayData = new GameplayData();
        gameplayData.selectedCharacter = CharacterType.Women;
    }
    void InitialSceneAndCharacter()
    {
        // The camera must exist before CreateCharacter runs, since OnNewStickManCreate sets it a
        // target.
        gameCamera = Camera.main.GetComponent<GameCamera>();
        if (gameCamera == null)
        {
            gameCamera = Camera.main.gameObject.AddComponent<GameCamera>();
        }
        UFSingleton<ScenesManager>.Instance.LoadScene(gameplayData.selectedScene);
        // The scene is loaded before its origin and destination are read for the camera range.
        gameCamera.SetRange(UFSingleton<ScenesManager>.Instance.GetSceneOrigion(), UFSingleton<ScenesManager>.Instance.GetSceneDest());
        gameplayData.launchTimer = GameConfig.LAUNCH_BUTTON_SHOW_TIME;
        CreateCharacter();
    }
    public bool CanSceneObjectActive()
    {
        // True only in the GamePlaying or CountDown states.
        return UFSingleton<GameController>.Instance.gameState == GameState.GamePlaying || UFSingleton<GameController>.Instance.gameState == GameState.CountDown;
    }
    public void CreateCharacter()
    {
        CheckClearStickManAndVehicle();
        if (gameplayData.selectedVehicle == VehicleType.None)
        {
            CreateStickMan(gameplayData.selectedPosture);
        }
        else
        {
            CreateStickManWithVehicle(gameplayData.selectedPosture);
        }
    }

    public void OnSceneSelect(int sceneID)
    {
        // Locked scenes are ignored silently, as are locked vehicles and characters below;
        // postures have no unlock check.
        if(!UFSingleton<GameDataManager>.Instance.GetEntityUnlockState(EntityType.Scene, sceneID))
        {
            return;
        } 
        DebugTools.LogDetail("选择地图:" + sceneID);
        gameplayData.selectedScene = sceneID;
        UFEventCenter.BroadCast(UFGameEvent.UI_OnSceneSelect, gameplayData.selectedScene);
        UFSingleton<GameController>.Instance.EnterGameplayScene();
    }

    public void OnVehicleSelect(VehicleType vehicleType)
    {
        if (!UFSingleton<GameDataManager>.Instance.GetEntityUnlockState(EntityType.Vehicle, (int)vehicleType))
        {
            return;
        }
        VehicleType oldVehicleType = gameplayData.selectedVehicle;
        DebugTools.LogDetail("选择载具:" + vehicleType);
        gameplayData.selectedVehicle = vehicleType;
        // Listeners receive the new vehicle and then the previous one.
        UFEventCenter.BroadCast(UFGameEvent.UI_OnVehicleSelect, gameplayData.selectedVehicle, oldVehicleType);
    }

    public void OnCharacterSelect(CharacterType characterType)
    {
        if (!UFSingleton<GameDataManager>.Instance.GetEntityUnlockState(EntityType.Character, (int)characterType))
        {
            return;
        }
        CharacterType oldCharacterType = gameplayData.selectedCharacter;
        DebugTools.LogDetail("选择人物:" + characterType);
        gameplayData.selectedCharacter = characterType;
        UFEventCenter.BroadCast(UFGameEvent.UI_OnCharacterSelect, gameplayData.selectedCharacter, oldCharacterType);
    }

    public void OnPostureSelect(PostureType postureType)
    {
        // Logged at error level, unlike the other selections.
        Debug.LogError("选择姿势:" + postureType);
        gameplayData.selectedPosture = postureType;
        UFEventCenter.BroadCast(UFGameEvent.UI_OnPostureSelect, gameplayData.selectedPosture);

    }

    public void SetDefaultPosture()
    {
        // Builds the name of posture 1 for the selected vehicle and character, so Scooter and
        // Women give Scooter_Women_1; Enum.Parse throws if PostureType has no such member.
        string _postureName = gameplayData.selectedVehicle.ToString() + "_" + gameplayData.selectedCharacter.ToString() + "_1";
        PostureType _postureType = (PostureType)Enum.Parse(typeof(PostureType), _postureName);
        OnPostureSelect(_postureType);
    }

    /// <summary>
    /// The given types are used only to build the name; selectedVehicle and selectedCharacter stay
    /// unchanged.
    /// </summary>
    public void SetDefaultPosture(VehicleType vehicleType, CharacterType characterType)
    {
        string _postureName = vehicleType.ToString() + "_" + characterType.ToString() + "_1";
        PostureType _postureType = (PostureType)Enum.Parse(typeof(PostureType), _postureName);
        OnPostureSelect(_postureType);
    }

    public void LaunchStickMan(float coef)
    {
        // Stored so that the animation callback can launch later with the same strength.
        gameplayData.launchCoef = coef;
        // Animation-launched postures wait for the LaunchStickMan animation event; the game is
        // started at once in both cases.
        if(!gameplayData.animationLaunch)
        {
            _LaunchStickMan(coef);
        }

        UFSingleton<GameController>.Instance.StartGame();
    }
    void _LaunchStickMan(float coef)
    {
        // Without a vehicle, the stick man itself is launched. With one, both bodies leave
        // kinematic mode but only the vehicle receives the launch.
        if (gameplayData.selectedVehicle == VehicleType.None)
        {
            gameplayData.stickMan.SetKinematic(false);
            gameplayData.stickMan.Launch(coef);
        }
        else
        {
            gameplayData.vehicle.SetKinematic(false);
            gameplayData.stickMan.SetKinematic(false);
            gameplayData.vehicle.Launch(coef);
        }
    }
    /// <summary>
    /// Stops the imitation animation, launches with the stored coefficient, then calls
    /// SetBodyAngle(false) on the stick man.
    /// </summary>
    void AnimationCBHandler(AnimationEventType animType)
    {
        if(animType == AnimationEventType.LaunchStickMan)
        {
            UFSingleton<StickManImitate>.Instance.StopImitate();
            _LaunchStickMan(gameplayData.launchCoef);
            gameplayData.stickMan.SetBodyAngle(false);
        }
    }

    public void LaunchFromVehicle()
    {
        gameplayData.stickMan.Launch(1f);
        UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, GameState.OnVehicleLaunch);
    }

    public Vector2 GetStickManPositionInScene()
    {
        // Converts the stick man's world position into the scene's own coordinates through
        // ScenesManager.
        return ScenesManager.Instance.WorldPositionToSceneCoordinate(gameplayData.stickMan.transform.position);
    }
    public Vector3 GetStickManPosition()
    {
        return gameplayData.stickMan.transform.position;
    }

    public Vector3 GetStickManSpinePosition()
    {
        // Returns Vector3.zero when the stick man has no Spine body.
        if (gameplayData.stickMan.GetBody(BodyType.Spine.ToString()) == null)
        {
            return Vector3.zero;
        }
        return gameplayData.stickMan.GetBody(BodyType.Spine.ToString()).transform.position;
    }

    public Vector3 PredictStickManPosition(float duration)
    {
        // Delegates to the observer attached in OnNewStickManCreate, so a stick man must already
        // exist.
        return gameplayData.ob.PredictStickManPosition(duration);
    }

    public StickManBase GetStickMan()
    {
        return gameplayData.stickMan;
    }

    public Transform GetCommonContainer()
    {
        // Returns null when GameObject.Find finds no active CommonContainer object.
        if (GameObject.Find("CommonContainer"))
        {
            return GameObject.Find("CommonContainer").transform;
        }
        else return null;
    }

    /// <summary>
    /// Registers a newly created stick man. The camera follows its Spine body, which must exist; a
    /// StickManObserver is attached for scoring and prediction; and the body stays kinematic until
    /// launch.
    /// </summary>
    void OnNewStickManCreate(StickManBase stickMan)
    {
        gameplayData.stickMan = stickMan;
        gameCamera.SetTarget(stickMan.GetBody(GlobalDefine.BodyType.Spine.ToString()).transform);
        gameplayData.ob = stickMan.gameObject.AddComponent<StickManObserver>();
        gameplayData.ob.Initial(gameplayData.stickMan);
        stickMan.SetKinematic(true);
        // Posture names containing None switch to animation launch; all others launch directly.
        if (gameplayData.selectedPosture.ToString().Contains("None"))
        {
            gameplayData.animationLaunch = true;
        }
        else
        {
            gameplayData.animationLaunch = false;
        }
    }

    void OnNewVehicleCreate(VehicleBase vehicle)
    {
        gameplayData.vehicle = vehicle;
        // Held kinematic until _LaunchStickMan releases it.
        vehicle.SetKinematic(true);
    }

    /// <summary>
    /// Turns the observer's counters into per-category pairs of raw value and points, totals them,
    /// broadcasts the total as a Score event and raises the scene's best score when it is beaten.
    /// </summary>
    void UpdateCalcGameScore()
    {
        GameSettlingArgs output = new GameSettlingArgs();
        StickManStateData data = gameplayData.ob.stateData;

        // Flying points are truncated to an int, so 3.456 seconds with a FLYING factor of 10 would
        // give 34.
        output.flying = new float[] { (data.flyingTotalTime).RoundTo(2), (int)(data.flyingTotalTime * Score.FLYING) };
        output.rotation = new float[] { data.rotateTimes, data.rotateTimes * Score.ROTATION };
        output.fracture = new float[] { data.fractureTimes, data.fractureTimes * Score.FRACTURE };
        output.destroy = new float[] { data.vehicleDestroyTimes, data.vehicleDestroyTimes * Score.VEHICLE_DESTROY };


        float score = output.CalcTotalScore();
        // The score is boxed as object, and GameplayAudio unboxes it as float.
        UFEventCenter.BroadCast(UFGameEvent.GP_GameplayEvent, GameplayEvent.Score, (object)score);

        if (score > UFSingleton<GameDataManager>.Instance.GetSceneScore(gameplayData.selectedScene))
        {
            UFSingleton<GameDataManager>.Instance.OnSceneScore(gameplayData.selectedScene, score);
        }
    }

    public Dictionary<string, int> GetFractureInfo()
    {
        if(gameplayData.stickMan == null)
        {
            return null;
        }
        return gameplayData.stickMan.GetFractureInfo();
    }

    /// <summary>
    /// Repeats the score breakdown of UpdateCalcGameScore, then converts the total into coins,
    /// shows the end form with the breakdown, credits the coins and records a new scene best.
    /// </summary>
    void OnGameEnd()
    {
        UFSingleton<AudioManager>.Instance.PlayAudio("GameOver");

        GameSettlingArgs output = new GameSettlingArgs();
        StickManStateData data = gameplayData.ob.stateData;

        output.flying = new float[] { (data.flyingTotalTime).RoundTo(2), (int)(data.flyingTotalTime * Score.FLYING) };
        output.rotation = new float[] { data.rotateTimes, data.rotateTimes * Score.ROTATION };
        output.fracture = new float[] { data.fractureTimes, data.fractureTimes * Score.FRACTURE };
        output.destroy = new float[] { data.vehicleDestroyTimes, data.vehicleDestroyTimes * Score.VEHICLE_DESTROY };


        output.CalcTotalScore();
        // Coins are the total times SCORE_TO_COIN, truncated and capped at MAX_COINS; a total of
        // 1234 with a factor of 0.1 gives 123 unless the cap is lower.
        output.acquireCoins = (int)(output.totalScore * Score.SCORE_TO_COIN);
        if(output.acquireCoins > Score.MAX_COINS)
        {
            output.acquireCoins = Score.MAX_COINS;
        }
        UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.GameEndForm);
        UpdateUIFormData updateUIFormData = new UpdateUIFormData();
        updateUIFormData.uiFormName = UIFormName.GameEndForm;
        updateUIFormData.content = output;
        UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, updateUIFormData);

        UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Coins, output.acquireCoins);

        if (output.totalScore > UFSingleton<GameDataManager>.Instance.GetSceneScore(gameplayData.selectedScene))
        {
            UFSingleton<GameDataManager>.Instance.OnSceneScore(gameplayData.selectedScene, output.totalScore);
        }
    }


    void ResetData()
    {

    }
}
