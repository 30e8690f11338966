/*
 * Static player settings stored in PlayerPrefs, with each setter saving right away.
 */
using UnityEngine;

public class PlayerSettingData
{
    public static bool OpenCamVibration
    {
        get
        {
            // If the key was never written, the default of 1 reads as enabled.
            return UnityEngine.PlayerPrefs.GetInt("OpenCamVibration", 1) == 1;
        }
        set
        {
            UnityEngine.PlayerPrefs.SetInt("OpenCamVibration", value ? 1 : 0);
            UnityEngine.PlayerPrefs.Save();
        }
    }


    public static bool ShowVideoButton
    {
        get
        {
            return false;
        }
        set
        {
            UnityEngine.PlayerPrefs.SetInt("ShowOpenVideoButton", value ? 1 : 0);
            UnityEngine.PlayerPrefs.Save();
            // The broadcast lets the gameplay form refresh its video button after the value
            // changes.
            UFEventCenter.BroadCast<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, new UpdateUIFormData(UIFormName.GameplayForm, UIFormEvent.UpdateOpenVideoButton, null));
        }
    }
}
