// Placeholder: src/ names the namespace UnityEngine.UI but uses none of its types.
namespace UnityEngine.UI
{
    internal static class NamespacePlaceholder
    {
    }
}
