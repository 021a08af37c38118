using UnityEngine;

/// <summary>
/// Creates count copies of a prefab as children, each at a random spot inside a box around this
/// object.
/// </summary>
public class spawnNearby : MonoBehaviour {

	public Transform objectToSpawn;
	public float xRadius,yRadius,zRadius;
	public int count;

	public void spawn () {
		for (int i=0;i<count;i++) {
			Transform t = Instantiate(objectToSpawn) as Transform;
			t.SetParent(transform);
			// Each offset is drawn separately per axis from minus to plus its radius, in local
			// space, so the box scales and turns with this object.
			t.localPosition = new Vector3(Random.Range(-xRadius,xRadius),Random.Range(-yRadius,yRadius),Random.Range(-zRadius,zRadius));
		}
	}
}
