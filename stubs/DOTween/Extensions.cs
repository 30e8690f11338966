// Stand-in for the DOTween plug-in (DG.Tweening): the chained settings (TweenSettingsExtensions) and
// the control calls (TweenExtensions). Settings that change timing take effect only before the tween
// first plays or is nested in a sequence, as in DOTween.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.creationLocked)
            {
                t.delay = delay;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, LoopType.Restart);
        }

        // -1 loops forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && !t.creationLocked)
            {
                t.loops = loops;
                t.loopType = loopType;
            }
            return t;
        }

        // true runs the tween on unscaled time, so it plays on while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onStart = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.DoAppend(t);
            }
            return s;
        }
    }

    public static class TweenExtensions
    {
        // With complete, the tween first jumps to its end and calls OnComplete. A nested tween is
        // controlled by its sequence and is not killed alone.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenceParent != null)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            t.active = false;
            TweenManager.RemoveFromActive(t);
        }
    }
}
