/*
 * Sends StartEvent and StopEvent to its own object when a collider tagged like the character
 * enters or leaves.
 */
using UnityEngine;

public class EventUnit : MonoBehaviour {

	void OnTriggerEnter ( Collider other ) {
		if ( other.tag == Root.ins.character.tag ) {
			transform.SendMessage("StartEvent");
		} 
	}

	void OnTriggerExit ( Collider other ) {
		if ( other.tag == Root.ins.character.tag ) {
			transform.SendMessage("StopEvent");
		} 
	}
}
