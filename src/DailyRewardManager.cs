/*
 * Keeps a list of recurring currency grants, each paid at most once per calendar day until its
 * remaining count runs out, with -1 meaning no limit. Awake loads the list from JSON in
 * PlayerPrefs. Five seconds later, CheckAcquireDailyReward pays every due unit and shows one
 * summary form, and every change is written straight back.
 */
using UnityEngine;
using System;
using LitJson;
using System.Timers;
using System.Collections.Generic;

/// <summary>
/// 每日奖励单元数据
/// </summary>
[Serializable]
public class DailyRewardUnit
{
    public int restTimes;       //剩余领取次数
    /// <summary>
    /// Compared to DateTime.Today. A new unit holds DateTime's default value, so it is due at once.
    /// </summary>
    public DateTime lastAcquireTime;    //上次领取日期
    public CurrencyType currencyType;   //领取的数值类型
    public int perTimeNumber;   //每次领取次数，0的话跳转到指定业务界面
}

public class DailyRewardManager : UFSingleton<DailyRewardManager>
{
    public List<DailyRewardUnit> dailyRewardList;

    void Awake()
    {
        ReadDataFormLocal();
        // Runs the payout check once, 5 seconds after Awake, through Unity's string-based Invoke,
        // so the method name must stay as written.
        Invoke("CheckAcquireDailyReward", 5);
    }

    void Update()
    {
        // Pressing P backdates every unit to yesterday and saves, making all of them due again.
        if(Input.GetKeyDown(KeyCode.P))
        {
            foreach (var item in dailyRewardList)
            {
                item.lastAcquireTime = DateTime.Today.AddDays(-1);
            }
            SaveDataToLocal();
        }
    }

    void CheckAcquireDailyReward()
    {
        float coins = 0;
        float diamonds = 0;
        // Iterates over a copy because AcquireDailyReward removes units that run out. Only Coins
        // and Diamonds are summed for the form; other currencies are still paid but not listed.
        foreach (var item in dailyRewardList.ToArray())
        {
            if (AcquireDailyReward(item))
            {
                if(item.currencyType == CurrencyType.Coins)
                {
                    coins += item.perTimeNumber;
                }
                else if (item.currencyType == CurrencyType.Diamonds)
                {
                    diamonds += item.perTimeNumber;
                }
            }
        }

        if (coins != 0 || diamonds != 0)
        {
            Dictionary<CurrencyType, int> dic = new Dictionary<CurrencyType, int>();
            if(coins != 0)
            {
                dic.Add(CurrencyType.Coins, (int)coins);
            }
            if (diamonds != 0)
            {
                dic.Add(CurrencyType.Diamonds, (int)diamonds);
            }
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.ClaimRewardForm);
            RewardFormArgs arg = new RewardFormArgs()
            {
                title = UFSingleton<UFLocalization>.Instance.GetLocalizationText("PackageDailyReward"),
                content = dic
            };
            UpdateUIFormData data = new UpdateUIFormData()
            {
                uiFormName = UIFormName.ClaimRewardForm,
                content = arg
            };
            UFEventCenter.BroadCast<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, data);
        }
    }

    /// <summary>
    /// 添加每日获取奖励
    /// </summary>
    public void AddDailyReward(CurrencyType _currencyType, int _perTimeNumber, int lastTime, bool triggerAcquireReward)
    {
        DailyRewardUnit aUnit = new DailyRewardUnit()
        {
            restTimes = lastTime,
            currencyType = _currencyType,
            perTimeNumber = _perTimeNumber
        };
        // lastTime becomes restTimes. With triggerAcquireReward the first payout happens at once,
        // otherwise at the next check.
        dailyRewardList.Add(aUnit);
        if (triggerAcquireReward)
        {
            AcquireDailyReward(aUnit);
        }
        SaveDataToLocal();
    }

    public bool AcquireDailyReward(DailyRewardUnit unit)
    {
        //已处理
        if (unit.lastAcquireTime == DateTime.Today) { return false; }
        //已结束
        if (unit.restTimes == 0) { return false; }

        // Example: a unit with restTimes 3 pays now and drops to 2, and one with 1 drops to 0 and
        // is removed. A value of -1 is never decremented.
        UFSingleton<GameDataManager>.Instance.AddCurrency(unit.currencyType, unit.perTimeNumber);
        OnAcquireDailyReward(unit.currencyType, unit.perTimeNumber);

        if (unit.restTimes != -1)
        {
            unit.restTimes -= 1;
        }
        unit.lastAcquireTime = DateTime.Today;

        if (unit.restTimes == 0)
        {
            OnDailyRewardOver(unit);
            dailyRewardList.Remove(unit);
        }

        SaveDataToLocal();
        return true;
    }

    void OnAcquireDailyReward(CurrencyType currencyType, int number)
    {
        Debug.LogError("领取奖励：" + currencyType.ToString() + " " + number);
    }
    void OnDailyRewardOver(DailyRewardUnit unit)
    {
        DebugTools.Log("领取奖励结束：" + unit.currencyType);
    }
    void ReadDataFormLocal()
    {
        string aJsonString = PlayerPrefs.GetString("DailyRewardData", string.Empty);
        dailyRewardList = JsonMapper.ToObject<List<DailyRewardUnit>>(aJsonString);
        if (dailyRewardList == null)
        {
            dailyRewardList = new List<DailyRewardUnit>();
        }
    }

    void SaveDataToLocal()
    {
        string aJsonString = JsonMapper.ToJson(dailyRewardList);
        PlayerPrefs.SetString("DailyRewardData", aJsonString);
        PlayerPrefs.Save();
    }
}
