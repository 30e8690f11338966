/*
 * Forwards game events to Umeng analytics through SDKBinding. Awake subscribes four handlers and
 * OnDestroy removes the same four, so any handler added to one list must be added to the other.
 * Entering gameplay or replaying starts a level, ending or quitting finishes it, and resets and
 * unlocks are counted. On each pause callback, play time is reported in 5-second buckets together
 * with a level derived from it.
 */
using UnityEngine;

public class GameAnalystic : MonoBehaviour
{
    private void Awake()
    {
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.AddListener<int>(UFGameEvent.Data_OnSceneUnlock, SceneUnlockHandler);
        UFEventCenter.AddListener<GlobalDefine.VehicleType>(UFGameEvent.Data_OnVehicleUnlock, VehicleUnlockHandler);
        UFEventCenter.AddListener<GlobalDefine.CharacterType>(UFGameEvent.Data_OnCharacterUnlock, CharacterUnlockHandler);
    }
    private void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.RemoveListener<int>(UFGameEvent.Data_OnSceneUnlock, SceneUnlockHandler);
        UFEventCenter.RemoveListener<GlobalDefine.VehicleType>(UFGameEvent.Data_OnVehicleUnlock, VehicleUnlockHandler);
        UFEventCenter.RemoveListener<GlobalDefine.CharacterType>(UFGameEvent.Data_OnCharacterUnlock, CharacterUnlockHandler);
    }

    private void GameStateHandler(GlobalDefine.GameState gameState)
    {
        // Start and finish both build the key from the current selectedScene, e.g. "Level_3", so
        // they pair up only if the scene is unchanged in between.
        if (gameState == GlobalDefine.GameState.OnEnterGameplayScene || gameState == GlobalDefine.GameState.OnReplay)
        {
            string key = "Level_"+ UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene.ToString();
            Singleton<SDKBinding>.Instance.Analystic_StartLevel(AnalysticSDKType.Umeng, key);
        }
        else if (gameState == GlobalDefine.GameState.OnGameEnd || gameState == GlobalDefine.GameState.OnQuit)
        {
            string key = "Level_" + UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene.ToString();
            Singleton<SDKBinding>.Instance.Analystic_FinishLevel(AnalysticSDKType.Umeng, key);
        }

        // OnReset matches neither earlier branch, so this separate check only adds the reset
        // count.
        if (gameState == GlobalDefine.GameState.OnReset)
        {
            Singleton<SDKBinding>.Instance.Analystic_EventCount(AnalysticSDKType.Umeng, "Reset");
        }
    }

    /// <summary>
    /// The ID is sent as the event's string value, so each scene is counted separately.
    /// </summary>
    private void SceneUnlockHandler(int sceneID)
    {
        Singleton<SDKBinding>.Instance.Analystic_EventCount(AnalysticSDKType.Umeng,"MapUnlock",sceneID.ToString());
    }

    private void VehicleUnlockHandler(GlobalDefine.VehicleType vehicleType)
    {
        Singleton<SDKBinding>.Instance.Analystic_EventCount(AnalysticSDKType.Umeng, "VehicleUnlock", vehicleType.ToString());
    }

    private void CharacterUnlockHandler(GlobalDefine.CharacterType characterType)
    {
        Singleton<SDKBinding>.Instance.Analystic_EventCount(AnalysticSDKType.Umeng, "CharacterUnlock", characterType.ToString());
    }

    private int TimeToPlayerLevel(float seconds)
    {
        // Seconds are truncated before dividing; anything under 60 gives level 0.
        int min = (int)seconds / 60;
        // Square root of whole minutes, truncated: 3600 s gives 60 min, sqrt(60) ≈ 7.75, level 7.
        return (int)Mathf.Pow(min, 0.5f);
    }

    private void OnApplicationPause(bool state)
    {
        // Unity calls this with true on pause and false on resume; state is ignored, so both send
        // the report.
        int time = (int)Time.realtimeSinceStartup;
        //5s为区间 意味着每5s会统计一次<区间值,0>
        time = (time/5) * 5;
        Singleton<SDKBinding>.Instance.Analystic_EventCount(AnalysticSDKType.Umeng, "GameplayDuration",time.ToString());

        int level = TimeToPlayerLevel(time);
        Singleton<SDKBinding>.Instance.Analystic_PlayerLevel(AnalysticSDKType.Umeng, level);
    }

}
