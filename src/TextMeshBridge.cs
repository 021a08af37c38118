/*
 * Fills a tk2d text mesh with a localized string when the object starts.
 */
using UnityEngine;

public class TextMeshBridge : MonoBehaviour {

	public tk2dTextMesh textMesh;
	public string localizeKey;

	void Start(){
		if (textMesh == null) {
			textMesh = GetComponent<tk2dTextMesh> ();
		}
		// An empty key leaves the text as authored.
		if (!string.IsNullOrEmpty (localizeKey)) {
			textMesh.text = Localizer.getString (localizeKey);
		}
	}
}
