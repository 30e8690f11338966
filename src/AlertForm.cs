/*
 * Shows a two-button alert popup whose labels and button actions are supplied from outside. Button
 * actions arrive through BindingEvents, and the three label texts arrive through the
 * UI_UpdateFormContent event, which is subscribed in OnAwake and removed in OnDestroy. Both click
 * handlers play the click sound and then call the stored action if there is one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityFramework;
using UnityFramework.UI;
using System;

public class AlertForm : UIFormBase
{
    public Button confirmButton;
    public Button cancelButton;
    public Text contentText;
    public Text confirmText;
    public Text cancelText;

    protected Action onConfirmEvent;
    protected Action onCancelEvent;

    protected override void OnAwake()
    {
        uiFormName = UIFormName.AlertForm;
        uiFormType = UIFormType.Popup;

        uiMaskTransparency = UIMaskTransparency.Transparent;
        // The form is cached, and CheckCloseEvent clears the stored actions, so each new showing
        // needs fresh bindings.
        needToCache = true;

        confirmButton.onClick.AddListener(()=>{
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            if (onConfirmEvent != null)
            {
                onConfirmEvent();
            }
        });

        cancelButton.onClick.AddListener(()=>{
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            if (onCancelEvent != null)
            {
                onCancelEvent();
            }
        });
        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);

        base.OnAwake();
    }

    void Start ()
    {
        base.OnStart();
	}

    /// <summary>
    /// Overwrites both actions. A null argument leaves that button with only its click sound.
    /// </summary>
    protected override void BindingEvents(Action event1, Action event2)
    {
        onConfirmEvent = event1;
        onCancelEvent = event2;
    }

    protected override void CheckCloseEvent()
    {
        base.CheckCloseEvent();

        // Cleared after the base close check so that actions bound for one showing cannot fire on
        // a later one.
        onConfirmEvent = null;
        onCancelEvent = null;
    }

    /// <summary>
    /// Events for other forms are ignored. The content must be a string array of at least three
    /// entries: body, confirm label and cancel label, in that order.
    /// </summary>
    void UpdateUIFormHandler(UpdateUIFormData data)
    {
        if(data.uiFormName==uiFormName)
        {
            string[] descriptions =(string[]) data.content;
            contentText.text = descriptions[0];
            confirmText.text = descriptions[1];
            cancelText.text = descriptions[2];
        }
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }
}
