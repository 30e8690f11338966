/*
 * Shows a one-line tips popup that closes when confirmed. The text arrives through the
 * UI_UpdateFormContent event, which is subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityFramework;
using UnityFramework.UI;

public class TipsForm : UIFormBase
{
    public Button confirmButton;
    public Text description;
    
    void Awake()
    {
        uiFormName = UIFormName.TipsForm;
        uiFormType = UIFormType.Popup;

        uiMaskTransparency = UIMaskTransparency.Transparent;
        animationType = UIFormAnimationType.Popup;

        // Unlike the other popups, confirming plays no click sound.
        confirmButton.onClick.AddListener(()=>{
            UFSingleton<UFUIManager>.Instance.CloseUIForm(null);
        });
        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);

        base.OnAwake();
    }

    void Start ()
    {
        base.OnStart();
	}

    void UpdateUIFormHandler(UpdateUIFormData data)
    {
        if(data.uiFormName==uiFormName)
        {
            // Only the first entry of the string array is shown.
            string[] descriptions =(string[]) data.content;
            description.text = descriptions[0];
        }
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }
}
