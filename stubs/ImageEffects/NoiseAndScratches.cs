// Stand-in for Unity Standard Assets' NoiseAndScratches screen effect: on or off only.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class NoiseAndScratches : MonoBehaviour
    {
    }
}
