using UnityEngine;

/// <summary>
/// Turns trigger enter and exit into inspector events, filtered by the tag of the other collider.
/// </summary>
public class colliderBridge : MonoBehaviour {

	public UnityEngine.Events.UnityEvent onTriggerEnter;
	public UnityEngine.Events.UnityEvent onTriggerExit;
	public string tagToCompare = "character";

	void OnTriggerEnter(Collider other){
		// An empty tagToCompare turns off the filter, so every collider fires the event.
		if (!string.IsNullOrEmpty (tagToCompare)) {
			if (!other.tag.Equals (tagToCompare)) {
				return;
			}
		}
		onTriggerEnter.Invoke ();
	}
	
	void OnTriggerExit(Collider other){
		if (!string.IsNullOrEmpty (tagToCompare)) {
			if (!other.tag.Equals (tagToCompare))
				return;
		}
		onTriggerExit.Invoke ();
	}
}
