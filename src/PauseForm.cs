/*
 * Provides the in-game pause popup, with volume sliders, setting toggles, resume and quit. Slider
 * changes are written straight to AudioManager, and the toggles flip PlayerSettingData flags.
 * OnOpen copies the current values back into the controls each time the form opens. Each toggle
 * button shows its state through two children named "On" and "Off".
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using UnityFramework.UI;


public class PauseForm : UIFormBase
{
    public Slider slider_Music;
    public Slider slider_Sound;
    public Button button_Quit;
    public Button button_Resume;
    public Button button_Vibration;
    public Button button_Videotape;

    void Awake()
    {
        // Called before any field below is used, since the rest of Awake touches the buttons and
        // sliders.
        AutoGetFields();
        uiFormName = UIFormName.PauseForm;
        uiFormType = UIFormType.Popup;
        base.OnAwake();

        slider_Music.onValueChanged.AddListener(value =>
        {
            UFSingleton<AudioManager>.Instance.musicVolume = value;
        });

        slider_Sound.onValueChanged.AddListener(value =>
        {
            UFSingleton<AudioManager>.Instance.soundVolume = value;
        });

        // The video button is optional, so every use of it is guarded by a null check.
        if (button_Videotape != null)
        {
            button_Videotape.onClick.AddListener(() =>
            {
                UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

                // The flag is flipped first, and the On/Off children then mirror its new value.
                PlayerSettingData.ShowVideoButton = !PlayerSettingData.ShowVideoButton;
                button_Videotape.transform.Find("On").gameObject.SetActive(PlayerSettingData.ShowVideoButton);
                button_Videotape.transform.Find("Off").gameObject.SetActive(!PlayerSettingData.ShowVideoButton);
            });
        }

        button_Vibration.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            PlayerSettingData.OpenCamVibration = !PlayerSettingData.OpenCamVibration;
            button_Vibration.transform.Find("On").gameObject.SetActive(PlayerSettingData.OpenCamVibration);
            button_Vibration.transform.Find("Off").gameObject.SetActive(!PlayerSettingData.OpenCamVibration);
        });

        button_Resume.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            UFSingleton<GameController>.Instance.ResumeGame();
        });
        // The steps run in order: close this popup, resume the game, load the menu scene, and
        // finally notify GameController that the game was quit.
        button_Quit.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            UFSingleton<UFUIManager>.Instance.CloseUIForm();
            UFSingleton<GameController>.Instance.ResumeGame();
            UFSingleton<GameController>.Instance.EnterMenuScene(true);
            UFSingleton<GameController>.Instance.OnGameQuit();
        });


        // The video button is always hidden here, and the vibration button is moved to x = 50
        // while keeping its y.
        if (button_Videotape != null)
        {
            button_Videotape.gameObject.SetActive(false);
        }
        RectTransform vibrationRect = button_Vibration.GetComponent<RectTransform>();
        Vector2 rectPos = vibrationRect.anchoredPosition;
        rectPos.x = 50;
        vibrationRect.anchoredPosition = rectPos;
    }

    void Start()
    {
        base.OnStart();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Assigning a slider value fires onValueChanged when the value differs, which writes the
        // same volume back to AudioManager.
        slider_Music.value = UFSingleton<AudioManager>.Instance.musicVolume;
        slider_Sound.value = UFSingleton<AudioManager>.Instance.soundVolume;
        if (button_Videotape != null)
        {
            button_Videotape.transform.Find("On").gameObject.SetActive(PlayerSettingData.ShowVideoButton);
            button_Videotape.transform.Find("Off").gameObject.SetActive(!PlayerSettingData.ShowVideoButton);
        }
        button_Vibration.transform.Find("On").gameObject.SetActive(PlayerSettingData.OpenCamVibration);
        button_Vibration.transform.Find("Off").gameObject.SetActive(!PlayerSettingData.OpenCamVibration);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
}
