using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions.ColorPicker
{
    /// <summary>
    /// Identifies some of the colors in the color slider
    /// </summary>
    public enum ColorValues
    {
        /// <summary>
        /// Hue, Saturation and Value come after the RGBA channels.
        /// </summary>
        R, G, B, A, Hue, Saturation, Value
    }
}
