using UnityEngine;
using UnityFramework.UI;

/// <summary>
/// Draws an effect shown inside a UI form (sprites and particles) at an order relative to the form,
/// so it can show above or within the form's UI.
/// </summary>
public class FxOrderInUI : MonoBehaviour
{
    /// <summary>
    /// Sets every renderer below this object to base + order. The base is layer when it is 0 or more,
    /// and with -1 the current order of the form the effect sits in (0 outside a form).
    /// </summary>
    public void SetOrder(int order, int layer)
    {
        int baseOrder = layer;
        if (layer < 0)
        {
            UIFormBase form = GetComponentInParent<UIFormBase>();
            baseOrder = form != null ? form.currentOrder : 0;
        }
        StickManUtils.SetFxSortingOrder(gameObject, baseOrder + order, "=");
    }
}
