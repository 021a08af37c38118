/*
 * An empty component with no fields or methods; adding it only marks a GameObject with this type.
 */
using UnityEngine;

public class iconer : MonoBehaviour {

}
