using System;
using UnityEngine;

public interface IVideoAdsManager
{
    SDKUnitInfo sdkInfo { get; set; }

    void Initial(SDKUnitInfo info);

    void PlayVideo(System.Action<bool> callback);

    /// <summary>
    /// Checked before PlayVideo so a call is only made when an ad is ready.
    /// </summary>
    bool VideoIsAvaliable();

    /// <summary>
    /// Listeners get the event kind plus a bool whose meaning depends on the kind, as listed in
    /// VideoEventType.
    /// </summary>
    void AddListener(Action<VideoEventType, bool> callback);

    void RemoveListener(Action<VideoEventType, bool> callback);

    /// <summary>
    /// Carries only the close result, the same bool as OnVideoClose.
    /// </summary>
    event Action<bool> onVideoCloseEvent;

    event Action<VideoEventType, bool> onVideoEvent;
}

/// <summary>
/// The bool sent with each event has a different meaning per value, so new values need their own
/// documented meaning.
/// </summary>
public enum VideoEventType
{
    OnVideoLoaded,//视频加载状态：true 加载成功 ；false 加载失败
    OnVideoPlay,// 视频播放状态：true 允许播放 ；false 不允许播放
    OnVideoClose,//关闭视频回调：true 关闭视频给奖励 ；false 关闭视频不给奖励
}
