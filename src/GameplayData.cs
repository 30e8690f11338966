using System;

/// <summary>
/// 游戏过程数据
/// </summary>
[System.Serializable]
public class GameplayData
{
    // 场景
    public int selectedScene; // 选中的场景ID
    // 载具姿势
    public GlobalDefine.CharacterType selectedCharacter = GlobalDefine.CharacterType.Women; // 选中的角色
    public GlobalDefine.PostureType selectedPosture; // 选中的载具姿势
    public GlobalDefine.VehicleType selectedVehicle; // 选中的载具

    // 分数
    public int socres;

    /// <summary>
    /// Scene object refs; they are live objects, not saved progress.
    /// </summary>
    public StickManBase stickMan; // 小人实体
    public StickManObserver ob; // 观测器
    public VehicleBase vehicle; // 载具

    // 载具发射出去的倒计时
    public float countDownTimer;

    // 伸缩时间
    public float launchTimer;

    // 载具伸缩系数
    public float launchCoef;

    // 动画位移发射
    public bool animationLaunch;


    // 游戏开始计时
    public float gameStartTime; //开始为0.2，头项落地后为1.0
}
