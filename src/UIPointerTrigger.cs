/*
 * Forwards pointer-down and pointer-up events from the UI event system to two optional callbacks;
 * an unset callback simply ignores its event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPointerTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public System.Action onPointerDown;
    public System.Action onPointerUp;

    public void OnPointerDown(PointerEventData eventData) {
        if (onPointerDown != null)
        {
            onPointerDown();
        }
    }
    public void OnPointerUp(PointerEventData eventData) {
        if (onPointerUp != null)
        {
            onPointerUp();
        }
    }
}
