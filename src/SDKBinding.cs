using System;
using UnityEngine;

/// <summary>
/// The game's one door to the platform services: store, ads, share, review, analytics, feedback
/// and leaderboard. Each call is handed on to the manager of that service, and what the manager
/// answers is returned or passed to the callback.
/// </summary>
public class SDKBinding : Singleton<SDKBinding>
{
    private const string ALREADY_REVIEW_KEY = "AlreadyReview";

    /// <summary>
    /// Build switch that hides scenes 1, 4 and 8 and unlocks scene 2; off in this build.
    /// </summary>
    public bool hideScene1 = false;

    private IVideoAdsManager videoAdsManager;
    private IShareManager shareManager;
    private IReviewManager reviewManager;

    private IAPManager iapManager = new IAPManager();
    private InterAdsManager interAdsManager = new InterAdsManager();
    private BannerAdsManager bannerAdsManager = new BannerAdsManager();
    private AnalysticManager analysticManager = new AnalysticManager();
    private FeedbackManager feedbackManager = new FeedbackManager();
    private GameCenterManager gameCenterManager = new GameCenterManager();

    public SDKBinding()
    {
        videoAdsManager = new VideoAdsManager();
        videoAdsManager.Initial(new SDKUnitInfo());

        shareManager = new ShareManager();
        shareManager.Initial(new SDKUnitInfo());

        reviewManager = new ReviewManager();
        reviewManager.Initial(new SDKUnitInfo());
    }

    #region 内购

    /// <summary>
    /// The callback gets true only when the store reports the item paid.
    /// </summary>
    public void PurchaseItem(IAPSDKType type, ItemName item, Action<bool> callback)
    {
        iapManager.Purchase(type, item, callback);
    }

    #endregion

    #region 广告

    /// <summary>
    /// Returns whether a video was ready; when none is, the callback gets false at once.
    /// </summary>
    public bool PlayVideo(Action<bool> callback)
    {
        bool avaliable = videoAdsManager.VideoIsAvaliable();
        if (avaliable)
        {
            videoAdsManager.PlayVideo(callback);
        }
        else
        {
            callback?.Invoke(false);
        }
        return avaliable;
    }

    public bool PlayInter(Action<bool> callback)
    {
        return interAdsManager.PlayInter(callback);
    }

    public bool ShowBanner(BannerAdsSDKType type)
    {
        return bannerAdsManager.ShowBanner(type);
    }

    public void HideBanner(BannerAdsSDKType type)
    {
        bannerAdsManager.HideBanner(type);
    }

    #endregion

    #region 分享和评论

    /// <summary>
    /// Returns true once the request is handed to the share service; the result comes in the
    /// callback.
    /// </summary>
    public bool Share(ShareSDKType type, ShareContentType contentType, Action<bool> callback)
    {
        shareManager.Share(callback, contentType);
        return true;
    }

    /// <summary>
    /// A successful review is remembered and saved at once, so AlreadyReview stays true in later
    /// runs.
    /// </summary>
    public bool Review(ReviewSDKType type, Action<bool> callback)
    {
        reviewManager.Review((success) =>
        {
            if (success)
            {
                PlayerPrefs.SetInt(ALREADY_REVIEW_KEY, 1);
                PlayerPrefs.Save();
            }
            callback?.Invoke(success);
        });
        return true;
    }

    public bool AlreadyReview()
    {
        return PlayerPrefs.GetInt(ALREADY_REVIEW_KEY, 0) == 1;
    }

    #endregion

    #region 反馈和排行榜

    public bool ShowFeedback(FeedbackSDKType type)
    {
        return feedbackManager.ShowFeedback(type);
    }

    public bool ShowLeaderBoard(GameCenterSDKType type)
    {
        return gameCenterManager.ShowLeaderBoard(type);
    }

    #endregion

    #region 统计

    public void Analystic_StartLevel(AnalysticSDKType type, string level)
    {
        analysticManager.LogEvent(type, "StartLevel", level);
    }

    public void Analystic_FinishLevel(AnalysticSDKType type, string level)
    {
        analysticManager.LogEvent(type, "FinishLevel", level);
    }

    public void Analystic_EventCount(AnalysticSDKType type, string eventId)
    {
        analysticManager.LogEvent(type, "EventCount", eventId);
    }

    public void Analystic_EventCount(AnalysticSDKType type, string eventId, string label)
    {
        analysticManager.LogEvent(type, "EventCount", eventId, label);
    }

    public bool Analystic_PlayerLevel(AnalysticSDKType type, int level)
    {
        return analysticManager.LogEvent(type, "PlayerLevel", level);
    }

    public void Analystic_BuyItem(AnalysticSDKType type, string item, int number, int price)
    {
        analysticManager.LogEvent(type, "BuyItem", item, number, price);
    }

    #endregion
}
