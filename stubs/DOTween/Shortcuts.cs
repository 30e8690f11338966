// Stand-in for the DOTween plug-in (DG.Tweening): the shortcut tweens the scripts call, on Transform
// (ShortcutExtensions), on UI parts (DOTweenModuleUI) and on SpriteRenderer (DOTweenModuleSprite).
// The target of each is the object it is called on (what DOTween.Kill and IsTweening look for); a
// single-axis tween changes only that axis and leaves the others as they are at each frame.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    internal static class TweenLerp
    {
        // Unclamped, so overshooting eases (OutBack) overshoot the end value.
        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector2 LerpVector2(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        internal static Tweener To(object target, System.Func<float> getter, System.Action<float> setter, float endValue, float duration)
        {
            return TweenManager.AddActive(new ValueTweener<float>(target, getter, setter, endValue, duration, LerpFloat));
        }

        internal static Tweener To(object target, System.Func<Vector2> getter, System.Action<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.AddActive(new ValueTweener<Vector2>(target, getter, setter, endValue, duration, LerpVector2));
        }

        internal static Tweener To(object target, System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.AddActive(new ValueTweener<Vector3>(target, getter, setter, endValue, duration, LerpVector3));
        }

        internal static Tweener To(object target, System.Func<Color> getter, System.Action<Color> setter, Color endValue, float duration)
        {
            return TweenManager.AddActive(new ValueTweener<Color>(target, getter, setter, endValue, duration, LerpColor));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenLerp.To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return TweenLerp.To(target, () => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(x, s.y, s.z);
            }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return TweenLerp.To(target, () => target.localScale.y, y =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(s.x, y, s.z);
            }, endValue, duration);
        }

        /// <summary>
        /// DOMoveY takes no snapping argument here, unlike DOTween, where DOMoveY, DOLocalMove,
        /// DOLocalMoveX and DOAnchorPos take an optional snapping flag that rounds the tweened
        /// values to whole numbers; every value in this stub moves smoothly.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return TweenLerp.To(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, y, p.z);
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenLerp.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return TweenLerp.To(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return TweenLerp.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return TweenLerp.To(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenLerp.To(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return TweenLerp.To(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return TweenLerp.To(target, () => target.color.a, a =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration);
        }
    }
}
