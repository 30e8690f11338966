using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.Timer;

public class OnlineReward : MonoBehaviour
{
    /// <summary>
    /// Per component, so one created again in the same app run (a scene reload) sets up its reward
    /// state too.
    /// </summary>
    private bool INITIALED = false;
    /// <summary>
    /// Seconds already run on the current reward, saved on pause or destroy so a restart resumes
    /// the countdown.
    /// </summary>
    private float lastTimerPassTime { get { return PlayerPrefs.GetFloat("lastTimerPassTime", 0); } set { PlayerPrefs.SetFloat("lastTimerPassTime", value); PlayerPrefs.Save(); } }
    /// <summary>
    /// Index into contents of the reward being counted down; -1 means none started today.
    /// </summary>
    private int todayRewardIndex { get { return PlayerPrefs.GetInt("todayRewardIndex", -1); } set { PlayerPrefs.SetInt("todayRewardIndex", value); PlayerPrefs.Save(); } }
    /// <summary>
    /// Stored as a string through DateTime.ToString, so it parses back only under the same culture
    /// settings.
    /// </summary>
    private DateTime lastAcquireRewardDay { get { return DateTime.Parse(PlayerPrefs.GetString("lastAcquireRewardDay", string.Empty)); } set { PlayerPrefs.SetString("lastAcquireRewardDay", value.ToString()); PlayerPrefs.Save(); } }

    private UFTimer onlineTimer;
    private List<Vector3Int> contents;

    public Button acquireRewardButton;
    public Text restTime;
    public Text rewardNumber;
    public Image coinsIcon;
    public GameObject fx;

    private void Awake()
    {
        acquireRewardButton.onClick.AddListener(() =>
        {
            //领取奖励后 播放音效
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            // Guard against an index outside the configured list before granting the reward.
            if (todayRewardIndex < contents.Count && todayRewardIndex > -1)
            {
                UFSingleton<GameDataManager>.Instance.AddCurrency((CurrencyType)contents[todayRewardIndex].y, contents[todayRewardIndex].z);
                // Moves on to the next reward straight after granting the current one.
                CheckStartNextReward();

                fx.SetActive(false);
                // Turned off and on again so the effect replays even while it is still active.
                fx.SetActive(true);
                //播放特效时 播放音效
                UFSingleton<AudioManager>.Instance.PlayAudio("AcquireCoins");
            }

            acquireRewardButton.interactable = false;
            coinsIcon.sprite = TextureData.GetTexture("CoinsIcon_Grey");
        });

        acquireRewardButton.interactable = false;
        coinsIcon.sprite = TextureData.GetTexture("CoinsIcon_Grey");

        fx.SetActive(false);
    }
    private void Start()
    {
        Initial();
    }
    private void Initial()
    {
        if (INITIALED) { return; }
        INITIALED = true;

        // On first launch or a new day, the reward sequence starts again from the first entry.
        if (PlayerPrefs.GetString("lastAcquireRewardDay", string.Empty) == string.Empty || lastAcquireRewardDay != DateTime.Today)
        {
            todayRewardIndex = -1;
            lastAcquireRewardDay = DateTime.Today;
            lastTimerPassTime = 0;
        }
        else
        {
            // The saved index is the reward being counted (past the last once all are paid); one
            // back, so CheckStartNextReward resumes it instead of skipping it.
            todayRewardIndex--;
        }
        contents = new List<Vector3Int>();

        if (ConfigData.onlineReward != null)
        {
            foreach (var onlineReward in ConfigData.onlineReward)
            {
                // Packs each entry as x = wait seconds, y = currency type, z = amount.
                contents.Add(new Vector3Int(onlineReward.RewardTime, onlineReward.RewardType, onlineReward.RewardValue));
            }
        }

        CheckStartNextReward(true);
    }
    private void CheckStartNextReward(bool firstCheck = false)
    {
        // When the last reward has been handed out, the button is hidden for the rest of the day.
        if (todayRewardIndex < contents.Count - 1)
        {
            todayRewardIndex++;
            float restTime = contents[todayRewardIndex].x;

            if (firstCheck)
            {
                // Only on the first check is saved progress taken off; for example 300 configured
                // and 120 already run leaves 180, never below 0.
                restTime = Math.Max(0, contents[todayRewardIndex].x - lastTimerPassTime);
            }

            onlineTimer = UFSingleton<UFTimerManager>.Instance.CreateTimer("OnlineTimer").SetUpdate(true).SetDuration(restTime).OnUpdate(() =>
            {
                this.restTime.text = onlineTimer.GetRestTimeInFormat("M:S");
            }).OnLoopsOver(() =>
            {
                acquireRewardButton.interactable = true;
                coinsIcon.sprite = TextureData.GetTexture("CoinsIcon");

                this.restTime.text = UFSingleton<UFLocalization>.Instance.GetLocalizationText("AcquireReward");
            });

            rewardNumber.text = contents[todayRewardIndex].z.ToString();
        }
        else
        {
            todayRewardIndex = contents.Count;
            acquireRewardButton.gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        fx.gameObject.SetActive(false);
    }

    private void OnApplicationPause(bool state)
    {
        if(onlineTimer != null && !onlineTimer.data.firstLoop && todayRewardIndex < contents.Count)
        {
            // Taken from what is left: a timer resumed after a restart runs only the rest, so its own
            // past time misses the seconds run before.
            lastTimerPassTime = contents[todayRewardIndex].x - onlineTimer.GetRestTime();
        }
    }
    private void OnDestroy()
    {
        if (onlineTimer != null && !onlineTimer.data.firstLoop && todayRewardIndex < contents.Count)
        {
            lastTimerPassTime = contents[todayRewardIndex].x - onlineTimer.GetRestTime();
        }
    }

}
