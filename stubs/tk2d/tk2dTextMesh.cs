// Stand-in for tk2d (2D Toolkit)'s tk2dTextMesh: colour and text; each new text is written to the
// console and the driver's log, as the screen's stand-in.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public Color color = Color.white;
    string shown = "";

    public string text
    {
        get { return shown; }
        set
        {
            string next = value ?? "";
            if (next == shown)
                return;
            shown = next;
            if (next.Length > 0)
                Debug.Log("[" + name + "] " + next);
        }
    }
}
