/*
 * Bundles a toast's tips type, description text and icon sprite into one argument object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityFramework;
using UnityFramework.UI;
using ElneTix;

public class ToastUpdateArgs
{
    public ToastForm.ToastTipsType tipsType;
    public string description;
    public Sprite icon;
}
