/*
 * Hands out a daily sign-in reward from a configured list, keeping the current list index and the
 * last claim date in PlayerPrefs. Start builds the list. AcquireReward then checks whether today
 * was already claimed and restarts the streak when a day was skipped. It then grants the currency
 * of the current entry, shows the reward form and records today as claimed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityFramework;

public class RegisterManager : UFSingleton<RegisterManager>
{
    /// <summary>
    /// Each entry packs SignInDays into x, SignInType into y (read as a CurrencyType) and
    /// SignInValue into z.
    /// </summary>
    private List<Vector3Int> contents;

    int currentRegisterIndex
    {
        get
        {
            return PlayerPrefs.GetInt("currentRegisterIndex", 0);
        }
        set
        {
            PlayerPrefs.SetInt("currentRegisterIndex", value);
            PlayerPrefs.Save();
        }
    }

    public bool todayAcquiredRegisterReward
    {
        get
        {
            // A missing date means nothing was ever claimed; otherwise the stored string must
            // match today's date string exactly.
            if(PlayerPrefs.GetString("todayAcquiredRegisterReward", string.Empty) == string.Empty)
            {
                return false;
            }
            return PlayerPrefs.GetString("todayAcquiredRegisterReward", string.Empty) == System.DateTime.Today.ToString();
        }
        set
        {
            // Assigning false writes nothing, so the flag only turns false when the date changes.
            if(value == true)
            {
                PlayerPrefs.SetString("todayAcquiredRegisterReward", System.DateTime.Today.ToString());
                PlayerPrefs.Save();
            }
        }
    }

    void Start()
    {
        Initial();
    }

    void Initial()
    {
        contents = new List<Vector3Int>();
        if (ConfigData.registerReward != null)
        {
            foreach (GlobalDefine.ConfigData_RegisterReward reward in ConfigData.registerReward)
            {
                contents.Add(new Vector3Int(reward.SignInDays, reward.SignInType, reward.SignInValue));
            }
        }
    }

    public void AcquireReward()
    {
        if (todayAcquiredRegisterReward)
        {
            return;
        }
        if (PlayerPrefs.GetString("todayAcquiredRegisterReward", string.Empty) != string.Empty)
        {
            // If the last claim was not yesterday, the streak restarts at index 1. A claim one day
            // followed by a call the next day keeps the index; a call two days later resets it.
            if (System.DateTime.Parse(PlayerPrefs.GetString("todayAcquiredRegisterReward", string.Empty)).AddDays(1) != System.DateTime.Today)
            {
                currentRegisterIndex = 1;
            }
        }
        if (currentRegisterIndex < contents.Count && currentRegisterIndex > -1)
        {
            Vector3Int acquiredReward = contents[currentRegisterIndex];
            UFSingleton<GameDataManager>.Instance.AddCurrency((CurrencyType)acquiredReward.y, acquiredReward.z);
            // The index stops at the last entry, so once reached, that reward is given on every
            // following day.
            if (currentRegisterIndex < contents.Count - 1)
            {
                currentRegisterIndex++;
            }
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.ClaimRewardForm);
            RewardFormArgs rewardFormArgs = new RewardFormArgs() { title = UFSingleton<UFLocalization>.Instance.GetLocalizationText("DailyReward"), content = new Dictionary<CurrencyType, int>() { { (CurrencyType)acquiredReward.y, acquiredReward.z } } };
            UpdateUIFormData updateUIFormData = new UpdateUIFormData(){uiFormName = UIFormName.ClaimRewardForm, content = rewardFormArgs};
            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, updateUIFormData);
            

        }
        else
        {
            DebugTools.LogError("领取签到奖励出错", false);
        }
        // Runs even when the index was out of range, so a failed claim still counts as today's.
        todayAcquiredRegisterReward = true;
    }
}
