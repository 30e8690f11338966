using UnityEngine;

/// <summary>
/// 按如下规则命名事件：
/// 1.事件按照作用分类为不同的相关区域，添加相应标识符做区分并开头
/// UI = UI界面相关
/// Data = 数据相关
/// 以及其他：战斗相关，音乐音效相关等等
/// 2.事件按照作用命名，以“On”开头（如果不合适替换为更加表意的），每个单词首字母大写
/// 如：信息修改事件：OnMessageEdit
/// </summary>
public enum UFGameEvent
{
    //界面事件
    UI_OnUIFormShowClose,
    /// <summary>
    /// The Post variant is raised after UI_OnUIFormShowClose, for listeners that must run after it.
    /// </summary>
    UI_OnUIFormShowClosePost,
    UI_UpdateFormContent,
    //选择关卡界面
    UI_OnSceneSelect,
    //选择角色界面
    UI_OnCharacterSelect,
    UI_OnCharacterDisplaySelect,
    UI_OnVehicleSelect,
    //选择姿势界面
    UI_OnPostureSelect,

    /// <summary>
    /// Listeners rely on prefixes such as UI, Data, GP and ST to tell which area raised an event.
    /// </summary>
    UI_SetFormOrder,

    //数据事件
    Data_OnSceneUnlock,
    Data_OnVehicleUnlock,
    Data_OnCharacterUnlock,
    Data_OnPostureUnlock,
    Data_OnCurrencyChange,
    Data_SceneScore,
    Data_EntityTempUnlock,
    //游戏事件
    OnGameDataChange,
    OnGameStateChange,
    GP_OnSceneObjectActive,
    GP_GameplayEvent,
    GP_ExpressionEvent,

    GP_AnimationCB,

    GP_StickManStateData,

    //声音状态变更监听，供控制声音开关器件监听
    ST_OnSoundStateChange,
    ST_OnMusicStateChange,

    //成就事件
    AchievementProgress,//成就进度监听
    OnAchievementComplete,//成就完成进度监听
    UpdateAchievementInfo,

    //新手教程事件
    TutorialProgress,
}
