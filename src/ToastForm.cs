using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityFramework.UI;

/// <summary>
/// Short message shown for UFUIDefine.TOAST_FORM_DURATION seconds, then faded out over
/// TOAST_GRADIENT_SPEED seconds and closed. Its ToastUpdateArgs arrive through
/// UI_UpdateFormContent right after the form is shown.
/// </summary>
public class ToastForm : UIFormBase
{
    public enum ToastTipsType
    {
        Text,
    }

    public Text text_Description;
    public Image image_Icon;

    /// <summary>
    /// Set on open and cleared by the first content, so a toast still fading out keeps its text
    /// when the next toast's content is broadcast.
    /// </summary>
    private bool waitForContent;

    void Awake()
    {
        uiFormName = UIFormName.ToastForm;
        uiFormType = UIFormType.Toast;
        base.OnAwake();

        AutoGetFields();
        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    void Start()
    {
        base.OnStart();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        waitForContent = true;
    }

    void UpdateUIFormHandler(UpdateUIFormData uData)
    {
        if (uData.uiFormName != uiFormName || !waitForContent)
            return;
        waitForContent = false;

        ToastUpdateArgs args = (ToastUpdateArgs)uData.content;
        text_Description.text = args.description;
        // Every sender so far sends text only (ToastTipsType.Text), so the icon is optional; it
        // shows only when the sender gave one.
        if (image_Icon != null)
        {
            image_Icon.gameObject.SetActive(args.icon != null);
            image_Icon.sprite = args.icon;
        }

        // Unscaled time, so a toast shown while the game is paused still goes away.
        DOTween.Kill(canvasGroup);
        canvasGroup.alpha = 1;
        canvasGroup.DOFade(0, UFUIDefine.TOAST_GRADIENT_SPEED).SetDelay(UFUIDefine.TOAST_FORM_DURATION).SetUpdate(true)
            .OnComplete(() =>
            {
                CloseUIForm(null);
            });
    }
}
