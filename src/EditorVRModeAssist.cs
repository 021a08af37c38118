/*
 * Declares an empty component flagged with ExecuteInEditMode, so it also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorVRModeAssist : MonoBehaviour {

}
