/*
 * Internal tween target: takes float progress, gives duration and time-scale choice, validity
 * check and finish hook.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Tweens
{
    interface ITweenValue
    {
        void TweenValue(float floatPercentage);

        bool ignoreTimeScale { get; }

        float duration { get; }

        bool ValidTarget();

        void Finished();
    }
}
