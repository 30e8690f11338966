/*
 * Controls the single mask GameObject found under RootCanvas/Popup, which blocks or dims what lies
 * behind popups. A click on it asks UFUIManager to close the top popup if that popup allows it.
 * The transparency level sets both alpha and whether the mask catches raycasts. Sorting is done by
 * a Canvas added to the mask the first time it needs an order other than the current one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityFramework.UI
{
    /// <summary>
    /// 遮  罩  管  理  器
    /// </summary>
    internal class UIMaskManager : UFSingleton<UIMaskManager>
    {
        private GameObject uiMask;
        private Image uiMaskImage;

        public int currentOrder = 0;
        
        private void Awake()
        {
            // Initial can also run from UFUIManager.Initial; both calls look up the same object.
            Initial();
            uiMask.GetComponent<Button>().onClick.AddListener(() =>
            {
                UFSingleton<UFUIManager>.Instance.ClosePopupFormByBlock();
            });
        }
        
        public void Initial()
        {
            uiMask = UFUnityTools.FindHiddenGameObject("RootCanvas/Popup", "UIMask");
            // If no mask is found, the fields stay unset and the mask stays unused.
            if (uiMask == null)
            {
                return;
            }
            
            uiMaskImage = uiMask.GetComponent<Image>();
            uiMask.SetActive(false);
        }

        public void ShowUIMask(UIMaskTransparency transparency)
        {
            float a = GetAlphaByTransparency(transparency);
            
            uiMaskImage.color = new Color(uiMaskImage.color.r, uiMaskImage.color.g, uiMaskImage.color.b, a);
            uiMaskImage.gameObject.SetActive(true);
        }

        public void SetUIMaskTop()
        {
            uiMask.transform.SetAsLastSibling();
        }

        public void SetMaskOrder(int value)
        {
            // currentOrder starts at 0, so a first request for 0 returns without adding a Canvas.
            if (currentOrder == value)
            {
                return;
            }
            //应该不消耗性能


            if (uiMask.GetComponent<Canvas>() == null)
            {
                var canvas = uiMask.gameObject.AddComponent<Canvas>();
                canvas.overrideSorting = true;
                // A nested Canvas needs its own GraphicRaycaster for the mask's Button to keep
                // receiving clicks.
                uiMask.gameObject.AddComponent<GraphicRaycaster>();
            }

            uiMask.GetComponent<Canvas>().sortingOrder = value;
            currentOrder = value;
        }
        
        public void CloseUIMask()
        {
            uiMask.SetActive(false);
        }

        private float GetAlphaByTransparency(UIMaskTransparency transparency)
        {
            float alpha = 0;
            switch (transparency)
            {
                // Every level but IgnoreRaycast makes the mask catch clicks. An unlisted value
                // gives alpha 0 and leaves raycastTarget unchanged.
                case UIMaskTransparency.None:
                    uiMaskImage.raycastTarget = true;
                    alpha = 0f;//0
                    break;
                case UIMaskTransparency.Transparent:
                    uiMaskImage.raycastTarget = true;
                    alpha = 0.5f;//127
                    break;
                case UIMaskTransparency.Translucent:
                    uiMaskImage.raycastTarget = true;
                    alpha = 0.8f;//200
                    break;
                case UIMaskTransparency.Opaque:
                    uiMaskImage.raycastTarget = true;
                    alpha = 1f;//255
                    break;
                case UIMaskTransparency.IgnoreRaycast:
                    uiMaskImage.raycastTarget = false;
                    alpha = 0f;//0
                    break;
            }

            return alpha;
        }
    }
}
