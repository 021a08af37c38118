// Stand-in for Unity Standard Assets' ColorCorrectionCurves screen effect: on or off only.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
    }
}
