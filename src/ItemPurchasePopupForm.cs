/*
 * Popup form registered as ItemPurchasePopupForm. After the base setup, Awake gives both buttons
 * the click sound. Initial splits a comma-separated package string into entries, loads a
 * PackageItemUnit prefab for each entry, and splits each entry on the '丨' character.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;

public class ItemPurchasePopupForm : UIFormBase
{
    public Button button_Confirm;
	public Button button_Cancel;

	public Transform container;

    #region 生命周期
    private void Awake()
    {
        uiFormName = UIFormName.ItemPurchasePopupForm;
        uiFormType = UnityFramework.UI.UIFormType.Popup;
        OnAwake();

		button_Cancel.onClick.AddListener(()=> {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
		});
		button_Confirm.onClick.AddListener(()=> {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
		});
    }

    // Use this for initialization
    void Start ()
    {
        OnStart();
    }
    #endregion

	private void Initial()
	{
        string package = string.Empty;
        string[] iteminfos = package.Split(',');
        foreach (string iteminfo in iteminfos)
        {
            PackageItemUnit itemUnit = UFSingleton<UFResourcesManager>.Instance.LoadResources<PackageItemUnit>("Prefabs/UI/PackageItemUnit", false);
            string[] className_name = iteminfo.Split('丨');
        }
	}
}
