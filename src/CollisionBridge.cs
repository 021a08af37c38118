/*
 * Invokes the enter and exit UnityEvents for collisions with objects tagged tagToCompare, or with
 * any object when tagToCompare is empty; every entering collision is logged first.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionBridge : MonoBehaviour {

	public UnityEvent onCollisionEnter;
	public UnityEvent onCollisionExit;

	public string tagToCompare = "character";

	void OnCollisionEnter(Collision other){
		Debug.Log("Collider " + other.gameObject.name + " hit " + name , other.gameObject);	
		if(!string.IsNullOrEmpty(tagToCompare) && !other.gameObject.tag.Equals(tagToCompare)){
			return;
		}
		onCollisionEnter.Invoke();
	}

	void OnCollisionExit(Collision other){
		if(!string.IsNullOrEmpty(tagToCompare) && !other.gameObject.tag.Equals(tagToCompare)){
			return;
		}
		onCollisionExit.Invoke();
	}
}
