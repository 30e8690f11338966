/*
 * Shared enums and interfaces for UI forms and scene objects: form names, form events, scene
 * object kinds, item and package types, plus state and movement contracts for scene objects. Only
 * UFUIColor through UITransitionType sit in the UnityFramework.UI namespace; everything else here
 * is global. ShareContentType is the content argument that IShareManager.Share receives.
 */
using UnityEngine;
using PlistCS;

/// <summary>
/// None is member zero, so an unset UIFormName field reads as None.
/// </summary>
public enum UIFormName
{
    None,
    AlertForm,
    TipsForm,
    ToastForm,
    LogoForm,
    MenuForm,
    SceneForm,
    CharacterForm,
    GameplayForm,
    GameEndForm,
    ShopForm,
    AchievementForm,
    SettingForm,
    PauseForm,
    PostureForm,
    SceneUnlockForm,
    SceneUnlockConfirmForm,
    SceneUnlockTipForm,
    ItemPurchasePopupForm,
    CurrencyPurchasePopupForm,
    PackagePurchasePopupForm,
    FirstPurchaseForm,
    AgreementForm,
    ClaimRewardForm,
    InlineAdjustForm,
    GameTipForm,
}
public enum UIFormEvent
{
    UpdateOpenVideoButton,
    ShowPanel,
    Refresh,
}
/// <summary>
/// None is pinned to 0 and the rest count up in order, so Star is 1 and Bird is 4; inserting a
/// member mid-list renumbers every member after it.
/// </summary>
public enum SceneObjectType
{
    None = 0,
    Star,
    AccelerateBelt,
    DestruciableObject,
    Bird,
    FireBalloon,
    BoxGloveInStage,
    BoxGloveH,
    Cat,
    StreetLight,
    SuspensionLight,
    TrashCan1,
    TrashCan2,
    FlowerPot,
    Bomber,
    Gear,
    GiantStone,
    DarkCloud,
    BadDog,
    AppleTree,
    RushCow,
    StaticSpines,
    Spines,
    Rocket,
    Bangalore,
    Stonehenge,
    EagleCloud,
    Pelican,
    Windmill,
    Sun,
    Shark,
    Water,
    Building1,
    Building2,
    LazerCannon,
    FireEngine,
    TimeBomb,
    Elevator,
    NeonLight,
    FallingNeonLight,
    WaveTower,
    ShuttlePlane,
    Television,
    Launchor,
    Lighting,
    Car1,
    Car2,
    Car3,
    FallingPlane,
    SingleMovePlane,
    Bomb,
}
/// <summary>
/// Values start at 1, so default(ItemName), which is 0, matches no named item; Diamond1 to Diamond5
/// map to 1 to 5.
/// </summary>
public enum ItemName
{
    Diamond1 = 1,
    Diamond2 = 2,
    Diamond3 = 3,
    Diamond4 = 4,
    Diamond5 = 5,
}
/// <summary>
/// Here too 0 is unnamed, so a default PackageSendType is neither Once nor ByDay.
/// </summary>
public enum PackageSendType
{
    Once = 1,
    ByDay = 2
}
public enum SceneAutoType
{
    AutoAddCollder2D
}
/// <summary>
/// States are plain strings; SwtichState takes the new state name together with a float duration.
/// </summary>
public interface SceneObjectStateInterface
{
    string state { get; set; }
    string[] stateList { get; set; }
    float stateTimer { get; set; }

    void InitialState(string initState);
    bool CanSwitchState();
    void SwtichState(string newState , float duration);
    void OnStateEnter(string _state);
    void OnStateExit(string _state);
    void UpdateState(string _state);
}

/// <summary>
/// InitialActive takes a Transform, the same type the _transform property exposes; SetDirection
/// picks direction by a bool.
/// </summary>
public interface SceneObjectActiveInterface
{
    Transform _transform { get; set; }
    Vector2 targetPos { get; set; }
    Vector2 activityRange { get; set; }
    float moveSpeed { get; set; }
    float origionHeight { get; set; }
  

    void InitialActive(Transform t);
    void ShuttleMove();
    void SetDirection(bool forward);
}

namespace UnityFramework.UI{
/// <summary>
/// First enum inside UnityFramework.UI; code elsewhere must import that namespace to use these.
/// </summary>
public enum UFUIColor{
    red,
    cyan,
    white,
    black,
    orange,
    purple,
    yellow
}

public enum UIFormAnimationType{
    None,
    Popup,
    Slide,
    Fade
}

public enum UIFormType{
    GameUI,
    Normal,
    Fixed,
    Popup,
    Toast
}

public enum UIFormAnimationMode{
    Intact,
    OpenOnly,
    CloseOnly
}

public enum UIButtonAnimationType{
    None,
    Yoyo
}

public enum UIMaskTransparency{
    Translucent, //半透明
    Transparent, //完全透明
    Opaque, //不透明
    None, //无
    IgnoreRaycast
}

public enum UITransitionType{
    Transition1,
}
}
/// <summary>
/// Back in the global namespace; DontSetPattern is its own member, separate from Default.
/// </summary>
public enum TextPattern
{
    Default,
    Pattern1_Title,
    Pattern2_Text,
    Pattern3_Button,
    Pattern4_Number,
    Pattern5,
    Pattern6,
    Pattern7,
    DontSetPattern,
}

public enum TutorialTextPosition
{
    Top,
    Bottom,
    Left,
    Right,
    AutoFit
}

public enum TutorialTipType
{
    Location,
    Arrow
}

/// <summary>
/// Passed as contentType to IShareManager.Share.
/// </summary>
public enum ShareContentType
{
    LocalImage,
    ScreenShot,
    Webpage
}
