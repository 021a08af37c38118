// Stand-in for the Cardboard SDK's Cardboard: the headset's settings as values; SDK is set in
// Awake; Recenter logs.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public static Cardboard SDK;

    public bool VRModeEnabled = true;
    public bool TapIsTrigger = true;
    public bool EnableAlignmentMarker = true;
    public float StereoScreenScale = 1f;

    void Awake()
    {
        if (SDK == null)
            SDK = this;
    }

    public void Recenter()
    {
        Debug.Log("Cardboard recentered");
    }
}
