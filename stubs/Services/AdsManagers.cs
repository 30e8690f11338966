// Stand-in for the video, interstitial and banner ad networks (Admob, UnityAds, Vungle,
// FaceBookAds, UPAds) that SDKBinding uses: there is no ad to show here, so nothing is available
// and every callback gets false.
using System;
using UnityEngine;

public class VideoAdsManager : IVideoAdsManager
{
    public SDKUnitInfo sdkInfo { get; set; }

    public event Action<bool> onVideoCloseEvent;

    public event Action<VideoEventType, bool> onVideoEvent;

    public void Initial(SDKUnitInfo info)
    {
        sdkInfo = info;
    }

    public bool VideoIsAvaliable()
    {
        return false;
    }

    public void PlayVideo(Action<bool> callback)
    {
        Debug.Log("[Ads stand-in] no video to play");
        onVideoEvent?.Invoke(VideoEventType.OnVideoPlay, false);
        callback?.Invoke(false);
    }

    public void AddListener(Action<VideoEventType, bool> callback)
    {
        onVideoEvent += callback;
    }

    public void RemoveListener(Action<VideoEventType, bool> callback)
    {
        onVideoEvent -= callback;
    }
}

public class InterAdsManager
{
    /// <summary>
    /// Returns whether an interstitial was shown; none is, so the callback gets false.
    /// </summary>
    public bool PlayInter(Action<bool> callback)
    {
        Debug.Log("[Ads stand-in] no interstitial to show");
        callback?.Invoke(false);
        return false;
    }
}

public class BannerAdsManager
{
    public bool ShowBanner(BannerAdsSDKType type)
    {
        Debug.Log("[Ads stand-in] no " + type + " to show");
        return false;
    }

    /// <summary>
    /// No banner is ever shown, so there is nothing to hide.
    /// </summary>
    public void HideBanner(BannerAdsSDKType type)
    {
    }
}
