// Stand-in for the Cardboard SDK's StereoController: whether it renders directly.
using UnityEngine;

public class StereoController : MonoBehaviour
{
    public bool directRender = true;
}
