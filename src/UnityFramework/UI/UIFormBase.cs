using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.Tools;

namespace UnityFramework.UI
{
    /// <summary>
    /// Base class of every UI form. UFUIManager parents the form to its layer container, then calls
    /// ShowUIForm; CloseUIForm plays the close animation and then hides (cached) or destroys the form.
    /// </summary>
    public class UIFormBase : MonoBehaviour
    {
        public UIFormName uiFormName;
        public UIFormType uiFormType;
        public UIMaskTransparency uiMaskTransparency;
        public UIFormAnimationType animationType;
        /// <summary>
        /// 关闭时只隐藏，不销毁
        /// </summary>
        public bool needToCache;
        /// <summary>
        /// 点击遮罩关闭
        /// </summary>
        public bool closeByBlock;
        /// <summary>
        /// 显示时将子节点BG拉伸至全屏
        /// </summary>
        public bool autoStretchBG;

        public int currentOrder;
        public RectTransform rect;
        public CanvasGroup canvasGroup;

        private Action onCloseEvent;

        /// <summary>
        /// Runs only for forms without an Awake of their own (AlertForm); the others call OnAwake
        /// from their own Awake.
        /// </summary>
        private void Awake()
        {
            OnAwake();
        }

        void Start()
        {
            OnStart();
        }

        /// <summary>
        /// Forms set uiFormName, uiFormType and the flags before calling this.
        /// </summary>
        protected virtual void OnAwake()
        {
            rect = GetComponent<RectTransform>();
            canvasGroup = GetComponent<CanvasGroup>();
            // The fade animation needs a CanvasGroup on every form.
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }

        /// <summary>
        /// Fits the form inside the iPhoneX safe area only when UFUIDefine.AUTO_ADJUST_DEVICE is on;
        /// forms that set their own layout do it after this call.
        /// </summary>
        protected virtual void OnStart()
        {
            if (UFUIDefine.AUTO_ADJUST_DEVICE && UFUnityTools.GetDeviceType() == IPhoneDeviceType.IPhoneX)
            {
                UITools.SetFullScreen(rect, true);
            }
        }

        /// <summary>
        /// OnOpen runs at once, before the caller broadcasts the form content; onOpenEvent runs when
        /// the open animation ends.
        /// </summary>
        public void ShowUIForm(Action onOpenEvent, Action onCloseEvent, Action event1, Action event2)
        {
            this.onCloseEvent = onCloseEvent;
            BindingEvents(event1, event2);

            gameObject.SetActive(true);
            if (autoStretchBG && transform.Find("BG") != null)
            {
                UITools.StretchToFullScreen(transform.Find("BG").GetComponent<RectTransform>());
            }
            OnOpen();

            UFUIAnimation.PlayAnimation(this, GetAnimationType(), () =>
            {
                if (onOpenEvent != null) { onOpenEvent(); }
            }, 0);
        }

        /// <summary>
        /// After the close animation: OnClose, CheckCloseEvent (the onCloseEvent given to ShowUIForm),
        /// the callback, then the form is hidden if cached and destroyed otherwise.
        /// </summary>
        public void CloseUIForm(Action callback)
        {
            UFUIAnimation.PlayAnimation(this, GetAnimationType(), () =>
            {
                OnClose();
                CheckCloseEvent();
                if (callback != null) { callback(); }

                if (needToCache)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject);
                }
            }, 1);
        }

        /// <summary>
        /// 再次显示（上层弹窗关闭后）；不再调用OnOpen
        /// </summary>
        public void Redisplay()
        {
            gameObject.SetActive(true);
            if (UFUIDefine.PLAY_ANIMATION_ON_REDISPLAY)
            {
                UFUIAnimation.PlayAnimation(this, GetAnimationType(), () => { }, 0);
            }
        }

        public void SetUIFormTop()
        {
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// The form gets its own override-sorting Canvas the first time, with a GraphicRaycaster so
        /// its buttons still take clicks.
        /// </summary>
        public void SetFormOrder(int order)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
                gameObject.AddComponent<GraphicRaycaster>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
            currentOrder = order;
        }

        protected virtual void BindingEvents(Action event1, Action event2)
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }

        protected virtual void CheckCloseEvent()
        {
            if (onCloseEvent != null)
            {
                Action closeEvent = onCloseEvent;
                onCloseEvent = null;
                closeEvent();
            }
        }

        /// <summary>
        /// Binds every empty field declared by the form class to the child of the same name, found
        /// anywhere below the form: a GameObject, or the component of the field's type on that child.
        /// </summary>
        protected void AutoGetFields()
        {
            for (Type type = GetType(); type != typeof(UIFormBase); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool isGameObject = field.FieldType == typeof(GameObject);
                    if (!isGameObject && !typeof(Component).IsAssignableFrom(field.FieldType)) continue;
                    if ((field.GetValue(this) as UnityEngine.Object) != null) continue;

                    Transform child = transform.FindChildRecursion(field.Name);
                    if (child == null) continue;
                    field.SetValue(this, isGameObject ? (object)child.gameObject : child.GetComponent(field.FieldType));
                }
            }
        }

        /// <summary>
        /// Normal forms are moved by UFUIManager.SwitchNormalForm, so they play no animation here.
        /// </summary>
        private UIFormAnimationType GetAnimationType()
        {
            return uiFormType == UIFormType.Normal ? UIFormAnimationType.None : animationType;
        }
    }
}
