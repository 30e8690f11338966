/*
 * Registers a normal UI form named LogoForm, with autoStretchBG set before the base form's OnAwake
 * runs.
 */
using UnityEngine;

public class LogoForm : UnityFramework.UI.UIFormBase
{
    #region 生命周期
    private void Awake()
    {
        uiFormName = UIFormName.LogoForm;
        uiFormType = UnityFramework.UI.UIFormType.Normal;
        autoStretchBG = true;
        OnAwake();
    }

    // Use this for initialization
    void Start ()
    {
        
    }
    #endregion
}
