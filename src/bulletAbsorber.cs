using UnityEngine;

/// <summary>
/// Sends any collider tagged bullet that hits this object back to the shared pool.
/// </summary>
public class bulletAbsorber : MonoBehaviour {

	void OnCollisionEnter(Collision other){
		if (other.collider.tag.Equals ("bullet")) {
			Root.ins.gameC2.commonPool.despawn(other.transform);
		}
	}
}
