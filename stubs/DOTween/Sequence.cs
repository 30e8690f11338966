// Stand-in for the DOTween plug-in (DG.Tweening): Sequence, a timeline of nested tweens.
// An appended tween starts where the sequence's timeline ended, after its own delay; it reads its start
// values when the sequence reaches it, and its OnStart and OnComplete are called as the sequence passes
// its start and end. Nested tweens follow the sequence's update settings, not their own.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> sequencedTweens = new List<Tween>();
        private readonly List<float> sequencedPositions = new List<float>();
        private int lastLoopIndex;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void DoAppend(Tween t)
        {
            if (creationLocked || t == null || !t.active || t.creationLocked || ReferenceEquals(t, this))
            {
                return;
            }
            TweenManager.RemoveFromActive(t);
            float position = duration + t.delay;
            t.creationLocked = true;
            t.sequenceParent = this;
            // An infinitely looping tween plays once inside a sequence.
            if (t.loops == -1)
            {
                t.loops = 1;
            }
            t.delay = 0f;
            sequencedTweens.Add(t);
            sequencedPositions.Add(position);
            duration = position + t.duration * t.loops;
        }

        internal override void Startup()
        {
        }

        internal override void ApplyLocal(float localTime, int loopIndex)
        {
            if (loopIndex != lastLoopIndex)
            {
                lastLoopIndex = loopIndex;
                foreach (Tween t in sequencedTweens)
                {
                    t.isComplete = false;
                }
            }
            float time = duration <= 0f ? localTime : Evaluate(easeType, localTime / duration) * duration;
            for (int i = 0; i < sequencedTweens.Count; i++)
            {
                if (!active)
                {
                    return;
                }
                Tween t = sequencedTweens[i];
                float start = sequencedPositions[i];
                float length = t.duration * t.loops;
                if (time < start)
                {
                    // Not reached yet, or passed backwards by a yoyo loop.
                    if (t.startupDone)
                    {
                        t.Goto(0f);
                    }
                    continue;
                }
                float local = time - start < length ? time - start : length;
                if (t.isComplete && local >= length)
                {
                    continue;
                }
                if (!t.playedOnce)
                {
                    t.playedOnce = true;
                    if (!t.startupDone)
                    {
                        t.startupDone = true;
                        t.Startup();
                    }
                    InvokeCallback(t.onStart);
                }
                t.Goto(local);
                if (local >= length && !t.isComplete)
                {
                    t.isComplete = true;
                    InvokeCallback(t.onComplete);
                }
            }
        }
    }
}
