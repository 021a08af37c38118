using UnityEngine;

/// <summary>
/// Forwards the renderer's visibility callbacks to methods named in the inspector on another
/// object, through SendMessage.
/// </summary>
public class rendererBridge : MonoBehaviour {

	public Transform script;
	public string functionForOBV;
	public string functionForOBIv;

	void OnBecameVisible(){
		script.SendMessage (functionForOBV);
	}
	void OnBecameInvisible(){
		script.SendMessage (functionForOBIv);
	}
}
