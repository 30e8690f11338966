/*
 * Provides named, looping countdown timers driven by the UFTimerManager singleton's Update, which
 * advances each registered UFTimer every frame. Each UFTimer keeps its state in a TimerData:
 * start, current and end seconds on Unity's clock, plus a wall-clock loopOverDate marking when the
 * current loop ends. Timers made through CreateTimer are registered at once and started at the end
 * of the frame, after the caller's chained setup calls. Removals are queued and applied after all
 * timers have updated. Persistent timers are written to PlayerPrefs as JSON on pause and destroy,
 * and read back on Awake and resume, where Start continues them from loopOverDate.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityFramework.Timer
{
    /// <summary>
    /// The object serialized with LitJson, holding persistent timers' data keyed by timer name.
    /// </summary>
    public class TimerDataForSave
    {
        public Dictionary<string, TimerData> timersDic = new Dictionary<string, TimerData>();
    }

    public class TimerData
    {
        public String timerName;
        public Boolean persistent;  //永久的
        public Boolean firstLoop;  //首轮
        public Boolean countFirstTime; //首轮计时
        public Boolean autoNextLoop;  //自动下一轮
        public Boolean autoKill;  //自动销毁
        public Boolean ignoreTimeScale;  //忽略timeScale
        public Boolean countOverFlowTime; //超出时间计入下一轮
        public Boolean running;

        /// <summary>
        /// -1 means endless. Otherwise it counts the loops still to start and is decremented by
        /// each RestartTimer.
        /// </summary>
        public Int32 loopTimes;  //循环次数

        public Double duration;        //持续时间

        /// <summary>
        /// startTime, endTime and currentTime are seconds on Time.realtimeSinceStartup for
        /// persistent timers and on Time.time otherwise.
        /// </summary>
        public Double startTime;//开始时间
        public Double endTime;//结束时间
        public Double currentTime;//当前时间

        public Double timeSpeed;  //时间流速，一秒相当于多少时间

        /// <summary>
        /// Wall-clock end of the running loop. ContinueTimer compares it with DateTime.Now, so time
        /// spent paused or closed still counts.
        /// </summary>
        public DateTime loopOverDate;  //当前轮终止时间

        public Double overFlowTime;

        public TimerData()
        {
            // Every TimerData construction takes a fresh index from GetIndexTimerName, even when a
            // name is assigned right afterwards.
            timerName = UFTimerManager.GetIndexTimerName();
            loopTimes = 1;
            firstLoop = true;
            persistent = false;

            ignoreTimeScale = false;
            countFirstTime = true;
            autoNextLoop = true;
            autoKill = true;
        }
    }
    public class UFTimer
    {
        public TimerData data;
        System.Action onStart;
        System.Action onPause;
        System.Action onUpdate;
        System.Action onOnceLoop;
        System.Action onLoopsOver;
        System.Action<float> onOverFlow;

        public UFTimer()
        {
            data = new TimerData();
        }
        public UFTimer(TimerData _data)
        {
            data = _data;
        }

        /// <summary>
        /// Converts an absolute end time into a duration counted from now. The timer is not
        /// registered with the manager here.
        /// </summary>
        public UFTimer(string _timerName, DateTime _endTime, Int32 _loopTimes, Boolean _countFirstTime, Boolean _autoNextLoop, Boolean _ignoreTimeScale)
        {
            data = new TimerData();
            if (_timerName == string.Empty)
            {
                _timerName = UFTimerManager.GetIndexTimerName();
            }
            data.timerName = _timerName;
            var deltaTime = _endTime - DateTime.Now;
            data.duration = (float)deltaTime.TotalSeconds;
            data.loopTimes = _loopTimes;
            data.countFirstTime = _countFirstTime;
            data.autoNextLoop = _autoNextLoop;
            data.ignoreTimeScale = _ignoreTimeScale;
            data.firstLoop = true;
        }
        public bool Ready()
        {
            // True once the loop's end is reached, because GetRestTime clamps negative remainders
            // to 0.
            return GetRestTime() == 0;
        }
        public float GetRestTime()
        {
            return Mathf.Max(0, (float)(data.endTime - data.currentTime));
        }
        public String GetRestTimeInFormat(String format = "H:M:S")
        {
            var timeSpan = TimeSpan.FromSeconds(GetRestTime());
            return UFTimerManager.GetFormatSeconds(timeSpan.TotalSeconds, format);
        }
        public float GetPastTime()
        {
            return Mathf.Max(0, (float)(data.currentTime - data.startTime));
        }
        public String GetPastTimeInFormat(String format = "H:M:S")
        {
            var timeSpan = TimeSpan.FromSeconds(GetPastTime());
            return UFTimerManager.GetFormatSeconds(timeSpan.TotalSeconds, format);
        }
        public float progress
        {
            get
            {

                // Fraction of the loop elapsed. For example, start 10, end 70 and current 25 gives
                // 15/60 = 0.25, clamped into 0 to 1.
                var p = (float)((data.currentTime - data.startTime) / (data.endTime - data.startTime));
                p = Mathf.Clamp01(p);
                return p;
            }
        }
        public UFTimer SetName(String timerName)
        {
            data.timerName = timerName;
            return this;
        }
        public UFTimer SetDuration(float duration)
        {
            data.duration = duration;
            return this;
        }
        public UFTimer SetDuration(DateTime endDataTime)
        {
            var deltaTime = endDataTime - DateTime.Now;
            data.duration = deltaTime.TotalSeconds;
            return this;
        }
        public UFTimer SetLoops(Int32 loopTimes)
        {
            data.loopTimes = loopTimes;
            return this;
        }
        public UFTimer SetAutoLoops(Boolean autoNextLoop)
        {
            data.autoNextLoop = autoNextLoop;
            return this;
        }
        public UFTimer SetAutoKill(Boolean autoKill)
        {
            data.autoKill = autoKill;
            return this;
        }
        public UFTimer SetUpdate(Boolean ignoreTimeScale)
        {
            data.ignoreTimeScale = ignoreTimeScale;
            return this;
        }
        public UFTimer SetPersistent(Boolean persistent)
        {
            data.persistent = persistent;
            return this;
        }
        public UFTimer SetOverFlow(Boolean countOverFlowTime)
        {
            data.countOverFlowTime = countOverFlowTime;
            return this;
        }

        public UFTimer OnStart(System.Action _onStart)
        {
            onStart = _onStart;
            return this;
        }
        public UFTimer OnUpdate(System.Action _onUpdate)
        {
            onUpdate = _onUpdate;
            return this;
        }
        public UFTimer OnOnceLoop(System.Action _onOnceLoop)
        {
            onOnceLoop = _onOnceLoop;
            return this;
        }
        public UFTimer OnLoopsOver(System.Action _onLoopsOver)
        {
            onLoopsOver = _onLoopsOver;
            return this;
        }
        public UFTimer OnOverFlow(System.Action<float> _onOverFlow)
        {
            onOverFlow = _onOverFlow;
            return this;
        }
        public void ClearEvent()
        {
            onStart = null;
            onUpdate = null;
            onPause = null;
            onOnceLoop = null;
            onLoopsOver = null;
            onOverFlow = null;
        }

        /// <summary>
        /// The first call either begins a counted loop, or, with countFirstTime off, counts a loop
        /// as already over. Later calls, such as after loading saved data, resume from loopOverDate
        /// instead.
        /// </summary>
        public UFTimer Start()
        {
            if (data.firstLoop)
            {
                if (data.countFirstTime)
                {
                    RestartTimer();
                }
                else
                {
                    TimeOver();
                }
                data.firstLoop = false;
            }
            else
            {
                ContinueTimer();
            }
            return this;
        }
        //load from local
        void ContinueTimer()
        {
            var deltaTime = data.loopOverDate - DateTime.Now;
            var restTime = (float)deltaTime.TotalSeconds;
            // Trace, with duration 60 and the end passed 150 s ago: TimeOver fires onOnceLoop and
            // may start a fresh 60 s loop. With countOverFlowTime set, the loop fires twice more
            // (150 to 90 to 30), and AddSeconds(-30) leaves the new loop ending in 30 s.
            // onOverFlow then receives 30.
            if (restTime < 0)
            {
                TimeOver();
                var over = -restTime;
                if (data.countOverFlowTime)
                {
                    while (data.duration > 0 && over > data.duration)
                    {
                        onOnceLoop?.Invoke();
                        over -= (float)data.duration;
                    }
                    AddSeconds(-over);
                }
                onOverFlow?.Invoke(over);
            }
            else
            {
                data.running = true;

                // startTime moves with endTime onto this session's clock, so the loop keeps its
                // length and the time already past.
                if (data.persistent)
                {
                    data.currentTime = Time.realtimeSinceStartup;
                    data.startTime += Time.realtimeSinceStartup + restTime - data.endTime;
                    data.endTime = Time.realtimeSinceStartup + restTime;
                }
                else
                {
                    data.currentTime = Time.time;
                    data.startTime += Time.time + restTime - data.endTime;
                    data.endTime = Time.time + restTime;
                }
                onStart?.Invoke();
            }
        }
        /// <summary>
        /// Starts the next loop. If the count is used up, it stops, queues removal when autoKill is
        /// set and fires onLoopsOver instead, so a timer the callback creates by the same name is new.
        /// </summary>
        public void RestartTimer()
        {
            // With the default loopTimes of 1, the first call starts a loop and drops the count to
            // 0. When that loop ends, TimeOver calls back here and the timer finishes, so N gives
            // N loops.
            if (data.loopTimes != -1) //不是无限轮
            {
                if (data.loopTimes <= 0) //完成
                {
                    data.running = false;
                    if (data.autoKill)
                    {
                        UFTimerManager.Instance.RemoveTimer(data.timerName);
                    }
                    onLoopsOver?.Invoke();
                    return;
                }
            }
            data.loopOverDate = DateTime.Now.AddSeconds(data.duration);
            data.running = true;

            if (data.persistent)
            {
                data.startTime = Time.realtimeSinceStartup;
                data.currentTime = Time.realtimeSinceStartup;
                data.endTime = Time.realtimeSinceStartup + data.duration;
            }
            else
            {
                // currentTime is reset rather than carried over, so any overshoot from the last
                // frame of the previous loop is dropped.
                data.startTime = Time.time;
                data.currentTime = Time.time;
                data.endTime = Time.time + data.duration;
            }

            if (data.loopTimes != -1)
            {
                data.loopTimes--;
            }
            onStart?.Invoke();
        }
        public void UpdateTimer()
        {
            if (!data.running)
            {
                return;
            }
            // The clock chosen at restart only sets the base values; from here on currentTime
            // grows by the frame delta, scaled or unscaled.
            if (data.ignoreTimeScale)
            {
                data.currentTime += Time.unscaledDeltaTime;
            }
            else
            {
                data.currentTime += Time.deltaTime;
            }
            if (data.currentTime >= data.endTime)
            {
                TimeOver();
            }
            else
            {
                onUpdate?.Invoke();
            }
        }
        void TimeOver()
        {
            // onOnceLoop fires before the next loop starts, so inside the callback loopTimes still
            // holds the count from before the decrement.
            onOnceLoop?.Invoke();
            if (data.autoNextLoop)
            {
                RestartTimer();
            }
            else
            {
                data.running = false;
            }
        }
        /// <summary>
        /// Moves both the wall-clock end and the session end, so the change survives saving.
        /// startTime is unchanged, so progress rescales over the new length, and a negative value
        /// shortens the loop.
        /// </summary>
        public void AddSeconds(float seconds)
        {
            data.loopOverDate = data.loopOverDate.AddSeconds(seconds);
            data.endTime += seconds;
        }
    }
    public class UFTimerManager : UFSingleton<UFTimerManager>
    {
        Dictionary<string, UFTimer> timerList = new Dictionary<string, UFTimer>();
        /// <summary>
        /// Removals wait until after the update loop; RestartTimer can call RemoveTimer during
        /// it.
        /// </summary>
        public List<string> toRemovedList = new List<string>();

        /// <summary>
        /// PlayerPrefs key under which the JSON of all persistent timers is stored.
        /// </summary>
        const string TIMERS_DATA_SAVE_STRING = "UFTimersData";
        TimerDataForSave timersData;

        /// <summary>
        /// Shared by all instances and post-incremented, so the first generated name is
        /// UnnamedTimer0.
        /// </summary>
        private static Int32 unnameTimerIndex = 0;

        /// <summary>
        /// Number of registered timers at the start of the latest Update, after the previous
        /// frame's removals were applied.
        /// </summary>
        public int timerNum;

        /// <summary>
        /// Set only when a pause has saved, so resuming reloads only data written by that pause.
        /// </summary>
        static bool NEED_READ;

        void Awake()
        {
            ReadDataFromLocal();
        }
        void ReadDataFromLocal()
        {
            // Empty or malformed stored text falls through to an empty TimerDataForSave, whether
            // LitJson throws or returns null.
            String data = PlayerPrefs.GetString(TIMERS_DATA_SAVE_STRING, string.Empty);
            try
            {
                timersData = JsonMapper.ToObject<TimerDataForSave>(data);
            }
            catch
            {
                Debug.LogError("格式错误:" + data);
                timersData = null;
            }
            if (timersData == null)
            {
                timersData = new TimerDataForSave();
            }
            // Timers are matched by data.timerName, not by the dictionary key. A new name is only
            // added, not started. An existing one gets the loaded data and is started again, which
            // goes through ContinueTimer when firstLoop is already false.
            foreach (var timer in timersData.timersDic)
            {
                Debug.Log("读取计时器:" + timer.Key);
                UFTimer loadedTimer = new UFTimer(timer.Value);
                if (!timerList.ContainsKey(loadedTimer.data.timerName))
                {
                    timerList.Add(loadedTimer.data.timerName, loadedTimer);
                }
                else
                {
                    timerList[loadedTimer.data.timerName].data = timer.Value;
                    timerList[loadedTimer.data.timerName].Start();
                }
            }
        }
        public Boolean ContainsTimer(string timerName)
        {
            // A name queued for removal counts as absent, so CreateTimer(name) builds a fresh
            // timer instead of reusing the dying one.
            if (toRemovedList.Contains(timerName))
            {
                return false;
            }
            return timerList.ContainsKey(timerName);
        }
        public UFTimer CreateTimer()
        {
            UFTimer timer = new UFTimer();
            OnTimerCreate(timer);
            return timer;
        }
        /// <summary>
        /// Reuses an existing timer of that name, which is then started again, or resumed, at the
        /// end of the frame. A timer queued for removal is replaced by a new one, which stays.
        /// </summary>
        public UFTimer CreateTimer(String timerName)
        {
            UFTimer timer = GetTimer(timerName);
            if (!ContainsTimer(timerName))
            {
                // Dropping the pending removal keeps the end-of-Update sweep from deleting the
                // replacement under the same name.
                toRemovedList.RemoveAll(name => name == timerName);
                timer = new UFTimer();
                timer.data.timerName = timerName;
                timerList[timerName] = timer;
            }
            OnTimerCreate(timer);
            return timer;
        }
        public UFTimer CreateTimer(float duration)
        {
            UFTimer timer = new UFTimer();
            timer.data.duration = duration;
            OnTimerCreate(timer);
            return timer;
        }

        //不是脚本没挂载在激活GameObject上无法使用协程
        IEnumerator IEnum_StartTimer(UFTimer timer)
        {
            // Waiting until the end of the frame lets the caller chain Set and On calls on the
            // returned timer before Start reads them.
            yield return new WaitForEndOfFrame();
            timer.Start();
        }
        void OnTimerCreate(UFTimer timer)
        {
            if (timer == null)
            {
                return;
            }
            // A timer is registered only when its name is free. It is started either way.
            if (!timerList.ContainsKey(timer.data.timerName))
            {
                timerList.Add(timer.data.timerName, timer);
            }
            StartCoroutine(IEnum_StartTimer(timer));
        }

        public void RemoveTimer(string timerName)
        {
            // Only registered names are queued. A name queued twice is harmless, because
            // Dictionary.Remove on a missing key returns false.
            if (timerList.ContainsKey(timerName))
            {
                toRemovedList.Add(timerName);
            }
        }
        public void RestartTimer(string timerName)
        {
            // Acts immediately rather than at the end of the frame. It starts the next loop, using
            // up one count, or finishes the timer if the count is spent.
            UFTimer timer;
            if (timerList.TryGetValue(timerName, out timer))
            {
                timer.RestartTimer();
            }
            else
            {
                Debug.LogError("指定的计时器不存在:" + timerName);
            }
        }

        public UFTimer GetTimer(string timerName)
        {
            UFTimer timer;
            // Unlike ContainsTimer, this still returns a timer that is queued for removal.
            if (timerList.TryGetValue(timerName, out timer))
            {
                return timer;
            }
            return null;
        }

        public void AddSecondsToTimer(string timerName, float seconds)
        {
            UFTimer timer;
            // Unknown names are ignored.
            if (timerList.TryGetValue(timerName, out timer))
            {
                timer.AddSeconds(seconds);
            }
        }
        void Update()
        {
            timerNum = timerList.Count;
            // A copy, so a callback may create timers while they update.
            foreach (var timer in new List<UFTimer>(timerList.Values))
            {
                timer.UpdateTimer();
            }
            // Applied after every timer has updated, so a removal queued by a callback in this
            // frame takes effect before the next frame.
            if (toRemovedList.Count != 0)
            {
                for (int i = 0; i < toRemovedList.Count; i++)
                {
                    timerList.Remove(toRemovedList[i]);
                }
                toRemovedList.Clear();
            }
        }

        public static string GetIndexTimerName()
        {
            return "UnnamedTimer" + (unnameTimerIndex++);
        }
        public static string GetFormatSeconds(double seconds, string format)
        {
            // The format is only checked for the letters D, H, M and S; parts always come out in
            // D:H:M:S order. An omitted larger unit carries into the next one shown: 3725 s with
            // "M:S" gives 62:05, and 90000 s with "H:M:S" gives 25:00:00.
            var timeSpan = TimeSpan.FromSeconds(seconds);
            string resaultString = string.Empty;
            Int32 carryTimes = 0;

            if (format.Contains("D"))
            {
                resaultString += timeSpan.Days.ToString();
                resaultString += ":";
            }
            else
            {
                carryTimes = timeSpan.Days * 24;
            }

            if (format.Contains("H"))
            {
                resaultString += (timeSpan.Hours + carryTimes).ToString("D2");
                resaultString += ":";
                carryTimes = 0;
            }
            else
            {
                carryTimes = (carryTimes + timeSpan.Hours) * 60;
            }

            if (format.Contains("M"))
            {
                resaultString += (timeSpan.Minutes + carryTimes).ToString("D2");
                resaultString += ":";
                carryTimes = 0;
            }
            else
            {
                carryTimes = (carryTimes + timeSpan.Minutes) * 60;
            }

            // Seconds are never carried further, so a format without S drops the remaining
            // seconds.
            if (format.Contains("S"))
            {
                resaultString += (timeSpan.Seconds + carryTimes).ToString("D2");
                resaultString += ":";
                carryTimes = 0;
            }
            // Removes the trailing colon added after the last part.
            resaultString = resaultString.Remove(resaultString.Length - 1, 1);
            return resaultString;
        }

        void SaveDataToLocal()
        {
            // Built fresh each time, so only timers persistent at this moment overwrite the stored
            // set. Callbacks are UFTimer fields, not TimerData fields, so they are not saved and
            // must be attached again after a reload.
            TimerDataForSave _timersData = new TimerDataForSave();
            foreach (var timer in timerList)
            {
                if (!timer.Value.data.persistent) continue;
                _timersData.timersDic.Add(timer.Key, timer.Value.data);
                Debug.Log("保存计时器:" + timer.Key);
            }
            string data = JsonMapper.ToJson(_timersData);
            PlayerPrefs.SetString(TIMERS_DATA_SAVE_STRING, data);
            PlayerPrefs.Save();
        }
        void OnApplicationPause(Boolean pause)
        {
            if (pause)
            {
                // Saving on pause and reloading on resume lets running persistent timers catch up
                // through ContinueTimer by the wall-clock time spent in the background.
                SaveDataToLocal();
                NEED_READ = true;
            }
            else if (NEED_READ)
            {
                ReadDataFromLocal();
            }
        }
        void OnDestroy()
        {
            SaveDataToLocal();
        }
    }
}
