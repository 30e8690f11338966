/*
 * Settings popup. The music and sound sliders write straight into AudioManager's volumes, two
 * toggle buttons flip flags in PlayerSettingData and swap their On/Off child objects, and a third
 * button opens the agreement form. Awake wires these handlers, hides the optional video-button
 * toggle and moves the vibration button to x = 50. OnOpen copies the current volumes and flags
 * back into the controls each time the form is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using static GlobalDefine;
using DG.Tweening;
using UnityFramework.UI;
using UnityEngine.Events;
using UnityFramework;

public class SettingForm : UIFormBase
{
    public Slider slider_Music;
    public Slider slider_Sound;

    public Button button_Vibration;
    public Button button_Videotape;

    public Button button_Agreement;

    void Awake()
    {
        AutoGetFields();
        uiFormName = UIFormName.SettingForm;
        uiFormType = UIFormType.Popup;
        closeByBlock = true;
        base.OnAwake();
        
        // This handler fires on every drag step, so the volume changes while the slider moves.
        slider_Music.onValueChanged.AddListener((value) => {
            UFSingleton<AudioManager>.Instance.musicVolume = value;
        });
        slider_Sound.onValueChanged.AddListener((value) => {
            UFSingleton<AudioManager>.Instance.soundVolume = value;
        });

        // This button is optional; every use of it first checks that it is assigned.
        if (button_Videotape != null)
        {
            button_Videotape.onClick.AddListener(() => {
                UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
                PlayerSettingData.ShowVideoButton = !PlayerSettingData.ShowVideoButton;
                // On and Off are children found by name and always set opposite to each other, so
                // exactly one of them shows the flag's state.
                button_Videotape.transform.Find("On").gameObject.SetActive(PlayerSettingData.ShowVideoButton);
                button_Videotape.transform.Find("Off").gameObject.SetActive(!PlayerSettingData.ShowVideoButton);

            });
        }

        button_Vibration.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            PlayerSettingData.OpenCamVibration = !PlayerSettingData.OpenCamVibration;
            button_Vibration.transform.Find("On").gameObject.SetActive(PlayerSettingData.OpenCamVibration);
            button_Vibration.transform.Find("Off").gameObject.SetActive(!PlayerSettingData.OpenCamVibration);
        });

        button_Agreement.onClick.AddListener(() =>
        {
            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.AgreementForm);
        });

        if (button_Videotape != null)
        {
            button_Videotape.gameObject.SetActive(false);
        }
        // Only the anchored x is changed, to 50; the existing y is kept.
        RectTransform rect = button_Vibration.GetComponent<RectTransform>();
        Vector2 p = rect.anchoredPosition;
        p.x = 50;
        rect.anchoredPosition = p;
    }

    void Start()
    {
        base.OnStart();
    }
    protected override void OnOpen()
    {
        base.OnOpen();
        // Assigning a different value raises onValueChanged, which writes the same volume back to
        // AudioManager, so nothing actually changes.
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


}
