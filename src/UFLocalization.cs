using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多语言文字：Configs/Localization 表中每行一个Key，含中文与英文
/// The language follows the system language; the table is read on first use.
/// </summary>
public class UFLocalization : UFSingleton<UFLocalization>
{
    public class LocalizationData
    {
        public string Key;
        public string Chinese;
        public string English;
    }

    private Dictionary<string, LocalizationData> texts;

    /// <summary>
    /// A key missing from the table is logged and returned as it is, so the caller still has a
    /// string to show.
    /// </summary>
    public string GetLocalizationText(string key)
    {
        if (texts == null)
        {
            LoadTexts();
        }

        LocalizationData data;
        if (!texts.TryGetValue(key, out data))
        {
            DebugTools.LogError("缺少本地化文字 Key=>" + key);
            return key;
        }
        return IsChinese() ? data.Chinese : data.English;
    }

    public bool IsChinese()
    {
        SystemLanguage language = Application.systemLanguage;
        return language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional;
    }

    private void LoadTexts()
    {
        texts = new Dictionary<string, LocalizationData>();
        List<LocalizationData> list = ConfigLoader.LoadConfig<LocalizationData>("Configs/Localization");
        if (list == null)
        {
            DebugTools.LogError("本地化配置文件为空");
            return;
        }
        // A key given twice keeps its last row.
        foreach (LocalizationData data in list)
        {
            texts[data.Key] = data;
        }
    }
}
