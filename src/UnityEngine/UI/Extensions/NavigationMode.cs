/*
 * Two navigation modes; Auto is member zero, so it is the default value.
 */
namespace UnityEngine.UI.Extensions
{
    public enum NavigationMode
    {
        Auto,
        Manual
    }
}
