/*
 * Exercises the framework's timers, UI form manager, UI animation, asset bundle loader, event
 * center, math helpers and object pool inside the running game that RunningGame provides. Time
 * moves only through EngineHost.Step and EngineHost.Run, so each assertion follows a known amount
 * of elapsed game time. Restart and SendApplicationPause imitate a new session and the app going
 * to the background. Timers and Pool reach the shared singletons, and several tests edit loaded
 * prefabs through Resources.Load before anything is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.Timer;
using UnityFramework.UI;
using Xunit;
using GameState = GlobalDefine.GameState;
using Object = UnityEngine.Object;

public class FrameworkTests : RunningGame
{
    static UFTimerManager Timers => UFSingleton<UFTimerManager>.Instance;
    static UFObjectsPool Pool => UFSingleton<UFObjectsPool>.Instance;

    [Fact]
    public void NamedTimerLoopsItsCountAsFramesStepThenIsKilled()
    {
        // Each callback is counted separately, so one tuple assertion can check how often starts,
        // loop ends and the final end have fired.
        int starts = 0, loops = 0, overs = 0;
        // A 0.5 s duration with three loops fires a start and a loop end once per loop, so all
        // three loops take 1.5 s before OnLoopsOver fires.
        Timers.CreateTimer("Blink").SetDuration(0.5f).SetLoops(3)
            .OnStart(() => starts++).OnOnceLoop(() => loops++).OnLoopsOver(() => overs++);
        // One frame is enough to start the first loop.
        EngineHost.Step();
        Assert.Equal((1, 0), (starts, loops));
        // 0.55 s passes the first loop's end at 0.5 s. That ends loop one and starts loop two.
        EngineHost.Run(0.55f);
        Assert.Equal((2, 1), (starts, loops));
        // Another 1.5 s brings the total to 2.05 s, past the third loop's end at 1.5 s. With the
        // default settings the timer is then dropped by name.
        EngineHost.Run(1.5f);
        Assert.Equal((3, 3, 1), (starts, loops, overs));
        Assert.False(Timers.ContainsTimer("Blink"));
        Assert.Null(Timers.GetTimer("Blink"));
    }

    [Fact]
    public void PersistentTimerIsSavedOnPauseAndReloadedAfterRestart()
    {
        // Both timers run for 600 s, but only Gift is marked persistent, so only Gift survives the
        // restart.
        Timers.CreateTimer("Gift").SetDuration(600).SetPersistent(true);
        Timers.CreateTimer("Toast").SetDuration(600);
        EngineHost.Run(1f);
        // Going to the background is the point at which the persistent timer is written out.
        EngineHost.SendApplicationPause(true);

        Restart();

        Assert.False(Timers.ContainsTimer("Toast"));
        UFTimer gift = Timers.GetTimer("Gift");
        Assert.True(gift.data.persistent);
        float rest = gift.GetRestTime();
        // About 1 s ran before the pause, so the restored rest lies just under 599 s. The range
        // leaves room for time passing across the restart.
        Assert.InRange(rest, 597f, 599.5f);
        EngineHost.Run(1f);
        // The reloaded timer keeps counting: one more second takes 1 s off its rest, within 0.05.
        Assert.Equal(rest - 1f, gift.GetRestTime(), 0.05f);

        // Resumed after a pause in the new session, its loop keeps its length on the new session's clock.
        EngineHost.Run(30f);
        // A pause and resume 30 s into the new session must not stretch or shrink the loop.
        EngineHost.SendApplicationPause(true);
        EngineHost.SendApplicationPause(false);
        Assert.Equal(600f, gift.GetPastTime() + gift.GetRestTime(), 0.1f);
    }

    [Fact]
    public void ZeroLengthTimerCountingOverflowResumesOverdue()
    {
        int loops = 0;
        float overflow = 0;
        // Builds a zero-length timer that repeats endlessly, does not loop by itself, is persisted
        // and reports overflow. OnOverFlow receives the overdue seconds.
        Timers.CreateTimer("Zero").SetDuration(0f).SetLoops(-1).SetAutoLoops(false).SetPersistent(true).SetOverFlow(true)
            .OnOnceLoop(() => loops++).OnOverFlow(seconds => overflow = seconds);
        EngineHost.Run(0.1f);
        EngineHost.SendApplicationPause(true);
        EngineHost.SendApplicationPause(false);
        // After the pause and resume, two loops have run and a positive number of overdue seconds
        // was reported.
        Assert.Equal(2, loops);
        Assert.True(overflow > 0);
    }

    [Fact]
    public void TimerCallbacksCreateTimersThatRun()
    {
        var thrown = new List<string>();
        // Only exception-level messages are collected, so any error thrown in the timer update
        // while callbacks add timers shows up here.
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) thrown.Add(text); };
        Application.logMessageReceived += log;
        int nexts = 0, agains = 0;
        // When First's single 0.2 s loop ends, its callback adds Next and a fresh timer under the
        // same name First while the old one is still being handled.
        Timers.CreateTimer("First").SetDuration(0.2f).OnLoopsOver(() =>
        {
            Timers.CreateTimer("Next").SetDuration(0.2f).OnLoopsOver(() => nexts++);
            Timers.CreateTimer("First").SetDuration(0.2f).OnLoopsOver(() => agains++);
        });
        EngineHost.Run(0.3f);
        Application.logMessageReceived -= log;
        Assert.Empty(thrown);
        // After 0.3 s, the name First belongs to the new timer.
        Assert.True(Timers.ContainsTimer("First"));
        EngineHost.Run(0.3f);
        // The second 0.3 s (0.6 s in total) ends both new timers, each firing once, and First is
        // gone.
        Assert.Equal((1, 1), (nexts, agains));
        Assert.False(Timers.ContainsTimer("First"));
    }

    [Fact]
    public void TimerAddSecondsTimeScaleAndFormat()
    {
        int loops = 0;
        Timers.CreateTimer("Long").SetDuration(1f).OnOnceLoop(() => loops++);
        // SetUpdate(true) lets this timer keep running while time is frozen, as the assertion
        // after the freeze shows.
        Timers.CreateTimer("Real").SetDuration(0.5f).SetUpdate(true);
        EngineHost.Step();
        // Adding 1 s to the 1 s timer one frame in leaves a rest just under 2 s.
        Timers.AddSecondsToTimer("Long", 1f);
        Assert.InRange(Timers.GetTimer("Long").GetRestTime(), 1.95f, 2.01f);

        UFSingleton<TimeManager>.Instance.FreezeTime();
        // The 0.5 s Real timer ends during the 0.6 s freeze, while Long does not advance.
        EngineHost.Run(0.6f);
        UFSingleton<TimeManager>.Instance.RecoverTime();
        Assert.False(Timers.ContainsTimer("Real"));
        // Long's rest is still just under 2 s after the freeze. So 1.9 s is not enough for a loop
        // end, and 2.1 s in total is.
        EngineHost.Run(1.9f);
        Assert.Equal(0, loops);
        EngineHost.Run(0.2f);
        Assert.Equal(1, loops);
        // 90061 s is 25 h, 1 min and 1 s (90000 + 60 + 1). Hours are not wrapped at 24.
        Assert.Equal("25:01:01", UFTimerManager.GetFormatSeconds(90061, "H:M:S"));
        // Without H, the minutes absorb the hours: 90061 / 60 = 1501 minutes with 1 s left.
        Assert.Equal("1501:01", UFTimerManager.GetFormatSeconds(90061, "M:S"));
    }

    [Fact]
    public void TimerKilledStopsAtOnceAndOneKeptStopsAfterItsLoops()
    {
        int loops = 0, keptOvers = 0;
        Timers.CreateTimer("Killed").SetDuration(0.5f).OnOnceLoop(() => loops++);
        // SetAutoKill(false) keeps the timer registered after its single loop ends.
        Timers.CreateTimer("Kept").SetDuration(0.2f).SetAutoKill(false).OnLoopsOver(() => keptOvers++);
        EngineHost.Step();
        Timers.RemoveTimer("Killed");
        // Removing a name that was never created does nothing and does not throw.
        Timers.RemoveTimer("Nothing");
        Assert.False(Timers.ContainsTimer("Killed"));

        EngineHost.Run(1f);
        // The removed timer's loop end at 0.5 s never fires.
        Assert.Equal(0, loops);
        Assert.Null(Timers.GetTimer("Killed"));
        Assert.True(Timers.ContainsTimer("Kept"));
        Assert.Equal(1, keptOvers);
    }

    [Fact]
    public void ACachedSlidingFormShownAgainOrSwitchedBackToStaysOnScreen()
    {
        // As the forms' prefabs could hold them: UI roots, the logo and the scene list cached, the scene
        // list and the menu sliding in.
        var forms = new Dictionary<UIFormName, UIFormBase>();
        // The loaded prefabs get a RectTransform, and the form component is kept for each. The
        // flags set below are then in place before any form is shown.
        foreach (UIFormName name in new[] { UIFormName.LogoForm, UIFormName.SceneForm, UIFormName.MenuForm })
        {
            GameObject prefab = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(name));
            prefab.AddComponent<RectTransform>();
            forms[name] = prefab.GetComponent<UIFormBase>();
        }
        // Gives the scene list's tips node a Text child named Number.
        new GameObject("Number", typeof(Text)).transform.SetParent(((SceneForm)forms[UIFormName.SceneForm]).tipsNode);
        forms[UIFormName.LogoForm].needToCache = true;
        forms[UIFormName.SceneForm].needToCache = true;
        forms[UIFormName.SceneForm].animationType = UIFormAnimationType.Slide;
        forms[UIFormName.MenuForm].animationType = UIFormAnimationType.Slide;
        UFUIManager ui = UFSingleton<UFUIManager>.Instance;
        ui.ShowUIForm(UIFormName.LogoForm);
        LogoForm logo = Object.FindObjectOfType<LogoForm>();
        ui.ShowUIForm(UIFormName.SceneForm);
        // 0.3 s into the scene list sliding in, the cached logo is asked for again.
        EngineHost.Run(0.3f);
        ui.ShowUIForm(UIFormName.LogoForm);
        EngineHost.Run(1f);
        // The logo ends up active and back at its resting position of zero, not left mid-slide.
        Assert.True(logo.gameObject.activeSelf);
        Assert.Equal(Vector2.zero, logo.rect.anchoredPosition);

        ui.ShowUIForm(UIFormName.SceneForm);
        EngineHost.Run(1f);
        SceneForm shown = Object.FindObjectOfType<SceneForm>();

        // Showing the form that is already on screen must leave it active.
        ui.ShowUIForm(UIFormName.SceneForm);
        EngineHost.Run(1f);
        Assert.True(shown.gameObject.activeSelf);

        // Switching to the sliding menu and back to the scene list 0.3 s later must leave the
        // scene list at zero and as the current normal form.
        ui.ShowUIForm(UIFormName.MenuForm);
        EngineHost.Run(0.3f);
        ui.ShowUIForm(UIFormName.SceneForm);
        EngineHost.Run(1f);
        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal(Vector2.zero, shown.rect.anchoredPosition);
        Assert.Equal(UIFormName.SceneForm, ui.currentNormalName);
    }

    [Fact]
    public void TransformScaleAnimationCallsBackWhenItEnds()
    {
        Transform badge = new GameObject("Badge").transform;
        bool shown = false;
        // With type 0 the animation is over within 1.1 s: it has called back and left the scale at
        // one.
        UFUIAnimation.PlayAnimation(badge, () => shown = true, 0);
        EngineHost.Run(1.1f);
        Assert.True(shown);
        Assert.Equal(Vector3.one, badge.localScale);
    }

    [Fact]
    public void FailedAssetBundleLoadsLeaveTheLoaderFreeForTheNext()
    {
        var logged = new List<(LogType, string)>();
        Application.LogCallback log = (text, stack, type) => logged.Add((type, text));
        Application.logMessageReceived += log;
        TextAsset loaded = null;
        // Two loads of the same path start in the same frame, and neither delivers an asset.
        UFSingleton<UFAssetBundleLoader>.Instance.LoadDataFromServerAssetBundle("Data/Level.txt", text => loaded = text);
        UFSingleton<UFAssetBundleLoader>.Instance.LoadDataFromServerAssetBundle("Data/Level.txt", text => loaded = text);
        EngineHost.Run(0.5f);
        Application.logMessageReceived -= log;
        Assert.Null(loaded);
        Assert.DoesNotContain(logged, entry => entry.Item1 == LogType.Exception);
        // The local bundle path is logged once per load, so the second load still ran after the
        // first one failed.
        Assert.Equal(2, logged.FindAll(entry => entry == (LogType.Log, UFAssetBundleLoader.LOCAL_ASSETBUNDLE_PATH)).Count);
    }

    [Fact]
    public void EventBusDeliversTheGameBroadcastsArgsUntilRemoved()
    {
        var heard = new List<(CurrencyType, int)>();
        var other = new List<(CurrencyType, int)>();
        // The listener is kept in a variable so the same delegate can be removed later. The inline
        // lambda added next cannot be, and it stays.
        UFEventCenter.UFEventDeliver<CurrencyType, int> listener = (type, value) => heard.Add((type, value));
        UFEventCenter.AddListener(UFGameEvent.Data_OnCurrencyChange, listener);
        UFEventCenter.AddListener<CurrencyType, int>(UFGameEvent.Data_OnCurrencyChange, (type, value) => other.Add((type, value)));

        UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Diamonds, 7);
        UFEventCenter.RemoveListener(UFGameEvent.Data_OnCurrencyChange, listener);
        UFSingleton<GameDataManager>.Instance.AddCurrency(CurrencyType.Coins, 5);

        // Only the Diamonds change reached the removed listener. The second listener heard both
        // changes.
        Assert.Equal(new[] { (CurrencyType.Diamonds, 7) }, heard);
        Assert.Equal(new[] { (CurrencyType.Diamonds, 7), (CurrencyType.Coins, 5) }, other);
    }

    [Fact]
    public void EventBusWithoutListenersOrWithWrongArgTypes()
    {
        // Broadcasting with no listener, and again after a listener has been added and removed,
        // must not throw.
        UFEventCenter.BroadCast(UFGameEvent.UI_SetFormOrder, 3);
        UFEventCenter.UFEventDeliver<int> once = value => { };
        UFEventCenter.AddListener(UFGameEvent.UI_SetFormOrder, once);
        UFEventCenter.RemoveListener(UFGameEvent.UI_SetFormOrder, once);
        UFEventCenter.BroadCast(UFGameEvent.UI_SetFormOrder, 3);

        var seen = new List<GameState>();
        // OnGameStateChange carries a GameState, so both an int broadcast and an int listener on
        // it throw InvalidCastException.
        Assert.Throws<InvalidCastException>(() => UFEventCenter.BroadCast(UFGameEvent.OnGameStateChange, 1));
        Assert.Throws<InvalidCastException>(() => UFEventCenter.AddListener<int>(UFGameEvent.OnGameStateChange, value => { }));
        UFEventCenter.AddListener<GameState>(UFGameEvent.OnGameStateChange, seen.Add);
        // StartGame broadcasts exactly one state, OnGameStart.
        UFSingleton<GameController>.Instance.StartGame();
        Assert.Equal(new[] { GameState.OnGameStart }, seen);
    }

    [Fact]
    public void MathToolsAndMatrixRules()
    {
        // Digits come out least significant first.
        Assert.Equal(new[] { 4, 3, 2, 1 }, MathTools.SplitNumber(1234));
        // A given length pads with zeros at the high end.
        Assert.Equal(new[] { 2, 4, 0, 0 }, MathTools.SplitNumber(42, 4));
        // Zero still yields one digit.
        Assert.Equal(new[] { 0 }, MathTools.SplitNumber(0));
        Assert.False(MathTools.GetResultByPercent(0));
        Assert.True(MathTools.GetResultByPercent(100));

        // Rotate turns counterclockwise by degrees: (1,0) turned by 90 gives (0,1), checked to
        // four decimal places.
        Vector2 turned = new Vector2(1, 0).Rotate(90);
        Assert.Equal(0f, turned.x, 4);
        Assert.Equal(1f, turned.y, 4);
        Matrix a = new Matrix(new float[,] { { 1, 2 }, { 3, 4 } });
        // A 2×2 matrix times a 2×1 one: 1·5 + 2·6 = 17 and 3·5 + 4·6 = 39.
        Matrix product = a * new Matrix(new float[,] { { 5 }, { 6 } });
        Assert.Equal((17f, 39f), (product[0, 0], product[1, 0]));

        int[] numbers = { 5, 3, 9, 1 };
        MathTools.Sort(numbers);
        Assert.Equal(new[] { 1, 3, 5, 9 }, numbers);
        var orders = new HashSet<string>();
        // 200 draws of the values 1 to 3 in random order must cover all 3! = 6 orderings.
        for (int i = 0; i < 200; i++)
        {
            orders.Add(string.Join(",", MathTools.GetNoRepeatRandomArray(1, 3)));
        }
        Assert.Equal(6, orders.Count);
        // C(20,10) = 184756 ways, each with probability 0.5^20 = 1/1048576.
        Assert.Equal(184756 / 1048576f, MathTools.BinaryDistrubution(20, 10, 0.5f), 5);
    }

    [Fact]
    public void InfiniteIntAddsAndPrintsMostSignificantFirst()
    {
        Assert.Equal("1234", new MathTools.InfiniteInt(1234).ToString());
        Assert.Equal("-12", new MathTools.InfiniteInt(-12).ToString());
        Assert.Equal("68", (new MathTools.InfiniteInt(25) + new MathTools.InfiniteInt(43)).ToString());
        // 999 + 7 carries through every digit into a new leading one.
        Assert.Equal("1006", (new MathTools.InfiniteInt(999) + new MathTools.InfiniteInt(7)).ToString());
        // Two negatives add their magnitudes and keep the minus sign.
        Assert.Equal("-35", (new MathTools.InfiniteInt(-12) + new MathTools.InfiniteInt(-23)).ToString());
    }

    [Fact]
    public void ArrayContainsMatchesEqualElementsOnly()
    {
        Collider2D box = new GameObject("Crate").AddComponent<BoxCollider2D>();
        // A null element before the match is passed over without failing.
        Assert.True(UnityExtension.Contains(new Collider2D[] { null, box }, box));
        Assert.False(UnityExtension.Contains(new Collider2D[] { box }, null));
        // 0L is not found in an array that holds only -1.
        Assert.False(UnityExtension.Contains(new long[] { -1 }, 0L));
    }

    [Fact]
    public void MathToolsAndMatrixEdges()
    {
        // 1000 needs four digits, so with room for three the result is 999.
        Assert.Equal(new[] { 9, 9, 9 }, MathTools.SplitNumber(1000, 3));
        Matrix column = new Matrix(new float[,] { { 1 }, { 2 } });
        // A 2×1 by 2×1 product has mismatched inner sizes and yields null.
        Assert.Null(column * column);
    }

    [Fact]
    public void PoolHandsOutReturnsAndReusesItsObjects()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/GameFx/Spark_2");
        // Caches two Spark objects built from the effect prefab.
        Pool.AddObjectToCaches("Spark", prefab, 2);

        GameObject fx = UFSingleton<FxManager>.Instance.ShowFx("Spark", new Vector3(3, 4, 0));
        Assert.True(fx.activeSelf);
        Assert.Equal(new Vector3(3, 4, 0), fx.transform.position);
        // After 3.1 s the effect has been switched off.
        EngineHost.Run(3.1f);
        Assert.False(fx.activeSelf);

        // The cached object that was never used is handed out before the one just returned.
        GameObject second = Pool.RequestObject("Spark");
        Assert.NotSame(fx, second);
        Assert.Same(fx, Pool.RequestObject("Spark"));
        // Returning an object deactivates it, and the next request gets that same object back.
        Pool.ReplaceObject(second);
        Assert.False(second.activeSelf);
        Assert.Same(second, Pool.RequestObject("Spark"));
    }

    [Fact]
    public void PoolUnknownTagsEmptyPoolsAndDoubleReturns()
    {
        // Unknown tags give null, both from the pool and from FxManager.
        Assert.Null(Pool.RequestObject("Nothing"));
        Assert.Null(UFSingleton<FxManager>.Instance.ShowFx("Nothing", Vector3.zero));

        Pool.AddObjectToCaches("Spark", Resources.Load<GameObject>("Prefabs/GameFx/Spark_2"), 1);
        GameObject first = Pool.RequestObject("Spark");
        Pool.ReplaceObject(first);
        // Returning the same object twice, or returning null, must not add entries. The one object
        // comes back once, and the next request makes a new active object.
        Pool.ReplaceObject(first);
        Pool.ReplaceObject((GameObject)null);
        Assert.Same(first, Pool.RequestObject("Spark"));
        GameObject grown = Pool.RequestObject("Spark");
        Assert.NotSame(first, grown);
        Assert.True(grown.activeSelf);

        // ResetObject deactivates both handed-out objects of the tag.
        Pool.ResetObject("Spark");
        Assert.False(first.activeSelf);
        Assert.False(grown.activeSelf);
    }

    [Fact]
    public void PoolLeavesAnEffectTakenAgainToItsNewHolder()
    {
        Pool.AddObjectToCaches("Spark", Resources.Load<GameObject>("Prefabs/GameFx/Spark_2"), 1);
        // The effect is shown, returned after 1 s and then taken again.
        GameObject fx = UFSingleton<FxManager>.Instance.ShowFx("Spark", Vector3.zero);
        EngineHost.Run(1f);
        Pool.ReplaceObject(fx);
        Assert.Same(fx, Pool.RequestObject("Spark"));
        // 3.5 s after it was first shown, past the 3.1 s after which an effect was off before, it
        // stays active for its new holder.
        EngineHost.Run(2.5f);
        Assert.True(fx.activeSelf);
    }
}
