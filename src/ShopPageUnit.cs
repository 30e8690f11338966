using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop page: a row per goods of its GoodsType (ConfigData.GetItems, in GoodsSort order), each
/// a PackageItemUnit with name, price and a buy button. Buying goes through
/// GameDataManager.PurchaseShopItem: real money through the store, coins or diamonds from the
/// balance.
/// </summary>
public class ShopPageUnit : MonoBehaviour
{
    public GlobalDefine.GoodsType goodsType;
    public Transform container;

    public void Initial(GlobalDefine.GoodsType _goodsType)
    {
        goodsType = _goodsType;
        UFUnityTools.DestroyAllChildObject(container);

        List<GlobalDefine.ConfigData_Item> items = ConfigData.GetItems(goodsType);
        if (items == null)
            return;

        bool chinese = UFSingleton<UFLocalization>.Instance.IsChinese();
        foreach (GlobalDefine.ConfigData_Item item in items)
        {
            PackageItemUnit unit = UFSingleton<UFResourcesManager>.Instance.LoadResources<PackageItemUnit>("Prefabs/UI/PackageItemUnit", true);
            unit.transform.SetParentAndInitial(container);
            unit.name = "PackageItemUnit_" + item.ID;
            // A goods row shows its first content entry, e.g. the diamonds of a diamond pack.
            List<PackageItemUnitData> unitDatas = item.ToPackageUnitDataList();
            if (unitDatas != null && unitDatas.Count != 0)
            {
                unit.Initial(unitDatas[0]);
            }

            // Children are optional in the row prefab, as in PackageItemUnit itself.
            SetText(unit.transform, "Name", chinese ? item.GoodsName : item.Column4);
            SetText(unit.transform, "Price", item.Price.ToString());
            Transform priceIcon = unit.transform.FindChildRecursion("PriceIcon");
            if (priceIcon != null)
            {
                priceIcon.GetComponent<Image>().sprite = TextureData.GetTexture(item.CoinType.ToString() + "Icon");
            }
            Button buyButton = unit.GetComponentInChildren<Button>(true);
            if (buyButton != null)
            {
                buyButton.onClick.AddListener(() =>
                {
                    UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
                    Purchase(item);
                });
            }
        }
    }

    /// <summary>
    /// A failed payment shows its own tip (the store, or the short-currency toast).
    /// </summary>
    void Purchase(GlobalDefine.ConfigData_Item item)
    {
        UFSingleton<GameDataManager>.Instance.PurchaseShopItem(item, success =>
        {
            if (success)
            {
                UFSingleton<AudioManager>.Instance.PlayAudio("Acquire" + item.GoodsType.ToString());
            }
        });
    }

    void SetText(Transform unit, string childName, string text)
    {
        Transform child = unit.FindChildRecursion(childName);
        if (child != null)
        {
            child.GetComponent<Text>().text = text;
        }
    }
}
