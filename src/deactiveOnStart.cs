/*
 * Switches its object off during the first moments after a level loads and logs the object's path
 * in the hierarchy.
 */
using UnityEngine;

public class deactiveOnStart : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// The 0.1 s window means objects that wake up later in play, for example when spawned, are
		// left active.
		if (gameObject.activeSelf && Time.timeSinceLevelLoad < 0.1f) {
			Debug.Log ("deactivate "+getHir(),this);
			gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Builds a path of up to five ancestors, such as Root/Panel/Button. Once a parent is missing,
	/// the exception from reading it is caught and the path built so far is returned.
	/// </summary>
	string getHir(){
		string hir = string.Empty;
		try {
			hir = transform.gameObject.name;
		} catch {
			return hir;
		}
		try {
			hir = transform.parent.gameObject.name + '/' + hir;
		} catch {
			return hir;
		}
		try {
			hir = transform.parent.parent.gameObject.name + '/' + hir;
		} catch {
			return hir;
		}
		try {
			hir = transform.parent.parent.parent.gameObject.name + '/' + hir;
		} catch {
			return hir;
		}
		try {
			hir = transform.parent.parent.parent.parent.gameObject.name + '/' + hir;
		} catch {
			return hir;
		}
		try {
			hir = transform.parent.parent.parent.parent.parent.gameObject.name + '/' + hir;
		} catch {
			return hir;
		}
		return hir;
	}
}
