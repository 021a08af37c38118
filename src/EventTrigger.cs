/*
 * Passes the character's collisions to an event object, by default this trigger's parent. Entering
 * sends StopEvent for an end trigger and StartEvent otherwise, and leaving a trigger that is
 * neither start nor end sends StopEvent.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour {

	public bool starts;
	public bool ends;
	public Transform event_transform;

	void Awake () {
		if (event_transform == null)
			event_transform = transform.parent;
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == Root.ins.character.tag) {

			if (ends) {
				event_transform.SendMessage("StopEvent");
			} else {
				event_transform.SendMessage("StartEvent");
			}
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.tag == Root.ins.character.tag && !starts && !ends) {
			event_transform.SendMessage("StopEvent");
		}
	}
}
