/*
 * Offers the player a store review once per app run, with a diamond reward if the review succeeds.
 * Start shows the offer only when the SDK reports no earlier review, more than 2700 seconds of
 * real time have passed since startup, and the static flag is unset. ShowReviewForm opens an alert
 * and fills it by broadcasting localized text, then sets the flag. Confirming closes the alert and
 * asks the SDK for a review. Declining only closes the alert.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CheckShowReview : MonoBehaviour
{
    private const int REWARD_VALUE = 100;

    private CurrencyType REWARD_TYPE = CurrencyType.Diamonds;

    /// <summary>
    /// Static, so it holds for every instance in the run, including ones created by later scene
    /// loads.
    /// </summary>
    private static bool ALREADY_SHOW_REVIEW = false;

    private void Start()
    {
        // 2700 is counted from app start, not scene load, so an instance created late still
        // passes.
        if (!Singleton<SDKBinding>.Instance.AlreadyReview() && Time.realtimeSinceStartup > 2700 && !ALREADY_SHOW_REVIEW)
        {
            ShowReviewForm();
        }
    }

    private void ShowReviewForm()
    {
        UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.AlertForm, event1:()=> {

            // The alert is closed first, without waiting for the review result; closed after the
            // request, a result that comes back at once would have its reward form closed instead.
            UFSingleton<UFUIManager>.Instance.CloseUIForm();

            Singleton<SDKBinding>.Instance.Review(ReviewSDKType.DGReview, (success) =>
            {
                if (success)
                {
                    // The reward is added only on success; a failed or cancelled review grants
                    // nothing and shows nothing.
                    UFSingleton<GameDataManager>.Instance.AddCurrency(REWARD_TYPE, REWARD_VALUE);
                    // The claim form is opened first, then filled by the broadcast below with the
                    // same type and amount that was added.
                    UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.ClaimRewardForm);

                    RewardFormArgs args = new RewardFormArgs()
                    {
                        title = UFSingleton<UFLocalization>.Instance.GetLocalizationText("GetReward"),
                        content = new Dictionary<CurrencyType, int>()
                        {
                            { REWARD_TYPE, REWARD_VALUE }
                        }
                    };

                    UpdateUIFormData rewardUIData = new UpdateUIFormData()
                    {
                        uiFormName = UIFormName.ClaimRewardForm,
                        content = args
                    };

                    UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, rewardUIData);
                }
            });

        }, event2: () =>
         {
             UFSingleton<UFUIManager>.Instance.CloseUIForm();
         });

        //设置弹窗内容
        string rewardString = UFSingleton<UFLocalization>.Instance.GetLocalizationText(REWARD_TYPE.ToString());
        string reviewContent = UFSingleton<UFLocalization>.Instance.GetLocalizationText("ReviewContent");
        // The localized text's {0} receives 100 and {1} the localized currency name, e.g. "100
        // Diamonds".
        reviewContent = string.Format(reviewContent, REWARD_VALUE, rewardString);
        string btnConfirm = UFSingleton<UFLocalization>.Instance.GetLocalizationText("BtnConfirm");
        string btnCancel = UFSingleton<UFLocalization>.Instance.GetLocalizationText("BtnCancel");

        UpdateUIFormData uiData = new UpdateUIFormData()
        {
            uiFormName = UIFormName.AlertForm,
            content = new string[] { reviewContent, btnConfirm, btnCancel }
        };
        UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, uiData);
        // Set whatever the player later chooses, so declining also suppresses the offer for the
        // rest of the run.
        ALREADY_SHOW_REVIEW = true;
    }
}
