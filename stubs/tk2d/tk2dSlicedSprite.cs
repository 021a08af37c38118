// Stand-in for tk2d (2D Toolkit)'s tk2dSlicedSprite: a sprite with its own dimensions.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(1f, 1f);
}
