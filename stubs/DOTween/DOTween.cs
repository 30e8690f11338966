// Stand-in for the DOTween plug-in (DG.Tweening): the DOTween entry points and the loop that runs the
// tweens. Tweens advance once a frame on EngineHost.FrameUpdate; EngineHost.Resetting drops them all.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            TweenManager.AddActive(sequence);
            return sequence;
        }

        // Kills the running tweens of a target and returns how many; with complete, each first jumps to
        // its end and completes.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in TweenManager.ActiveWithTarget(targetOrId))
            {
                t.Kill(complete);
                count++;
            }
            return count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return TweenManager.ActiveWithTarget(targetOrId).Count > 0;
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> activeTweens = new List<Tween>();

        static TweenManager()
        {
            EngineHost.FrameUpdate += Update;
            EngineHost.Resetting += () =>
            {
                foreach (Tween t in activeTweens)
                {
                    t.active = false;
                }
                activeTweens.Clear();
            };
        }

        internal static T AddActive<T>(T t) where T : Tween
        {
            activeTweens.Add(t);
            return t;
        }

        // A nested tween is run by its sequence.
        internal static void RemoveFromActive(Tween t)
        {
            activeTweens.Remove(t);
        }

        internal static List<Tween> ActiveWithTarget(object target)
        {
            List<Tween> result = new List<Tween>();
            if (target == null)
            {
                return result;
            }
            foreach (Tween t in activeTweens)
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    result.Add(t);
                }
            }
            return result;
        }

        private static void Update()
        {
            // A snapshot: callbacks may create and kill tweens; new ones run from the next frame.
            foreach (Tween t in activeTweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                try
                {
                    t.Update(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (System.Exception e)
                {
                    // A tween whose setter fails is dropped, as DOTween's safe mode does.
                    t.active = false;
                    Debug.LogException(e);
                }
            }
            activeTweens.RemoveAll(t => !t.active);
        }
    }
}
