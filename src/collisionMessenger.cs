using UnityEngine;

/// <summary>
/// Holds collision, trigger and tag settings next to Unity's enter message handlers.
/// </summary>
public class collisionMessenger : MonoBehaviour {

	public bool onCollision;
	public string lookForTag;
	public bool onTrigger = true;
	void OnTriggerEnter(){
	}
	void OnCollisionEnter(){
	}
}
