using UnityEngine;

/// <summary>
/// Marked to run in edit mode, but declares no members or behaviour of its own.
/// </summary>
[ExecuteInEditMode]
public class quaternionInspector : MonoBehaviour {
}
