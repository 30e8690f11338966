/*
 * Fills a reward popup from a RewardFormArgs payload and closes it when the claim button is
 * pressed. The payload arrives through the UI_UpdateFormContent event, which is subscribed in
 * Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityFramework;
using UnityFramework.UI;

public class RewardFormArgs
{
    public string title;
    /// <summary>
    /// Maps each currency to the amount shown in its row.
    /// </summary>
    public Dictionary<CurrencyType, int> content;
}
public class ClaimRewardForm : UIFormBase
{
    public Button button_Claim;
    public Text text_Title;
    public Transform container;
    
    void Awake()
    {
        uiFormName = UIFormName.ClaimRewardForm;
        uiFormType = UIFormType.Popup;

        closeByBlock = true;
        button_Claim.onClick.AddListener(()=>{
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm(null);
        });

        base.OnAwake();

        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    void Start ()
    {
        base.OnStart();
	}

    void UpdateUIFormHandler(UpdateUIFormData uData)
    {
        if(uData.uiFormName!=uiFormName)
            return;

        // All rows are hidden first, so rows left over from an earlier reward with more entries
        // stay hidden.
        UFUnityTools.SetChildObjectState(container, false);

        RewardFormArgs args=(RewardFormArgs)uData.content;

        text_Title.text=args.title;

        int index = 0;
        // Rows are filled in the dictionary's enumeration order, one child per entry, so the
        // container needs at least as many children as there are entries. An entry with value 50
        // shows "+50", and its icon key is the currency name followed by "Icon".
        foreach(var kv in args.content)
        {
            Transform row = container.GetChild(index);
            row.gameObject.SetActive(true);
            row.GetComponentInChildren<Image>().sprite = TextureData.GetTexture(kv.Key+"Icon");
            row.GetComponentInChildren<Text>().text = "+"+kv.Value;
            index++;
        }
    }
}
