/*
 * Sets the form's name and fixed type before the base OnAwake runs, then, after OnStart, calls
 * UITools.SetFullScreen on its RectTransform with false.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityFramework.Core;
using UnityFramework.Tools;
using UnityFramework.UI;

public class GameTipForm : UIFormBase
{
    private void Awake()
    {
        uiFormName = UIFormName.GameTipForm;
 
        uiFormType = UIFormType.Fixed;

        OnAwake();
    }

    void Start()
    {
        OnStart();

        UITools.SetFullScreen(GetComponent<RectTransform>(), false);
    }
}
