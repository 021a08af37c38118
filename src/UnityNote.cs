/*
 * Stores a free-text info string on a GameObject; it has no behaviour.
 */
using UnityEngine;

public class UnityNote : MonoBehaviour {

    public string info = string.Empty;
}
