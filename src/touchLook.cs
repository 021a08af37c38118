using UnityEngine;

/// <summary>
/// Root.TH; nothing in the scripts calls into it.
/// </summary>
public class touchLook : MonoBehaviour {
}
