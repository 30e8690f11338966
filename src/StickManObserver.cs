/*
 * Tracks the stick man's run while it plays. Gameplay events and per-frame physics checks update
 * counters in a `StickManStateData`, which is broadcast when the component is destroyed. The same
 * checks fire expression events, each held back by its own cooldown timer. The class also asks
 * `GameController` to start a countdown when the stick man stays slow or still, and to cancel it
 * when it speeds up again. `Initial` must supply the `StickManBase` first: until then `Update` and
 * the gameplay handler return early. `ResetData` runs on `Awake` and again on reset or replay.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Per-run counters and flight bookkeeping, written by `GameplayEventHandler` and
/// `CheckStickManState`. `ResetData` replaces the whole object rather than clearing its fields.
/// </summary>
public class StickManStateData
{
	public int fractureTimes = 0;          //骨折次数         
	public int rotateTimes = 0;            //翻转次数
	public float flyingTotalTime = 0;      //飞行时长
	public int vehicleDestroyTimes = 0;    //载具破坏次数
	public float totalRotation = 0f;       //总翻转角度 
	/// <summary>
	/// Holds last frame's `eulerAngles.z`, which is always in 0..360, so that the next frame can
	/// compute a wrapped rotation delta.
	/// </summary>
	public float prevAngleZ = 0;           //上一次翻转角度  
	public float startFlyPosY = 0;         //飞起始高度
	public Vector3 lastPosition = Vector3.zero;       //上一次位置
	/// <summary>
	/// Armed while rising, at least 1 s after the last reported peak. The first later frame that is
	/// lower than the one before it reports that earlier frame as the peak and disarms.
	/// </summary>
	public bool checkFlyHeightMax;       //检查飞行最高 
	public float lastMaxFlyTime = 0f;                //上一次飞行最高时间 
}

/// <summary>
/// 小人状态变化的检测
/// </summary>
[RequireComponent(typeof(StickManBase))]
public class StickManObserver : MonoBehaviour
{
	/// <summary>
	/// Seconds of cooldown left for each expression event type. A type may fire only when its value
	/// is at or below zero and not exactly -1. `Update` keeps lowering every value, so an idle
	/// timer keeps going further negative.
	/// </summary>
	Dictionary<GlobalDefine.ExpressionEventType, float> eventsTimer;   //时间队列

    /// <summary>
    /// Only `ResetData` assigns this, so outside readers always get the current run's object.
    /// </summary>
    public StickManStateData stateData { get; private set; }
    StickManBase stickMan;

    private float showCountDownTimer_Velocity = 0.5f;      //第一次发生碰撞就显示倒计时 0.5秒没发生移动就显示
	private float showCountDownTimer_Distance = 3f;        //距离距离接近范围内3秒无动作显示倒计时
	/// <summary>
	/// Head position from the last sampled frame, not the previous frame. It starts at
	/// `Vector3.zero`, so the first sample measures travel from the origin.
	/// </summary>
	Vector3 lastFrameHeadPosition;

    /// <summary>
    /// Set when the head-distance countdown fires. While it is true, speeding up cannot cancel the
    /// countdown; only `ResetData` clears it.
    /// </summary>
    bool forceEnd = false;

    #region Common

    void Awake() 
	{
        // Creates `stateData` before any handler can write to it.
        ResetData();
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.AddListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);

        //初始化时间队列
        eventsTimer = new Dictionary<GlobalDefine.ExpressionEventType, float>();
		// Adds one entry per enum value, starting at 0, so every event type can fire the first
		// time. Without an entry, `OnTriggerExpressionEvent` rejects the type.
		foreach (GlobalDefine.ExpressionEventType type in System.Enum.GetValues(typeof(GlobalDefine.ExpressionEventType))) 
		{
			eventsTimer.Add (type, 0);
		}
	}

    void OnDestroy() 
	{
        // Broadcasts the final stats before the listeners are removed.
        UFEventCenter.BroadCast<StickManStateData>(UFGameEvent.GP_StickManStateData, this.stateData);
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.RemoveListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
    }

    /// <summary>
    /// Until this is called, `stickMan` is null, and both `Update` and `GameplayEventHandler` do
    /// nothing.
    /// </summary>
    public void Initial(StickManBase _stickMan)
    {
        stickMan = _stickMan;
    }

    private void GameStateHandler(GlobalDefine.GameState gameState)
    {
        if(gameState == GlobalDefine.GameState.OnReset || gameState == GlobalDefine.GameState.OnReplay)
        {
            ResetData();
        }
        else if (gameState == GlobalDefine.GameState.OnGameStart)
        {
            
        }
    }

    private void GameplayEventHandler(GlobalDefine.GameplayEvent eventType, object arg)
    {
        if(stickMan == null)
        {
            return;
        }
        switch (eventType)
        {
            case GlobalDefine.GameplayEvent.Explosion:           //爆炸接近
                // `StickManUtils.Explosion` broadcasts this event with its Vector3 position as the
                // argument. Only blasts within 10 world units react.
                Vector3 pos = (Vector3)arg;
                float dis = Vector3.Distance(pos, stickMan.transform.position);
                if(dis < 10f)
                {
                    OnTriggerExpressionEvent(GlobalDefine.ExpressionEventType.MeetExolosion);
                }
                break;
            case GlobalDefine.GameplayEvent.VehicleJointBroken:   //载具分离
                OnTriggerExpressionEvent(GlobalDefine.ExpressionEventType.VehicleCrash);
                // The counter increases even when the expression is still on cooldown and does not
                // fire.
                stateData.vehicleDestroyTimes++;
                break;
            // 包括头
            case GlobalDefine.GameplayEvent.StickManFracture:   //骨折
                OnTriggerExpressionEvent(GlobalDefine.ExpressionEventType.Fracture);
                stateData.fractureTimes++;
                break;
            // 不包括头
            case GlobalDefine.GameplayEvent.StickManInjury:      //受伤
                OnTriggerExpressionEvent(GlobalDefine.ExpressionEventType.Injure);
                break;
            case GlobalDefine.GameplayEvent.StickManState:      //状态变化
                // For this event the argument must be a `StickManState`. Only the change to
                // `Flying` is handled.
                GlobalDefine.StickManState state = (GlobalDefine.StickManState)arg;
                if(state == GlobalDefine.StickManState.Flying)
                {
                    OnTriggerExpressionEvent(GlobalDefine.ExpressionEventType.Flying);
                    // Every flight height in `CheckStickManState` is measured from this y.
                    stateData.startFlyPosY = stickMan.transform.position.y;
                }
                break;
        }
    }

    /// <summary>
    /// Leaves `eventsTimer` and `lastFrameHeadPosition` as they are; only the stats and the
    /// countdown state restart.
    /// </summary>
    public void ResetData()
    {
        stateData = new StickManStateData();
        showCountDownTimer_Velocity = 0.5f;
        showCountDownTimer_Distance = 3f;
        forceEnd = false;
    }

    void Update() 
	{
        if(stickMan == null)
        {
            return;
        }

		//刷新计时器
		if(eventsTimer != null)
        {
			// Walks the dictionary by position. Each step lowers one timer by this frame's time.
			for(int i = 0; i < eventsTimer.Count; i++)
            {
				if(eventsTimer.ContainsKey(eventsTimer.ElementAt(i).Key))
                {
					eventsTimer[eventsTimer.ElementAt(i).Key] -= Time.deltaTime;
				}
			}
		}

		//倒计时检测
		if (UFSingleton<GameplayManager>.Instance.IsFormalGameplaying ()) 
		{
            // Below 2 units/s the stick man counts as stopped; after 0.5 s of unbroken slowness
            // the countdown starts, and moving again resets the timer.
            if(stickMan.GetRigidBody().velocity.magnitude < 2f)
            {
                // While the stick man stays slow, the timer is not reset here, so `CountDown` is
                // called again every frame after it reaches zero.
                showCountDownTimer_Velocity -= Time.deltaTime; //0.5秒载具没动起来 显示倒计时
                if (showCountDownTimer_Velocity <= 0)
                {
                    UFSingleton<GameController>.Instance.CountDown();
                }
            }
            else
            {
                showCountDownTimer_Velocity = 0.5f;
            }

            Transform headTran = stickMan.GetBody("Head").transform;
            if (headTran != null)
            {  
                // Sampled every 10th frame, so the distance is head travel over 10 frames and the
                // time of those 10 frames is subtracted.
                if(Time.frameCount % 10 == 0)
                {  
                    // Measures head travel since the last sample, 10 frames ago.
                    float distance = Vector3.Distance(lastFrameHeadPosition, headTran.position);
                    if (distance < 0.5f)
                    {
                        // At 60 fps, deltaTime is about 0.0167, so each sample removes about
                        // 0.167. Three seconds then take about 18 samples, which is 180 frames,
                        // roughly 3 s.
                        showCountDownTimer_Distance -= Time.deltaTime * 10;
                        if (showCountDownTimer_Distance < 0)
                        {
                            UFSingleton<GameController>.Instance.CountDown();
                            forceEnd = true;
                        }
                    }
                    else
                    {
                        // Moving 0.5 units or more within a sample restarts the full 3 s.
                        showCountDownTimer_Distance = 3f;
                    }

                    // Updated only on sampled frames, so the next comparison spans the next 10
                    // frames.
                    lastFrameHeadPosition = headTran.position;
                }

            }
		}
		else //如果正在倒计时
        {
            // This runs when formal play is not active. If a countdown started by low speed is
            // running, going faster than 2 units/s cancels it and restarts the speed timer.
            if(UFSingleton<GameController>.Instance.gameState == GlobalDefine.GameState.CountDown && !forceEnd)
            {
                if (stickMan.GetRigidBody().velocity.magnitude > 2f)
                {
                    UFSingleton<GameController>.Instance.RecoverFromCountDown();
                    showCountDownTimer_Velocity = 0.5f;
                }
            }
        }

		// Runs every frame while `IsGamePlaying` is true, whatever the countdown branches above
		// did.
		if(UFSingleton<GameController>.Instance.IsGamePlaying())
        {
			CheckStickManState ();
		}
	}
    
    /// <summary>
    /// Straight-line extrapolation with no gravity. For example, position (0,0,0), velocity (4,2)
    /// and duration 0.5 give (2,1,0).
    /// </summary>
    public Vector3 PredictStickManPosition(float duration)
    {
        return stickMan.transform.position + stickMan.GetRigidBody().velocity.ToVector3() * duration;
    }

    void CheckStickManState()
    {
        // Both speed checks may call the trigger every frame; the event cooldown limits how often
        // they fire.
        if(stickMan.GetRigidBody().velocity.magnitude > 20f)
        {
            OnTriggerExpressionEvent(GlobalDefine.ExpressionEventType.HighSpeed);
        }

        // Fires when falling faster than 5 units/s downward.
        if (stickMan.GetRigidBody().velocity.y < -5)
        {
            OnTriggerExpressionEvent(GlobalDefine.ExpressionEventType.FallingDown);
        }

        if (stickMan.stickManState == GlobalDefine.StickManState.Flying)
        {
            stateData.flyingTotalTime += Time.deltaTime;
            float currentY = stickMan.transform.position.y;
            // Height is 10 times the world-unit rise above the flight start. For example, start y
            // 2 and current y 55 give 530, so `FlyHeight` is broadcast on every frame that stays
            // above 500.
            float height = (currentY - stateData.startFlyPosY)*10;
            if (height > 500)
            {
                UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.FlyHeight, height);
            }
            if(stateData.checkFlyHeightMax && currentY < stateData.lastPosition.y)
            {
                // For example, last frame y 30 with start y 2 reports 280 as the peak.
                float top = (stateData.lastPosition.y - stateData.startFlyPosY)*10;
                UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.FlyHeightMax, top);
                stateData.checkFlyHeightMax = false;
                stateData.lastMaxFlyTime = Time.time;
            }
            // `lastMaxFlyTime` starts at 0, so the first flight arms once Time.time is past 1 s
            // and the stick man is rising.
            if(Time.time - stateData.lastMaxFlyTime > 1f && currentY > stateData.lastPosition.y)
            {
                stateData.checkFlyHeightMax = true;
            }
        }

        // Wraps the change into -180..180 so that crossing 0/360 is not counted as a near-full
        // turn. For example, 350 to 10 gives -340, which becomes +20.
        float diff = stickMan.transform.eulerAngles.z - stateData.prevAngleZ;
        if(diff > 180)
        {
            diff -= 360;
        }
        if(diff < -180)
        {
            diff += 360;
        }
        stateData.totalRotation += diff;
        // One full turn in either direction counts once. The total then restarts at 0, so any
        // overshoot past 360 is dropped.
        if (Mathf.Abs(stateData.totalRotation) > 360f)
        {
            stateData.rotateTimes++;
            stateData.totalRotation = 0;
            OnTriggerExpressionEvent(GlobalDefine.ExpressionEventType.RotateCircle);   //转圈
            UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.Rotation, null); 
            UFSingleton<AudioManager>.Instance.PlayAudio("GetScore");
        }

        // Stored after the rotation and flight checks so that the next frame compares against this
        // frame.
        stateData.prevAngleZ = stickMan.transform.eulerAngles.z;
        stateData.lastPosition = stickMan.transform.position;
    }

	/// <summary>
	/// Single gate for all expression events. It broadcasts only when the type's cooldown has run
	/// out, then restarts that cooldown from `ExpressionEventInterval.intervals`.
	/// </summary>
	void OnTriggerExpressionEvent(GlobalDefine.ExpressionEventType eventType)
    {
        if (eventsTimer == null)
        {
			return;
		}

		if (!eventsTimer.ContainsKey (eventType) || eventsTimer [eventType] == -1 || eventsTimer [eventType] > 0) 
		{
			return;
		}

		UFEventCenter.BroadCast<GlobalDefine.ExpressionEventType> (UFGameEvent.GP_ExpressionEvent, eventType);
		
		eventsTimer[eventType] = GlobalDefine.ExpressionEventInterval.intervals[eventType];
	}

	#endregion
}
