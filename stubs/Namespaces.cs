// Stand-in for the Unity engine and its Standard Assets: namespaces the scripts import but take
// nothing from. Each holds one internal placeholder so that the namespace exists.
namespace UnityEngine.Assertions
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Rendering
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityStandardAssets.ImageEffects
{
    internal static class NamespacePlaceholder
    {
    }
}
