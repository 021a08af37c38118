// Stand-in for tk2d (2D Toolkit)'s sprite base: colour, scale and the sprite shown by name.
// Nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public string spriteName = "";

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}
