/*
 * Saves this object's position as the chapter 2 spawn point when a collider tagged "character"
 * enters its trigger.
 */
using UnityEngine;

public class gameCheckpoint : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.tag.Equals("character")) {
			Root.ins.gameC2.saveSpawnPoint(this.transform.position);
			Debug.Log(other.name + " hit " + this.name, other.gameObject);
		}
	}
}
