using UnityEngine;

/// <summary>
/// On start, activates every listed object unless disabled is set.
/// </summary>
public class setActiveOnStart : MonoBehaviour {

	public GameObject[] objects;
	public bool disabled;
	// Use this for initialization
	void Start () {
		if (disabled)
			return;
		for (int i=0; i<objects.Length; i++) {
			objects[i].SetActive(true);
		}
	}
}
