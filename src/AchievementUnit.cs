using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the achievement list. AchievementForm recycles the rows, calling Initial again with
/// another AchievementData. A completed row claims its reward through AchievementManager; an
/// unfinished row with a jump page leads there.
/// </summary>
public class AchievementUnit : MonoBehaviour
{
    public AchievementData data;
    public Text description;
    public Text progressText;
    public Image progressBar;
    public Image rewardIcon;
    public Text rewardText;
    public Button claimButton;
    public Button jumpButton;
    public GameObject claimedState;

    void Awake()
    {
        claimButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            AchievementManager.Instance.AcquireReward(data);
            Initial(data);
        });
        jumpButton.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            AchievementManager.Instance.JumpToPage(data);
        });
    }

    public void Initial(AchievementData _data)
    {
        data = _data;
        description.text = data.GetDestription();
        progressText.text = data.GetProgressText();
        progressBar.fillAmount = data.GetProgressInPercent();
        // Icons are looked up by reward type name with the "Icon" suffix, e.g. "CoinsIcon".
        rewardIcon.sprite = TextureData.GetTexture(data.rewardType + "Icon");
        rewardText.text = data.GetRewardText();

        bool complete = data.IsComplete();
        claimButton.gameObject.SetActive(complete && !data.alreadyAcquireReward);
        // A jump page of 0 means the achievement form itself, so there is nowhere to go.
        jumpButton.gameObject.SetActive(!complete && data.jumpPage != 0);
        claimedState.SetActive(data.alreadyAcquireReward);
    }
}
