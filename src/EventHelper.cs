/*
 * Holds an event's completion flag and its trigger objects; triggersNeeded first hides every
 * trigger and then shows only those at the given indexes, with null leaving all of them hidden.
 */
using UnityEngine;

public class EventHelper : MonoBehaviour {

	public bool eventCompleted;
	public bool replayable;
	public Transform[] triggers;

	void Start() {
		foreach (Transform t in triggers) {
			t.gameObject.SetActive(false);
		}
	}

	public void triggersNeeded(int[] indexes) {
		foreach (Transform t in triggers) {
			t.gameObject.SetActive(false);
		}

		if (indexes == null) return;

		foreach (int i in indexes) {
			triggers[i].gameObject.SetActive(true);	
		}
	}
}
