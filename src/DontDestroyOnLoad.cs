/*
 * Keeps the attached GameObject alive across scene loads by flagging it in Awake.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

	void Awake () {
        DontDestroyOnLoad(transform.gameObject); 
	}
	
}
