/*
 * Draws an on-screen debug panel with IMGUI buttons that call SDK methods and flip test flags.
 * Start sizes the grid from the screen width once. OnGUI redraws the panel every GUI event, and
 * GUIButton maps a row and column to a rectangle. The flags are static, so they are shared by
 * every instance.
 */
using UnityEngine;

public class TestSDK : MonoBehaviour
{
    private static float coef = 0.04f;
    private static float startPos_x = 50;
    private static float startPos_y = 50;

    private static float buttonSize_Width = 100;
    private static float buttonSize_Height = 60;

    private static float interval_x = 20;
    private static float interval_y = 20;

    private static bool TEST = false;
    private static bool HIDE = false;

    public static bool SKIP_ADS = false;
    public static bool USE_SDK_LOG = false;

    void Start()
    {
        // All layout values scale with screen width, including the vertical ones. With a
        // 1000-pixel width, both start offsets are 40, a button is 80 by 48 and both gaps are 16.
        startPos_x = Screen.width * 1f * coef;
        startPos_y = Screen.width * 1f * coef;

        buttonSize_Width = Screen.width * 2f * coef;
        buttonSize_Height = Screen.width * 1.2f * coef;

        interval_x = Screen.width * 0.4f * coef;
        interval_y = Screen.width * 0.4f * coef;
    }

    private void OnGUI()
    {
        // Once set, HIDE is never cleared here, so the panel stays gone while the static field
        // holds its value.
        if (HIDE)
        {
            return;
        }
        // This toggle stays visible and opens or closes the rest of the panel through TEST.
        if ( GUIButton(0, 9, "测试"))
        {
            TEST = !TEST;
        }
        if(TEST)
        {
            if (GUIButton(1, 9, "隐藏"))
            {
                HIDE = true;
            }
            if (GUIButton(2, 9, "跳过广告"))
            {
                // SKIP_ADS and USE_SDK_LOG are public static, so other code can read the state
                // these buttons flip.
                SKIP_ADS = !SKIP_ADS;
            }
            if (GUIButton(3, 9, "日志"))
            {
                USE_SDK_LOG = !USE_SDK_LOG;
            }
            if (GUIButton(0, 0, "Video"))
            {
                bool ret = SDKBinding.Instance.PlayVideo((bool success) => {
                    if(success)
                    {

                    }
                });

                // Logs the bool each SDK call returns.
                Debug.LogError(ret);
            }
            if (GUIButton(0, 1, "Inter"))
            {
                bool ret = SDKBinding.Instance.PlayInter((bool success) =>
                {
                    if (success)
                    {

                    }
                });

                Debug.LogError(ret);
            }
            if (GUIButton(0, 2, "Banner"))
            {
                bool ret = SDKBinding.Instance.ShowBanner(BannerAdsSDKType.AdmobBanner);

                Debug.LogError(ret);
            }
            if (GUIButton(0, 3, "Feedback"))
            {
                bool ret = SDKBinding.Instance.ShowFeedback(FeedbackSDKType.AliFeedback);

                Debug.LogError(ret);
            }
            if (GUIButton(1, 0, "评论"))
            {
                bool ret = SDKBinding.Instance.Review(ReviewSDKType.DGReview, (bool success) => {});

                Debug.LogError(ret);
            }
            if (GUIButton(1, 1, "Umeng"))
            {
                bool ret = SDKBinding.Instance.Analystic_PlayerLevel(AnalysticSDKType.Umeng, 1);

                Debug.LogError(ret);
            }
            if (GUIButton(1, 2, "Share"))
            {
                bool ret = SDKBinding.Instance.Share(ShareSDKType.Share , ShareContentType.LocalImage, (bool success) => { });

                Debug.LogError(ret);
            }
            if (GUIButton(1, 3, "LeaderBoard"))
            {
                bool ret = SDKBinding.Instance.ShowLeaderBoard(GameCenterSDKType.GameCenter);

                Debug.LogError(ret);
            }
            if (GUIButton(2, 0, "FB Banner"))
            {
                bool ret = SDKBinding.Instance.ShowBanner(BannerAdsSDKType.FaceBookAdsBanner);

                Debug.LogError(ret);
            }
            if (GUIButton(2, 1, "FB Banner"))
            {
                // Shares the "FB Banner" label with the button in column 0, but this one hides the
                // banner.
                SDKBinding.Instance.HideBanner(BannerAdsSDKType.FaceBookAdsBanner);
            }
            
        }
    }
    static bool GUIButton(int y, int x,string text)
    {
        // The first argument is the row and the second the column. With the 1000-pixel example,
        // GUIButton(1, 2) lands at x = 40 + 96 × 2 = 232 and y = 40 + 64 × 1 = 104.
        return GUI.Button(new Rect(startPos_x + (interval_x + buttonSize_Width) * x, startPos_y + (interval_y + buttonSize_Height) * y, buttonSize_Width, buttonSize_Height), text);
    }
}
