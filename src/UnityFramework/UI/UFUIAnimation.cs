/*
 * Plays show and hide tweens on UI forms with DOTween, picking by animation type: a scale pop, a
 * vertical slide or a canvas-group fade. A param of 0 plays the show tween and 1 the hide tween.
 * The callback runs only when the tween completes, except for the None type, which calls it at
 * once.
 */
using DG.Tweening;
using UnityEngine;

namespace UnityFramework.UI
{
    public class UFUIAnimation
    {
        /// <summary>
        /// 播放动画
        /// </summary>
        public static void PlayAnimation(UIFormBase uiForm, UIFormAnimationType animationType, System.Action callback, int param)
        {
            // A null form returns without calling the callback, so a caller waiting on it is never
            // resumed.
            if (uiForm == null)
            {
                return;
            }
            // A type matching no case also plays nothing and never calls back.
            switch (animationType)
            {
                case UIFormAnimationType.None:
                    // None calls back synchronously, before PlayAnimation returns.
                    callback();
                    break;
                case UIFormAnimationType.Popup:
                    Animation_Popup(uiForm, callback, param);
                    break;
                case UIFormAnimationType.Slide:
                    Animation_Slide(uiForm, callback, param);
                    break;
                case UIFormAnimationType.Fade:
                    Animation_Fade(uiForm, callback, param);
                    break;
            }
        }

        /// <summary>
        /// 参数列表：0-显示启动动画； 1=隐藏动画。
        /// </summary>
        private static void Animation_Popup(UIFormBase uiForm, System.Action callback, int param)
        {
            Tweener _t = null;
            // Each animation sets its start value before tweening, so it begins the same way even
            // if an earlier tween stopped halfway. A param other than 0 or 1 does nothing and
            // never calls back.
            if (param == 0)
            {
                uiForm.transform.localScale = Vector3.zero;
                _t = uiForm.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
                // SetUpdate(true) runs the tween on unscaled time, so it still plays when
                // Time.timeScale is 0.
                _t.SetUpdate(true);
                _t.OnComplete(() =>
                {
                    callback();
                });
            }
            else if (param == 1)
            {
                uiForm.transform.localScale = Vector3.one;
                _t = uiForm.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
                _t.SetUpdate(true);
                _t.OnComplete(() =>
                {
                    callback();
                });
            }
        }

        /// <summary>
        /// 参数列表：0-显示启动动画； 1=隐藏动画。
        /// </summary>
        private static void Animation_Slide(UIFormBase uiForm, System.Action callback, int param)
        {
            Tweener _t = null;
            if (param == 0)
            {
                // Showing starts 600 units above the rest position and eases down to zero. Hiding
                // reverses this.
                uiForm.rect.anchoredPosition = new Vector2(0, UFUIDefine.SLIDE_DISTANCE);
                _t = uiForm.rect.DOAnchorPos(Vector2.zero, 0.55f).SetEase(Ease.OutBack);
                _t.SetUpdate(true);
                _t.OnComplete(() =>
                {
                    callback();
                });
            }
            else if (param == 1)
            {
                uiForm.rect.anchoredPosition = new Vector2(0, 0);
                _t = uiForm.rect.DOAnchorPos(new Vector2(0, UFUIDefine.SLIDE_DISTANCE), 0.4f).SetEase(Ease.InBack);
                _t.SetUpdate(true);
                _t.OnComplete(() =>
                {
                    callback();
                });
            }
        }

        /// <summary>
        /// 参数列表：0-显示启动动画； 1=隐藏动画。
        /// </summary>
        private static void Animation_Fade(UIFormBase uiForm, System.Action callback, int param)
        {
            Tweener _t = null;
            if (param == 0)
            {
                uiForm.canvasGroup.alpha = 0;
                _t = uiForm.canvasGroup.DOFade(1, 0.8f);
                _t.SetUpdate(true);
                _t.OnComplete(() =>
                {
                    callback();
                });
            }
            else if (param == 1)
            {
                uiForm.canvasGroup.alpha = 1;
                // Fading out takes UIFORM_ANIMATION_SPEED / 2, which is 0.5 s, against 0.8 s for
                // fading in.
                _t = uiForm.canvasGroup.DOFade(0, UFUIDefine.UIFORM_ANIMATION_SPEED / 2);
                _t.SetUpdate(true);
                _t.OnComplete(() =>
                {
                    callback();
                });
            }
        }

        /// <summary>
        /// Unlike the form tweens, this one has no SetUpdate(true), so it follows Time.timeScale.
        /// It also starts from the current scale.
        /// </summary>
        public static void PlayAnimation(Transform tran, System.Action callback, int param)
        {
            // param 0 scales up to one and 1 down to zero, as for the forms; callback runs when the
            // tween ends.
            tran.DOScale(param == 0 ? Vector3.one : Vector3.zero, 1f).OnComplete(() =>
            {
                callback();
            });
        }
    }
}
