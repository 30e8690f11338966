using System;
using UnityEngine;

namespace UnityFramework.UI
{
    /// <summary>
    /// Base class for transitions played by an Animator that has a "Transition" trigger.
    /// </summary>
    public abstract class UITransitionBase : MonoBehaviour
    {
        /// <summary>
        /// 是否在转场
        /// </summary>
        public bool isTransition = false;

        public UITransitionType transitionType;

        private Animator animator;

        private Action onTransitionHalf;
        private Action onTransitionEnd;

        private void Awake()
        {
            // Before OnAwake hides the object: Start runs only at the first ShowTransition, and would
            // then end the transition just begun.
            Initial();
            OnAwake();
        }

        void Start()
        {
            OnStart();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Initial()
        {
            // 不在转换时
            isTransition = false;
        }

        public virtual void OnAwake()
        {
            animator = GetComponent<Animator>();
            // Starts hidden. ShowTransition needs OnAwake to have run so that animator is set.
            gameObject.SetActive(false);
        }

        public virtual void OnStart()
        {

        }

        /// <summary>
        /// 显示过渡
        /// </summary>
        public virtual void ShowTransition(Action halfCallback, Action endCallback)
        {
            // Each call replaces both callbacks, so only the latest pair fires.
            onTransitionHalf = halfCallback;
            onTransitionEnd = endCallback;

            // 显示对象
            gameObject.SetActive(true);
            animator.SetTrigger("Transition");
            isTransition = true;
        }

        /// <summary>
        /// 过渡中途
        /// </summary>
        public virtual void OnTransitionHalf()
        {
            if (onTransitionHalf != null) { onTransitionHalf(); }
        }

        /// <summary>
        /// 过渡结束
        /// </summary>
        public virtual void OnTransitionEnd()
        {
            // The end callback runs before deactivation, while isTransition is still true.
            if (onTransitionEnd != null) { onTransitionEnd(); }
            isTransition = false;
            gameObject.SetActive(false);
        }
    }
}
