/*
 * Drives slow motion and pausing through Time.timeScale. SlowTime arms a countdown that Update
 * runs in unscaled time, mapping its progress through slowCurve to a time scale. Pause and resume
 * game states freeze time and restore it, carrying any unfinished slow motion across the pause.
 */
using UnityEngine;
using UnityFramework;

public class TimeManager : UFSingleton<TimeManager>
{
    public float slowDuration; //单次SlowTime的长度
    public AnimationCurve slowCurve;

    float slowTimer;    //时间流动控制参数,大于0减,否则时间正常流动.
    float slowTimerSaved;
    readonly float FIXED_DELTA_TIME = 0.02f;

    void Awake()
    {
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
    }

    void GameStateHandler(GlobalDefine.GameState gameState)
    {
        switch (gameState)
        {
            case GlobalDefine.GameState.OnGamePause:
                FreezeTime();
                break;
            case GlobalDefine.GameState.OnGameResume:
                RecoverTime();
                break;
            case GlobalDefine.GameState.OnReplay:
            case GlobalDefine.GameState.OnReset:
                ResetData();
                break;
        }
    }

    void Initial()
    {
        slowTimer = 0;
        RecoverTime();
    }

    void Update()
    {
        if (slowTimer > 0)
        {
            slowTimer -= Time.unscaledDeltaTime;
            Time.timeScale = GetTimeScale(slowDuration, slowTimer);
            // Scaling the fixed step with timeScale keeps physics stepping at the same real-time
            // rate, 50 steps per second at the 0.02 base.
            Time.fixedDeltaTime = Time.timeScale * FIXED_DELTA_TIME;
            if (slowTimer <= 0)
            {
                RecoverTime();
            }
        }
    }


    float GetTimeScale(float duration, float currentTime)
    {
        if (slowCurve == null)
        {
            return 1f;
        }
        // Progress runs from 0 to 1 as the timer drains: with slowDuration 2 and 1.5 seconds left,
        // the curve is read at 0.25. A timer longer than slowDuration reads 0 until it drops below
        // slowDuration.
        float curveTime = (1 - Mathf.Clamp01(currentTime / duration));
        return Mathf.Clamp01(slowCurve.Evaluate(curveTime));
    }

    public void SlowTime(float duration)
    {
        if (duration <= 0f)
        {
            return;
        }
        // Keeps the longer of the remaining and requested times, so a shorter request never cuts
        // an active slow motion short.
        slowTimer = Mathf.Max(slowTimer, duration);
    }

    public void FreezeTime()
    {
        slowTimerSaved = slowTimer;
        // A value of -1 stops Update from counting down while time is frozen.
        slowTimer = -1f;
        Time.timeScale = (0f);
        Time.fixedDeltaTime = (FIXED_DELTA_TIME);
    }

    public void RecoverTime()
    {
        // Taken once: the end of the continued slow motion calls this again, and must not restart it.
        slowTimer = slowTimerSaved;
        slowTimerSaved = 0f;
        Time.timeScale = (1f);
        Time.fixedDeltaTime = (FIXED_DELTA_TIME);
    }

    void ResetData()
    {
        Time.timeScale = (1f);
        Time.fixedDeltaTime = (FIXED_DELTA_TIME);
        slowTimer = 0f;
    }
}
