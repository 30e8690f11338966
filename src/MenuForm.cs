/*
 * Main menu form. Its buttons play the click sound and then open the scene, achievement or setting
 * form, or start a webpage share through SDKBinding. Awake hides every logo, and each OnOpen shows
 * the one that matches the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuForm : UnityFramework.UI.UIFormBase
{
    public Button button_Start;
    public Button button_Achievement;
    public Button button_Setting;
    public Button button_Share;
    public GameObject[] logo;

    #region 生命周期
    private void Awake()
    {
        uiFormName = UIFormName.MenuForm;
        uiFormType = UnityFramework.UI.UIFormType.Normal;
        OnAwake();
        AutoGetFields();
        button_Start.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.SceneForm);
        });
        button_Achievement.onClick.AddListener(()=> {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.AchievementForm);
        });
        button_Setting.onClick.AddListener(()=> {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.SettingForm);
        });
        button_Share.onClick.AddListener(()=> {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            // The share callback ignores its success flag, so the menu shows no result either way.
            Singleton<SDKBinding>.Instance.Share(ShareSDKType.Share, ShareContentType.Webpage, (success) => {
            });
        });

        // Hiding every logo here keeps all of them off until OnOpen picks one.
        foreach (var item in logo)
        {
            item.gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start ()
    {
        OnStart();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Index 0 is the Chinese logo and 1 the other; the array needs at least two entries.
        // The other logo is hidden, so a later language change leaves only one active.
        if (UFSingleton<UFLocalization>.Instance.IsChinese())
        {
            logo[0].SetActive(true);
            logo[1].SetActive(false);
        }
        else
        {
            logo[1].SetActive(true);
            logo[0].SetActive(false);
        }
    }

    protected override void OnClose()
    {
        // Adds nothing beyond the base close behaviour.
        base.OnClose();
    }
    #endregion
}
