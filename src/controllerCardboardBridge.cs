/*
 * Only stores a controller reference; it reads no input itself.
 */
using UnityEngine;

public class controllerCardboardBridge : MonoBehaviour {

    public controller Controller;
}
