// Stand-in for the Cardboard SDK's CardboardHead: whether it follows the headset's rotation
// (there is no headset here, so nothing turns it).
using UnityEngine;

public class CardboardHead : MonoBehaviour
{
    public bool trackRotation = true;
}
