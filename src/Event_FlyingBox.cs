/*
 * Plays the box's flyingBox animation each time StartEvent arrives; SetupEvent and StopEvent do
 * nothing.
 */
using UnityEngine;

public class Event_FlyingBox : MonoBehaviour {

	public Transform box;
	
	public void SetupEvent() {
	}
	
	public void StartEvent() {
		box.GetComponent<Animation>().Play("flyingBox");
	}
	
	public void StopEvent() {
	}
}
