/*
 * Holds one package item's data, passed in through Initial, and at Start shows either the Chinese
 * or the English variant of the description, icon and label children under Content, following
 * UFLocalization.IsChinese. Each pair is toggled only when both of its children exist, so a prefab
 * lacking one side of a pair keeps that pair as authored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.Tools;
using UnityFramework.Core;

/// <summary>
/// Serializable so Unity can serialize and show it as the public data field of PackageItemUnit.
/// </summary>
[Serializable]
public class PackageItemUnitData
{
    public int id;

    public GlobalDefine.EntityType entityType;

    public int concreteValue;

    public PackageSendType sendType;

    public int lastTime;

    public string goodsName;

    public string goodsDescription;
}

public class PackageItemUnit : MonoBehaviour
{
    public PackageItemUnitData data;

    public bool specialFormat = false;

    /// <summary>
    /// Icon width and height per entity type; only the five types listed have an entry, so an
    /// indexer lookup for any other type throws.
    /// </summary>
    private static Dictionary<GlobalDefine.EntityType, Vector2> ITEM_ICON_SIZE = new Dictionary<GlobalDefine.EntityType, Vector2>()
    {
        { GlobalDefine.EntityType.Coins, new Vector2(147, 131) },
        { GlobalDefine.EntityType.Diamonds, new Vector2(147, 131) },
        { GlobalDefine.EntityType.Vehicle, new Vector2(213, 155) },
        { GlobalDefine.EntityType.Character, new Vector2(100, 100) },
        { GlobalDefine.EntityType.Scene, new Vector2(100, 100) },
    };

    void Start()
    {
        bool chinese = UFSingleton<UFLocalization>.Instance.IsChinese();

        // Description
        if (transform.Find("Content/Description_zh") != null && transform.Find("Content/Description_en") != null)
        {
            transform.Find("Content/Description_zh").gameObject.SetActive(chinese);
            transform.Find("Content/Description_en").gameObject.SetActive(!chinese);
        }

        // ItemIcon
        if (transform.Find("Content/ItemIcon_zh") != null && transform.Find("Content/ItemIcon_en") != null)
        {
            transform.Find("Content/ItemIcon_zh").gameObject.SetActive(chinese);
            transform.Find("Content/ItemIcon_en").gameObject.SetActive(!chinese);
        }

        // Labels
        if (transform.Find("Content/Labels_zh") != null && transform.Find("Content/Labels_en") != null)
        {
            transform.Find("Content/Labels_zh").gameObject.SetActive(chinese);
            transform.Find("Content/Labels_en").gameObject.SetActive(!chinese);
        }
    }

    /// <summary>
    /// Only stores the data; nothing on screen is refreshed here, and Start's language toggling
    /// does not read it.
    /// </summary>
    public void Initial(PackageItemUnitData _data)
    {
        data = _data;
    }

}
