// Stand-in for tk2d (2D Toolkit)'s tk2dSpriteAnimator, state only: which clip plays.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string currentClip;

    public void Play()
    {
        Play("default");
    }

    public void Play(string name)
    {
        currentClip = name;
    }

    public void Stop()
    {
        currentClip = null;
    }
}
