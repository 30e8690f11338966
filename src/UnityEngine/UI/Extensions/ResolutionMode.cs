/*
 * Resolution granularity choice: none, per segment or per line; None is the default value.
 */
namespace UnityEngine.UI.Extensions
{
    public enum ResolutionMode
    {
        None,
        PerSegment,
        PerLine
    }
}
