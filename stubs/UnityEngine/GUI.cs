// Stand-in for Unity's immediate-mode GUI: Label keeps the last text drawn.
namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>The stand-in's record of the last label text.</summary>
        public static string LastLabel { get; private set; }

        public static void Label(Rect position, string text)
        {
            LastLabel = text;
        }
    }
}
