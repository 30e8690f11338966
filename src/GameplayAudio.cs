/*
 * Plays a score sound each time the broadcast gameplay score passes another 100-point step, and
 * restarts that count when the game is reset or replayed.
 */
using UnityEngine;
using static GlobalDefine;
public class GameplayAudio : MonoBehaviour
{
    private float lastAudioScore;
    private float scoreInterval = 100f;
    void Awake()
    {
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.AddListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.RemoveListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
    }

    void GameplayEventHandler(GameplayEvent gameplayEvent, object value)
    {
        if(gameplayEvent == GameplayEvent.Score)
        {
            // The value is unboxed as float, so the Score event must carry a boxed float.
            float score = (float)value;
            // Plays once for each whole interval passed. Starting from lastAudioScore 0, a score
            // of 250 plays twice and leaves it at 200; a later 320 plays once more and moves it to
            // 300.
            while(score - scoreInterval >= lastAudioScore)
            {
                UFSingleton<AudioManager>.Instance.PlayAudio("GetScore2");
                lastAudioScore += scoreInterval;
            }
        }
    }
    void GameStateHandler(GlobalDefine.GameState gameState)
    {
        if (gameState == GlobalDefine.GameState.OnReset || gameState == GlobalDefine.GameState.OnReplay)
        {
            ResetData();
        }
    }

    void ResetData()
    {
        lastAudioScore = 0f;
    }
}
