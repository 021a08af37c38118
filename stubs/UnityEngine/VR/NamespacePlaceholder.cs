// Placeholder: src/ names the namespace UnityEngine.VR but uses none of its types.
namespace UnityEngine.VR
{
    internal static class NamespacePlaceholder
    {
    }
}
