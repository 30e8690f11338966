// Stand-in for the DOTween plug-in (DG.Tweening): tweens, tweeners and sequences.
// A tween moves its target's value over the frames the engine steps (EngineHost.FrameUpdate, with
// Time.deltaTime, or Time.unscaledDeltaTime after SetUpdate(true)), after its delay, through its loops,
// and calls OnStart and OnComplete when due; then it is killed. A tween whose target object has been
// destroyed is killed without callbacks, as DOTween's safe mode does.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        OutQuart,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType;
        internal bool isIndependentUpdate;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;

        internal bool active = true;
        // Set once the tween has been updated or nested: its delay, loops and nesting no longer change.
        internal bool creationLocked;
        internal Sequence sequenceParent;
        internal bool startupDone;
        internal bool playedOnce;
        internal bool isComplete;
        internal float elapsedDelay;
        internal float fullPosition;

        // Reads the start values: done when the tween first plays, after its delay.
        internal abstract void Startup();

        // Puts the target where the tween is at localTime within one loop (0..duration).
        internal abstract void ApplyLocal(float localTime, int loopIndex);

        internal bool IsTargetDestroyed()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }

        // Moves the tween to a position on its whole timeline (all loops).
        internal void Goto(float position)
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            fullPosition = position;
            int loopIndex;
            float local;
            if (duration <= 0f)
            {
                loopIndex = loops == -1 ? 0 : loops - 1;
                local = duration;
            }
            else if (loops != -1 && position >= duration * loops)
            {
                loopIndex = loops - 1;
                local = duration;
            }
            else
            {
                loopIndex = (int)(position / duration);
                local = position - loopIndex * duration;
            }
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                local = duration - local;
            }
            ApplyLocal(local, loopIndex);
        }

        // One frame for a tween that is not nested in a sequence.
        internal void Update(float deltaTime)
        {
            if (!active)
            {
                return;
            }
            creationLocked = true;
            if (IsTargetDestroyed())
            {
                active = false;
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                {
                    return;
                }
                deltaTime = elapsedDelay - delay;
            }
            if (!playedOnce)
            {
                playedOnce = true;
                if (!startupDone)
                {
                    startupDone = true;
                    Startup();
                }
                InvokeCallback(onStart);
                if (!active)
                {
                    return;
                }
            }
            float position = fullPosition + deltaTime;
            bool finished = loops != -1 && position >= duration * loops;
            if (finished)
            {
                position = duration * loops;
            }
            Goto(position);
            if (!active || !finished)
            {
                return;
            }
            isComplete = true;
            active = false;
            InvokeCallback(onComplete);
        }

        // Jumps to the end and calls OnComplete; a tween with infinite loops has no end.
        internal void Complete()
        {
            if (!active || loops == -1)
            {
                return;
            }
            Goto(duration * loops);
            if (!active)
            {
                return;
            }
            isComplete = true;
            active = false;
            InvokeCallback(onComplete);
        }

        internal static void InvokeCallback(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float overshoot = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuart:
                    t -= 1f;
                    return 1f - t * t * t * t;
                case Ease.InBack:
                    return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
                default:
                    // Ease.OutQuad, also DOTween's default for a tweener whose ease is unset.
                    return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            easeType = Ease.OutQuad;
        }
    }

    // A tweener of one value read and written through its target.
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly T endValue;
        private readonly Func<T, T, float, T> lerp;
        private T startValue;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void ApplyLocal(float localTime, int loopIndex)
        {
            if (IsTargetDestroyed())
            {
                return;
            }
            float t = duration <= 0f ? 1f : Evaluate(easeType, localTime / duration);
            setter(lerp(startValue, endValue, t));
        }
    }
}
