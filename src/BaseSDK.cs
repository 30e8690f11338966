using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Each ad network has an interstitial entry here and a matching video entry in VideoAdsSDKType.
/// </summary>
public enum InterAdsSDKType
{
    AdmobInter,
    UnityAdsInter,
	VungleInter,
    FaceBookAdsInter,
    UPAdsInter, //当乐
}
public enum InterEventType
{
    OnInterLoaded,
    OnInterPlay,
    OnInterClose,
}
public enum VideoAdsSDKType
{
    AdmobVideo,
    UnityAdsVideo,
VungleVideo,
    FaceBookAdsVideo,
    UPAdsVideo, //当乐
}
public enum ShareSDKType
{
    Share,
}
public enum ReviewSDKType
{
    DGReview,
}
public enum IAPSDKType
{
    GoogleIAP,
}
public enum AnalysticSDKType
{
    Umeng,
}
public enum BannerAdsSDKType
{
    AdmobBanner,
    FaceBookAdsBanner,
}
public enum GameCenterSDKType
{
    GameCenter,
}
public enum FeedbackSDKType
{
    AliFeedback,
}
/// <summary>
/// Handed to a service manager's Initial, which keeps it as its sdkInfo.
/// </summary>
public class SDKUnitInfo
{
}
/// <summary>
/// Unidentify stays last as the fallback for unknown packages.
/// </summary>
public enum SDKPackageType
{
    DG,//DG
    GoogleIAP,//谷歌内购
    Share,//社交分享
    Vungle,//Vungle插屏广告
    UnityAds,//UnityAds视频广告
    Admob,//admob插屏和视频
    FaceBookAds,//FB 插屏和 视频
    UPAds,//当乐 插屏和视频

    FaceBookAnalystic,//Facebook统计
    Umeng,//umeng 统计
    AliFeedback,//阿里反馈系统
    Adjust,//adjust统计
    GameCenter,//苹果GameCenter

    Unidentify,//未知
}
