// Placeholder: src/ names the namespace UnityEngine.Sprites but uses none of its types.
namespace UnityEngine.Sprites
{
    internal static class NamespacePlaceholder
    {
    }
}
