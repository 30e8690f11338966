/*
 * Constants shared by the UI framework: prefab folder paths, names of the root canvas and its
 * layer containers, animation distances and durations, device inset sizes and behaviour flags.
 * GetUIFormPath builds a form's prefab path from its enum name.
 */
using UnityEngine;

namespace UnityFramework.UI
{
    /// <summary>
    /// SLIDE_DISTANCE and UIFORM_ANIMATION_SPEED are read by UFUIAnimation. The two IPHONEX offsets
    /// are read by UITools.SetFullScreen, which swaps them by orientation.
    /// </summary>
    public class UFUIDefine
    {
        /// <summary>
        /// UI窗体预设路径
        /// </summary>
        public const string ROOT_CANVAS_PREFAB_PATH = "Prefabs/UI";
        /// <summary>
        /// GetUIFormPath appends a slash and the form name to this folder.
        /// </summary>
        public const string UIFROM_PREFAB_PATH = "Prefabs/UI/UIForms";
        public const string TRANSITION_PREFAB_PATH = "Prefabs/UI/Transitions";
        public const string TEXT_PATTERN_PATH = "Prefabs/UI/TextPatterns";

        /// <summary>
        /// Names for the root canvas, its layer containers and the mask object.
        /// </summary>
        public const string ROOT_CANVAS_NAME = "RootCanvas";
        public const string GAMEUI_CONTAINER_NAME = "GameUI";
        public const string NORMAL_CONTAINER_NAME = "Normal";
        public const string FIXED_CONTAINER_NAME = "Fixed";
        public const string ROLL_TEXT_CONTAINER_NAME = "Roll";
        public const string POPUP_CONTAINER_NAME = "Popup";
        public const string TOAST_CONTAINER_NAME = "Toast";
        public const string TRANSITION_CONTAINER_NAME = "Transition";
        public const string UIMASK_NAME = "UIMask";

        /// <summary>
        /// Canvas显示模式
        /// </summary>
        public const RenderMode RENDER_MODE = RenderMode.ScreenSpaceCamera;
        /// <summary>
        /// 窗体滑动距离
        /// </summary>
        public const int SLIDE_DISTANCE = 600;
        /// <summary>
        /// 打开或关闭窗体动画速度
        /// </summary>
        public const float UIFORM_ANIMATION_SPEED = 1f;
        /// <summary>
        /// 自动关闭冻结的弹出窗口
        /// </summary>
        public const bool AUTO_HIDE_FREEZED_POPUP = false;

        /// <summary>
        /// 再次显示的UI是否要播放动画
        /// </summary>
        public const bool PLAY_ANIMATION_ON_REDISPLAY = false;

        /// <summary>
        /// 预置文字框持续时间
        /// </summary>
        public const float TOAST_FORM_DURATION = 1.5f;
        /// <summary>
        /// 预置文字框渐隐速度
        /// </summary>
        public const float TOAST_GRADIENT_SPEED = 1.5f;

        /// <summary>
        /// 滚动文字滚动速度
        /// </summary>
        public const float ROLL_TEXT_SPEED = 60f;

        /// <summary>
        ///  是否自动适配iphoneX
        /// </summary>
        public const bool AUTO_ADJUST_DEVICE = false;
        /// <summary>
        /// 非全面屏x方向垂直偏移量
        /// </summary>
        public const float IPHONEX_OFFSET_VERTICAL = 20;
        /// <summary>
        /// 非全面屏y方向水平偏移量
        /// </summary>
        public const float IPHONEX_OFFSET_HORIZONTAL = 70;

        public static string GetUIFormPath(UIFormName uiFormName)
        {
            // The enum value's ToString gives the member name, so a member named Foo maps to
            // "Prefabs/UI/UIForms/Foo".
            return UIFROM_PREFAB_PATH + @"/" + uiFormName.ToString();
        }
    }
}
