/*
 * Plays the game end to end through its buttons, frames and restarts: sharing, settings that
 * persist, the tutorial, a full round of scene 1, combos, scene objects, the countdown, the radar,
 * the tuning panel, debug keys, settlement, stars and postures. Static helpers add to the loaded
 * prefabs the children the game looks up by name, and PlaySceneOne walks from the menu to a
 * launched stick man. Physics does not run, so Send, Collide and EachFrame deliver the triggers,
 * collisions and motion it would, while EndRound and Settle end a round on set figures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Destructible2D;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;
using Xunit;
using GameState = GlobalDefine.GameState;

public class PlayTests : RunningGame
{
    static GameDataManager Data => UFSingleton<GameDataManager>.Instance;
    static AudioManager Audio => UFSingleton<AudioManager>.Instance;

    static MenuForm Menu => UnityEngine.Object.FindObjectOfType<MenuForm>();

    // The settings popup's vibration and video buttons show an On or an Off child.
    static SettingForm OpenSettings()
    {
        // The On and Off children go onto the loaded prefab before the menu button opens the
        // popup.
        SettingForm form = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.SettingForm)).GetComponent<SettingForm>();
        foreach (Button button in new[] { form.button_Vibration, form.button_Videotape })
        {
            new GameObject("On").transform.SetParent(button.transform, false);
            new GameObject("Off").transform.SetParent(button.transform, false);
        }
        Menu.button_Setting.onClick.Invoke();
        EngineHost.Run(1f);
        // Returns the popup instance on screen, not the prefab.
        return UnityEngine.Object.FindObjectOfType<SettingForm>();
    }

    [Fact]
    public void MenuShareReachesTheShareService()
    {
        // Counting from the requests already made keeps the check independent of earlier taps.
        int before = ShareManager.Requests.Count;
        Menu.button_Share.onClick.Invoke();
        Assert.Equal(before + 1, ShareManager.Requests.Count);
        // The tap adds one request, of the Webpage type.
        Assert.Equal(ShareContentType.Webpage, ShareManager.Requests[before]);
    }

    [Fact]
    public void SettingsKeepVolumesAndVibrationAcrossARestart()
    {
        SettingForm settings = OpenSettings();
        settings.slider_Music.value = 0.3f;
        settings.slider_Sound.value = 0.6f;
        // Records vibration before the toggle, because after the restart the On child must show
        // the opposite.
        bool vibration = PlayerSettingData.OpenCamVibration;
        settings.button_Vibration.onClick.Invoke();
        Restart();

        settings = OpenSettings();
        Assert.Equal((0.3f, 0.6f), (Audio.musicVolume, Audio.soundVolume));
        // The restored volumes reach the audio manager, both sliders and the Music AudioSource.
        Assert.Equal((0.3f, 0.6f), (settings.slider_Music.value, settings.slider_Sound.value));
        Assert.Equal(0.3f, Audio.transform.Find("Music").GetComponent<AudioSource>().volume);
        Assert.Equal(!vibration, settings.button_Vibration.transform.Find("On").gameObject.activeSelf);
    }

    [Fact]
    public void MusicAndSoundSwitchedOffStayOffAfterARestart()
    {
        Audio.SetMusicState(false);
        Audio.SetSoundState(false);
        Restart();
        Assert.False(Audio.musicOn || Audio.soundOn);
        // Music that was switched off comes back after the restart as a muted Music AudioSource.
        Assert.True(Audio.transform.Find("Music").GetComponent<AudioSource>().mute);
    }

    // The scene list as its prefabs lay it out: the scroller's pages under Content/Center, a card per
    // scene with its locked and unlocked faces, and star slots.
    static void SceneListContent()
    {
        GameObject form = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.SceneForm));
        SceneForm sceneForm = form.GetComponent<SceneForm>();
        // The scroller is moved under the form's Content/Center node, keeping its local layout.
        sceneForm.sceneScroller.transform.SetParent(Child(form, "Content/Center"), false);
        Child(sceneForm.sceneScroller.gameObject, "Content");
        Child(sceneForm.tipsNode.gameObject, "Count", typeof(Text));
        GameObject card = Resources.Load<SceneUnit>("Prefabs/UI/SceneUnit").gameObject;
        foreach (string state in new[] { "LockState", "UnlockState" })
        {
            Child(card, state + "/Bottom", typeof(Image));
            Child(card, state + "/Bottom/Name", typeof(Text));
        }
        Child(card, "LockState/Cost");
        GameObject star = Resources.Load<GameObject>("Prefabs/UI/StarUnit");
        Child(star, "Active");
        Child(star, "Disactive");
    }

    [Fact]
    public void TutorialStartsOnTheSceneListAndGoesOnInTheTutorialSceneOnlyWhileAtItsFirstUnit()
    {
        SceneListContent();
        // The first Start opens the scene list with the tutorial running, the global block active
        // and the first tip shown.
        Menu.button_Start.onClick.Invoke();
        EngineHost.Run(1f);
        TutorialTipPage tip = UnityEngine.Object.FindObjectOfType<TutorialTipPage>();
        Assert.True(UFSingleton<TutorialManager>.Instance.isTutorialing);
        Assert.True(GameObject.Find("RootCanvas/GlobalBlock").activeSelf && tip.gameObject.activeInHierarchy);
        Assert.Equal(UFSingleton<UFLocalization>.Instance.GetLocalizationText("Tutorial_0_0"), tip.descriptionText.text);

        // Tapping the highlighted card ends unit 0 and enters the tutorial scene, where unit 1 starts.
        RoundContent(0);
        Button card = GameObject.Find("SceneUnit_0/selectButton").GetComponent<Button>();
        // The tap runs inside one stepped frame through FrameUpdate and is unhooked right after,
        // so it happens exactly once.
        Action tap = card.onClick.Invoke;
        EngineHost.FrameUpdate += tap;
        EngineHost.Step();
        EngineHost.FrameUpdate -= tap;
        EngineHost.Run(1f);
        // Progress 1 means unit 0 is done.
        Assert.Equal(1, TutorialManager.TutorialProgress);
        Assert.True(UFSingleton<TutorialManager>.Instance.isTutorialing && tip.gameObject.activeInHierarchy);
        Assert.Equal(UFSingleton<UFLocalization>.Instance.GetLocalizationText("Tutorial_1_0"), tip.descriptionText.text);

        // Progress -1 marks the tutorial as finished, so after the restart Start just opens the
        // scene list.
        PlayerPrefs.SetInt("TutorialProgress", -1);
        PlayerPrefs.Save();
        Restart();
        SceneListContent();
        Menu.button_Start.onClick.Invoke();
        EngineHost.Run(1f);
        Assert.False(UFSingleton<TutorialManager>.Instance.isTutorialing);
        Assert.Equal(UIFormName.SceneForm, UFSingleton<UFUIManager>.Instance.currentNormalName);
    }

    [Fact]
    public void TutorialTipTakesDecimalDataAsWrittenUnderACommaDecimalLocale()
    {
        SceneListContent();
        TutorialStepUnit step = UFSingleton<TutorialManager>.Instance.tutorialData.tutorialList[0].stepList[0];
        (step.startDelay, step.textOffset, step.tipAreaSize, step.tipPosition) = ("0.5", "0.5,-260.5", "100.5,40.5", "10.5,20.5");
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The step's numbers are written with dots. Under de-DE the comma is the decimal mark, so
        // parsing by the current culture would misread them.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Menu.button_Start.onClick.Invoke();
            EngineHost.Run(2f);
        }
        finally
        {
            // Restored in finally, so the tests that follow keep the original culture.
            CultureInfo.CurrentCulture = culture;
        }
        TutorialTipPage tip = UnityEngine.Object.FindObjectOfType<TutorialTipPage>();
        // The tip area is placed at tipPosition, (10.5, 20.5).
        Assert.Equal(new Vector2(10.5f, 20.5f), tip.tipArea.anchoredPosition);
        // The text goes to tipPosition plus textOffset: (10.5 + 0.5, 20.5 - 260.5) = (11, -240).
        Assert.Equal(new Vector2(11f, -240f), tip.textArea.anchoredPosition);
        // The area's size is tipAreaSize plus 20 on each axis: (100.5 + 20, 40.5 + 20).
        Assert.Equal(new Vector2(120.5f, 60.5f), tip.tipArea.sizeDelta);
    }

    // Each part of the settlement popup shows a Value and a Score.
    static void GameEndContent()
    {
        GameEndForm endForm = Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.GameEndForm)).GetComponent<GameEndForm>();
        foreach (Transform part in new[] { endForm.part_Flying, endForm.part_Rotation, endForm.part_Fracture, endForm.part_Destroy })
        {
            Child(part.gameObject, "Value", typeof(Text));
            Child(part.gameObject, "Score", typeof(Text));
        }
    }

    // Scene 1 entered from the menu's scene list past the tutorial, with a round's content and what
    // content adds to the prefabs; then, after beforeLaunch, the start button held 0.5 s and let go and
    // what the physics engine sends as the stick man leaves the ground.
    static GameplayForm PlaySceneOne(Action content, Action<GameplayForm> beforeLaunch = null)
    {
        // The finished-tutorial progress is saved before the restart, so Start leads to the scene
        // list.
        PlayerPrefs.SetInt("TutorialProgress", -1);
        PlayerPrefs.Save();
        Restart();
        SceneListContent();
        RoundContent(1);
        GameEndContent();
        Child(Resources.Load<GameObject>(UFUIDefine.GetUIFormPath(UIFormName.GameplayForm)).GetComponent<GameplayForm>().startButton.gameObject, "Icon");
        // content runs after the prefabs are filled in and before anything is shown, so its
        // changes and listeners are in place for the whole round.
        content();

        Menu.button_Start.onClick.Invoke();
        EngineHost.Run(1f);
        // Taps the scene list's card for scene 1. Single fails the test unless exactly one such
        // card exists.
        UnityEngine.Object.FindObjectsOfType<SceneUnit>().Single(card => card.sceneID == 1).selectButton.onClick.Invoke();
        EngineHost.Run(1f);
        GameplayForm play = UnityEngine.Object.FindObjectOfType<GameplayForm>();
        beforeLaunch?.Invoke(play);
        // Both pointer calls get null event data, and the 0.5 s between them is the hold.
        play.startButton.OnPointerDown(null);
        EngineHost.Run(0.5f);
        play.startButton.OnPointerUp(null);
        // A collider tagged Ground goes to the stick man's trigger-exit handler, as when he leaves
        // the ground.
        GameObject ground = new GameObject("Ground", typeof(BoxCollider2D)) { tag = "Ground" };
        Send(UFSingleton<GameplayManager>.Instance.GetStickMan(), "OnTriggerExit2D", ground);
        return play;
    }

    // A trigger message as the physics engine sends it to a script, for the collider of other.
    static void Send<T>(T script, string message, GameObject other)
    {
        // GetMethod on typeof(T), with NonPublic and Instance, finds the handler declared on T.
        // The collider of other is its one argument.
        typeof(T).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(script, new object[] { other.GetComponent<Collider2D>() });
    }

    [Fact]
    public void ARoundPlayedFromTheSceneListEndsByItselfAndPaysItsScore()
    {
        var logged = new List<string>();
        // Exceptions are recorded from content onward, once the round's own setup begins.
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) logged.Add(text + stack); };
        var heard = new List<GameState>();
        PlaySceneOne(() =>
        {
            Application.logMessageReceived += log;
            UFEventCenter.AddListener<GameState>(UFGameEvent.OnGameStateChange, heard.Add);
        });
        // 7 s after the launch, the round has ended by itself.
        EngineHost.Run(7f);
        Application.logMessageReceived -= log;

        Assert.Empty(logged);
        Assert.Equal(GameState.GameEnd, UFSingleton<GameController>.Instance.gameState);
        GameEndForm endForm = UnityEngine.Object.FindObjectOfType<GameEndForm>();
        int coins = Data.GetCurrencyNumber(CurrencyType.Coins);
        // The coins paid lie between 30 and 666. 666 is the cap seen in the settlement test.
        Assert.InRange(coins, 30, 666);
        // The end popup shows the scene's saved score, and the coins with a plus sign.
        Assert.Equal((((int)Data.GetSceneScore(1)).ToString(), "+" + coins), (endForm.text_TotalScore.text, endForm.text_Coins.text));
        Assert.Contains("StartLevel Level_1", AnalysticManager.Events);
        // The states in the order the round passed through them, from entering the scene to the
        // end.
        Assert.Equal(new[] { GameState.OnEnterGameplayScene, GameState.WaitForLaunch, GameState.OnStickManExitVehicle,
            GameState.OnStartButtonClick, GameState.OnGameStart, GameState.OnCountDown, GameState.OnGameEnd }, heard);
    }

    // What the physics engine would give each frame: the stick man turned by degrees, or moved by a step.
    static void EachFrame(float seconds, float degrees, Vector3 step)
    {
        Transform stickMan = UFSingleton<GameplayManager>.Instance.GetStickMan().transform;
        // The turn and the step are applied once per frame for the given seconds, then unhooked.
        Action move = () => { stickMan.eulerAngles += new Vector3(0, 0, degrees); stickMan.position += step; };
        EngineHost.FrameUpdate += move;
        EngineHost.Run(seconds);
        EngineHost.FrameUpdate -= move;
    }

    [Fact]
    public void FlipsInFlightMakeAComboThatEndsTwoSecondsAfterTheLastOne()
    {
        var heard = new List<(GlobalDefine.GameplayEvent, object)>();
        PlaySceneOne(() =>
        {
            // The gameplay form's combo page, with a Text on each tally.
            ComboPage page = Resources.Load<ComboPage>("Prefabs/UI/ComboPage");
            page.transform.SetParent(Resources.Load<GameplayForm>(UFUIDefine.GetUIFormPath(UIFormName.GameplayForm)).transform, false);
            foreach (Transform info in page.comboInfos)
            {
                Child(info.gameObject, "Text", typeof(Text));
            }
        });
        UFEventCenter.AddListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, (type, arg) => heard.Add((type, arg)));
        // Turning 12 degrees a frame for 2 s gives the three flips asserted below. The next 2 s
        // without turning end the combo.
        EachFrame(2f, 12, Vector3.zero);
        EngineHost.Run(2f);

        // Other gameplay events heard during the round are filtered out before the comparison.
        GlobalDefine.GameplayEvent[] kinds = { GlobalDefine.GameplayEvent.Rotation, GlobalDefine.GameplayEvent.Combo, GlobalDefine.GameplayEvent.MaxCombo };
        // The page counts a flip while the flip is being told, so its combo is heard first.
        Assert.Equal(new (GlobalDefine.GameplayEvent, object)[] {
            (GlobalDefine.GameplayEvent.Combo, 1), (GlobalDefine.GameplayEvent.Rotation, null), (GlobalDefine.GameplayEvent.Combo, 2), (GlobalDefine.GameplayEvent.Rotation, null),
            (GlobalDefine.GameplayEvent.Combo, 3), (GlobalDefine.GameplayEvent.Rotation, null), (GlobalDefine.GameplayEvent.MaxCombo, 3) },
            heard.Where(e => kinds.Contains(e.Item1)));
        // The combo page's first tally reads Flip*3.
        Assert.Equal("Flip*3", UnityEngine.Object.FindObjectOfType<ComboPage>().comboInfos[0].GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void ABoxGloveSetOffInFlightPunchesTheHeadAndBreaksIt()
    {
        var heard = new List<object>();
        GameObject head = null;
        PlaySceneOne(() =>
        {
            // Scene 1 holds a box glove; its prefab has the trigger area and the glove; the head has a collider.
            GameObject scene = Resources.Load<GameObject>("Prefabs/Scenes/Scene_1");
            SceneObjectHolder holder = Child(scene, "Layer_3/Holder_BoxGloveInStage_1", typeof(SceneObjectHolder)).GetComponent<SceneObjectHolder>();
            (holder._type, holder.data) = ("BoxGloveInStage", new SceneObjectData { id = 1 });
            GameObject box = Resources.Load<SceneObjectTrigger_BoxGloveInStage>(GlobalDefine.PrefabPath.SCENE_OBJECT + "BoxGloveInStage").gameObject;
            Child(box, "TriggerArea", typeof(BoxCollider2D), typeof(TriggerArea2D));
            Child(box, "Glove", typeof(BoxCollider2D), typeof(BoxGlove));
            Child(Resources.Load<GameObject>("Prefabs/Vehicles/None/Women/None_Women_1"), "Body/Head", typeof(BoxCollider2D));
        }, play =>
        {
            UFEventCenter.AddListener<SceneObjectType, object>(UFGameEvent.GP_OnSceneObjectActive, (type, obj) => heard.Add(type));
            UFEventCenter.AddListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, (type, arg) => heard.Add(type));
            UFEventCenter.AddListener<GlobalDefine.ExpressionEventType>(UFGameEvent.GP_ExpressionEvent, type => heard.Add(type));
            head = UFSingleton<GameplayManager>.Instance.GetStickMan().GetBody("Head").gameObject;
            // Before the launch, the trigger area meeting the head sets nothing off.
            Send(UnityEngine.Object.FindObjectOfType<TriggerArea2D>(), "OnTriggerEnter2D", head);
            Assert.Empty(heard);
        });
        BoxGlove glove = UnityEngine.Object.FindObjectOfType<BoxGlove>();
        // The glove spawned from the holder carries a force of 1250.
        Assert.Equal(1250f, glove.force);
        heard.Clear();
        // After the launch, the head enters the trigger area and then the glove. That sets off the
        // glove, a fracture expression and two gameplay events, in this order.
        Send(UnityEngine.Object.FindObjectOfType<TriggerArea2D>(), "OnTriggerEnter2D", head);
        Send(glove, "OnTriggerEnter2D", head);
        Assert.Equal(new object[] { SceneObjectType.BoxGloveInStage, GlobalDefine.ExpressionEventType.Fracture, GlobalDefine.GameplayEvent.StickManFracture, GlobalDefine.GameplayEvent.HitByBoxGlove }, heard);
        // The settlement counts one fracture.
        Assert.Equal(1f, Settle().fracture[0]);
    }

    // A collision as the physics engine reports it to area: other hits it at speed.
    static void Collide(CollisionArea2D area, GameObject other, float speed)
    {
        // The relative velocity is speed units along x, so a larger speed is a harder hit.
        Collision2D collision = new Collision2D(other.GetComponent<Collider2D>(), area.GetComponent<Collider2D>(), Vector2.right * speed);
        // Invokes the area's private collision handler the way the physics engine would.
        typeof(CollisionArea2D).GetMethod("OnCollisionEnter2D", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(area, new object[] { collision });
    }

    [Fact]
    public void SceneObjectsOfARoundBlowUpOnAHardHitFlyAtTheirSpeedAndAreRebuiltOnReset()
    {
        var logged = new List<string>();
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) logged.Add(text + stack); };
        PlaySceneOne(() =>
        {
            // Scene 1 holds a bangalore, a bomber and a breakable wall in a passage without a Container.
            GameObject scene = Resources.Load<GameObject>("Prefabs/Scenes/Scene_1");
            foreach (string type in new[] { "Bangalore", "Bomber" })
            {
                SceneObjectHolder holder = Child(scene, "Layer_3/Holder_" + type + "_1", typeof(SceneObjectHolder)).GetComponent<SceneObjectHolder>();
                (holder._type, holder.data) = (type, new SceneObjectData { id = 1 });
            }
            // Their prefabs' bodies.
            GameObject bangalorePrefab = Resources.Load<SceneObjectCollision_Bangalore>(GlobalDefine.PrefabPath.SCENE_OBJECT + "Bangalore").gameObject;
            bangalorePrefab.AddComponent<Rigidbody2D>();
            Child(bangalorePrefab, "Body", typeof(BoxCollider2D), typeof(CollisionArea2D));
            GameObject bomberPrefab = Resources.Load<SceneObjectActive_Bomber>(GlobalDefine.PrefabPath.SCENE_OBJECT + "Bomber").gameObject;
            bomberPrefab.AddComponent<Rigidbody2D>();
            bomberPrefab.AddComponent<BoxCollider2D>();
            Child(scene, "Layer_3/Passage", typeof(HiddenPassage_Destructible));
            Child(scene, "Layer_3/Passage/Content/Wall", typeof(BoxCollider2D), typeof(D2dDestructible));
            Application.logMessageReceived += log;
        });

        // A light touch leaves the bangalore; a hard hit sets it off.
        SceneObjectCollision_Bangalore bangalore = UnityEngine.Object.FindObjectOfType<SceneObjectCollision_Bangalore>();
        CollisionArea2D area = bangalore.GetComponentInChildren<CollisionArea2D>();
        GameObject rock = new GameObject("Rock", typeof(BoxCollider2D), typeof(Rigidbody2D));
        // Speed 1 is the light touch and 10 the hard hit. Each is followed by a frame, so a
        // destroy takes effect before the check.
        Collide(area, rock, 1);
        EngineHost.Step();
        Assert.True(bangalore != null);
        Collide(area, rock, 10);
        EngineHost.Step();
        Assert.True(bangalore == null);

        // The bomber flies 4 units a second.
        Transform bomber = UnityEngine.Object.FindObjectOfType<SceneObjectActive_Bomber>().transform;
        float x = bomber.position.x;
        EngineHost.Run(0.5f);
        // 4 units a second for 0.5 s is 2 units along x, checked to three places.
        Assert.Equal(2f, Mathf.Abs(bomber.position.x - x), 3);

        // The wall splits; a reset puts a whole one in its place and keeps a hidden copy.
        HiddenPassage_Destructible passage = UnityEngine.Object.FindObjectOfType<HiddenPassage_Destructible>();
        D2dDestructible wall = passage.GetComponentInChildren<D2dDestructible>();
        // Raises the split with the wall as its only piece.
        wall.OnEndSplit.Invoke(new List<D2dDestructible> { wall });
        // The reset destroys the split wall and leaves one active wall and one inactive copy under
        // the passage.
        UFSingleton<GameController>.Instance.ResetGame();
        EngineHost.Step();
        Application.logMessageReceived -= log;
        Assert.Empty(logged);
        Assert.True(wall == null);
        Assert.Equal(new[] { true, false }, passage.GetComponentsInChildren<D2dDestructible>(true).Select(d => d.gameObject.activeSelf));
    }

    [Fact]
    public void TheCountdownStartsAfterHalfASecondSlowInARowOrThreeSecondsOfAStillHead()
    {
        PlaySceneOne(() => { });
        Rigidbody2D body = UFSingleton<GameplayManager>.Instance.GetStickMan().GetRigidBody();
        // The speed physics would give the stick man for a while; his head stays where it is.
        Func<float, float, GameState> move = (speed, seconds) =>
        {
            body.velocity = new Vector2(speed, 0);
            EngineHost.Run(seconds);
            return UFSingleton<GameController>.Instance.gameState;
        };
        // Formal play starts 3 s after the game does; two short slow spells don't add up.
        move(5, 3.1f);
        // After 3.1 s at speed 5 come 0.3 s slow, 0.1 s fast and 0.3 s slow. Neither slow spell
        // reaches the 0.5 s in the test's name.
        move(0, 0.3f);
        move(5, 0.1f);
        Assert.Equal(GameState.GamePlaying, move(0, 0.3f));
        // Speed stays at 5, so only the still head can start the countdown. It does so between 1.5
        // s and 2.5 s after the last slow spell.
        Assert.Equal(GameState.GamePlaying, move(5, 1.5f));
        Assert.Equal(GameState.CountDown, move(5, 1f));
    }

    [Fact]
    public void ANewFlightHeightIsAnnouncedAndTheRadarIsSlidAwayAndBackAsSaved()
    {
        PlaySceneOne(() =>
        {
            // The gameplay form's radar: the map's corners, the button's arrow and the banner's text.
            RadarPage radar = Resources.Load<RadarPage>("Prefabs/UI/RadarPage");
            radar.transform.SetParent(Resources.Load<GameplayForm>(UFUIDefine.GetUIFormPath(UIFormName.GameplayForm)).transform, false);
            Child(radar.sceneImage.gameObject, "LeftBottom");
            Child(radar.sceneImage.gameObject, "RightTop").GetComponent<RectTransform>().anchoredPosition = new Vector2(280, 100);
            Child(radar.radarButton.gameObject, "Image");
            Child(radar.heightInfo.gameObject, "Text", typeof(Text));
        });
        RadarPage page = UnityEngine.Object.FindObjectOfType<RadarPage>();
        // Rises one unit a frame for 1 s.
        EachFrame(1f, 0, Vector3.up);
        // It starts falling; the next frame sees the top.
        EachFrame(0.01f, 0, Vector3.down);
        EngineHost.Step();
        // The top height is announced, and the scene's height achievement completes.
        Assert.Equal("New height: 600 m", page.heightInfo.GetComponentInChildren<Text>().text);
        Assert.True(UFSingleton<AchievementManager>.Instance.GetAchievement(GlobalDefine.AchievementType.SingleLevelFlyHeight, 1).IsComplete());

        page.radarButton.onClick.Invoke();
        EngineHost.Run(0.5f);
        // The first tap slides the radar left by the map's width and saves radarOn as 0.
        Assert.Equal(new Vector2(-page.sceneImage.rectTransform.sizeDelta.x, 0), page.radarGo.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(0, PlayerPrefs.GetInt("radarOn"));
        page.radarButton.onClick.Invoke();
        EngineHost.Run(0.5f);
        // A second tap slides it back to zero and saves 1.
        Assert.Equal(Vector2.zero, page.radarGo.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(1, PlayerPrefs.GetInt("radarOn"));
    }

    [Fact]
    public void TheTuningPanelSetsTheLaunchForceTheImitatedJumpLaunchesWith()
    {
        PlaySceneOne(() =>
        {
            // An InputField under each of the panel's nodes.
            InlineAdjustForm panel = Resources.Load<InlineAdjustForm>(UFUIDefine.GetUIFormPath(UIFormName.InlineAdjustForm));
            // Every public Transform field of the panel is a node that needs an InputField.
            foreach (FieldInfo node in typeof(InlineAdjustForm).GetFields().Where(field => field.FieldType == typeof(Transform)))
            {
                Child(((Transform)node.GetValue(panel)).gameObject, "InputField", typeof(InputField));
            }
        }, play =>
        {
            play.inlineAdjustButton.onClick.Invoke();
            EngineHost.Run(1f);
            InlineAdjustForm panel = UnityEngine.Object.FindObjectOfType<InlineAdjustForm>();
            Func<Transform, InputField> field = node => node.GetComponentInChildren<InputField>();
            // The fields start at the launch force's 20 and 8.
            Assert.Equal(("20", "8"), (field(panel.force_h).text, field(panel.force_v).text));
            (field(panel.force_h).text, field(panel.force_v).text, field(panel.shake_time_y).text) = ("40", "10", "abc");
            // Tapping the popup mask closes the panel and applies the fields. The shake time's y
            // field holds "abc", which is not a number.
            GameObject.Find("RootCanvas/Popup/UIMask").GetComponent<Button>().onClick.Invoke();
            EngineHost.Run(1f);
            // The force becomes (40,10,0), and the shake time's y ends as 0.
            Assert.Equal((new Vector3(40, 10, 0), new Vector3(.5f, 0, .5f)), (GlobalDefine.GameConfig.LAUNCH_FORCE, GlobalDefine.GameConfig.SHAKE_CAMERA_TIME));
        });

        // The Jump clip's keyframe.
        UnityEngine.Object.FindObjectOfType<AnimationCBHandler>().AnimationCB(0);
        // The frame after the keyframe applies the launch to the spine.
        EngineHost.Step();
        Vector2 velocity = UFSingleton<GameplayManager>.Instance.GetStickMan().GetBody("Spine")._rigidbody.velocity;
        Assert.True(velocity.y > 0);
        // The launch goes upward with x/y = 40/10 = 4, the ratio of the tuned force.
        Assert.Equal(4f, velocity.x / velocity.y, 3);
    }

    [Fact]
    public void DebugKeysAddCurrencyAndTempUnlockTheFirstVehicle()
    {
        var unlocked = new List<(GlobalDefine.EntityType, int, bool)>();
        UFEventCenter.AddListener<GlobalDefine.EntityType, int, bool>(UFGameEvent.Data_EntityTempUnlock, (type, id, state) => unlocked.Add((type, id, state)));
        // F4 sets the coins to 1000000 and the diamonds to 10000.
        EngineHost.PressKey(KeyCode.F4);
        EngineHost.Step();
        Assert.Equal((1000000, 10000), (Data.GetCurrencyNumber(CurrencyType.Coins), Data.GetCurrencyNumber(CurrencyType.Diamonds)));

        // F5 temp-unlocks vehicle 1 and broadcasts that once.
        EngineHost.PressKey(KeyCode.F5);
        EngineHost.Run(0.1f);
        Assert.Equal(new[] { (GlobalDefine.EntityType.Vehicle, 1, true) }, unlocked);
        Assert.True(Data.GetTempUnlockState(GlobalDefine.EntityType.Vehicle, 1));
    }

    // A round ends on what the stick man's observer measured in flight; physics isn't here, so the test sets it.
    static GameSettlingArgs EndRound(float flying, int rotations, int fractures, int wrecks)
    {
        GameplayManager play = UFSingleton<GameplayManager>.Instance;
        // A bare stick man whose observer the gameplay data reads. Its state data is filled with
        // the figures to settle.
        GameObject stickMan = new GameObject("StickMan");
        stickMan.AddComponent<StickManHumanoid>();
        play.gameplayData.ob = stickMan.AddComponent<StickManObserver>();
        StickManStateData state = play.gameplayData.ob.stateData;
        (state.flyingTotalTime, state.rotateTimes, state.fractureTimes, state.vehicleDestroyTimes) = (flying, rotations, fractures, wrecks);
        GameSettlingArgs settled = Settle();
        // Unity's Destroy is deferred, so a frame is stepped to finish it before the next round.
        UnityEngine.Object.Destroy(stickMan);
        EngineHost.Step();
        return settled;
    }

    // The game ended now, and the settlement it hands the end popup.
    static GameSettlingArgs Settle()
    {
        GameSettlingArgs settled = null;
        // Only GameSettlingArgs content replaces settled. Other form updates leave it as it was.
        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, data => settled = data.content as GameSettlingArgs ?? settled);
        // settled is read right after EndGame, so the settlement has to be broadcast before
        // EndGame returns.
        UFSingleton<GameController>.Instance.EndGame();
        return settled;
    }

    [Fact]
    public void RoundSettlementScoresEachPartPaysCappedCoinsAndKeepsTheBest()
    {
        GameEndContent();
        // Scene 1 is the scene that is scored.
        UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene = 1;
        GameSettlingArgs first = EndRound(10, 20, 30, 40);
        // Each part is a pair of measured value and score: 10 s of flying scores 2960, 20
        // rotations 7900, 30 fractures 2940 and 40 wrecks 7880.
        Assert.Equal(new[] { 10f, 2960f, 20f, 7900f, 30f, 2940f, 40f, 7880f }, new[] { first.flying, first.rotation, first.fracture, first.destroy }.SelectMany(part => part));
        // 2960 + 7900 + 2940 + 7880 = 21680, and the coins paid stop at 666.
        Assert.Equal((21680f, 666), (first.totalScore, first.acquireCoins));
        Assert.Equal(666, Data.GetCurrencyNumber(CurrencyType.Coins));
        Assert.Equal(UIFormName.GameEndForm, UFSingleton<UFUIManager>.Instance.currentPopupName);

        GameSettlingArgs second = EndRound(2, 1, 0, 0);
        // A weaker round scores 987 and pays 39 coins: 666 + 39 = 705. The scene keeps its best
        // score, 21680.
        Assert.Equal((987f, 39), (second.totalScore, second.acquireCoins));
        Assert.Equal(705, Data.GetCurrencyNumber(CurrencyType.Coins));
        Assert.Equal(21680f, Data.GetSceneScore(1));
    }

    [Fact]
    public void TheTutorialSceneScoresNothing()
    {
        var scores = new List<(int, float)>();
        UFEventCenter.AddListener<int, float>(UFGameEvent.Data_SceneScore, (scene, score) => scores.Add((scene, score)));
        Data.OnSceneScore(1, 4000);
        // Scene 0 is the tutorial scene: its score is neither broadcast nor counted as the best.
        Data.OnSceneScore(0, 9000);
        Assert.Equal(new[] { (1, 4000f) }, scores);
        // GetBestScore returns the scene and its score as a Vector2.
        Assert.Equal(new Vector2(1, 4000), Data.GetBestScore());
    }

    [Fact]
    public void ACollectedStarIsPaidAndKeptForItsSceneOnly()
    {
        GameObject star = new GameObject("Star");
        // The star stays inactive while its parts are added, so its components wake with the
        // trigger area already under it.
        star.SetActive(false);
        star.AddComponent<SceneObjectPickup_Star>().data.id = 2;
        GameObject area = new GameObject("TriggerArea");
        area.transform.SetParent(star.transform);
        area.AddComponent<BoxCollider2D>();
        TriggerArea2D trigger = area.AddComponent<TriggerArea2D>();
        star.SetActive(true);
        // A collider tagged StickManBody, like the stick man's body parts.
        GameObject body = new GameObject("Spine", typeof(BoxCollider2D)) { tag = "StickManBody" };
        UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene = 1;
        // Starts the game for scene 1, the scene the star belongs to.
        UFSingleton<GameController>.Instance.StartGame();
        var changes = new List<(CurrencyType, int)>();
        UFEventCenter.AddListener<CurrencyType, int>(UFGameEvent.Data_OnCurrencyChange, (type, value) => changes.Add((type, value)));

        // What the physics engine sends when a body part enters the star's trigger.
        Send(trigger, "OnTriggerEnter2D", body);
        EngineHost.Step();
        Assert.True(star == null);
        Assert.Equal(new[] { (CurrencyType.Star, 1) }, changes);
        Assert.Equal(1, Data.GetCurrencyNumber(CurrencyType.Star));
        Assert.Equal(1, UFSingleton<AchievementManager>.Instance.GetAchievement(GlobalDefine.AchievementType.AcquireTotalStar, 0).progress);

        // A pause and then a save write the collection out before the restart.
        EngineHost.SendApplicationPause(true);
        PlayerPrefs.Save();
        Restart();
        // The star is kept under Star1_2, for scene 1 and id 2.
        Assert.Equal(1, PlayerPrefs.GetInt("Star1_2"));
        // The star is counted for scene 1 only. Star 2 no longer spawns, while star 3 still does.
        Assert.Equal((1, 0), (Data.GetAcquiredStarNumber(1), Data.GetAcquiredStarNumber(2)));
        Assert.False(Data.GetStarSpawnState(1, 2));
        Assert.True(Data.GetStarSpawnState(1, 3));
    }

    [Fact]
    public void APostureWhoseNameDoesNotParseIsLoggedAndStillUnlocked()
    {
        var errors = new List<string>();
        // Collects warnings and errors, everything except plain logs.
        Application.LogCallback log = (text, stack, type) => { if (type != LogType.Log) errors.Add(text); };
        Application.logMessageReceived += log;
        // 999 names no posture, yet the unlock below still goes through.
        GlobalDefine.PostureType bad = (GlobalDefine.PostureType)999;
        Assert.False(Data.GetPostureUnlockState(bad));
        Data.Unlock(GlobalDefine.EntityType.Posture, 999);
        Application.logMessageReceived -= log;
        Assert.True(Data.GetPostureUnlockState(bad));
        // Exactly one message is logged.
        Assert.Equal(new[] { "姿势信息错误" }, errors);
        // The unlock still counts toward the all-postures achievement.
        Assert.Equal(1, UFSingleton<AchievementManager>.Instance.GetAchievement(GlobalDefine.AchievementType.AllPostureUnlock, 0).progress);
    }
}
