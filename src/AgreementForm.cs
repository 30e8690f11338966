/*
 * Sets up a popup form that the shared mask can close when clicked, then runs the base setup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using UnityFramework.UI;

public class AgreementForm : UIFormBase
{
    void Awake() 
    {
        uiFormName = UIFormName.AgreementForm;
        uiFormType = UIFormType.Popup;
        closeByBlock = true;
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

}
