using UnityEngine;

/// <summary>
/// Each frame, copies the chosen world Euler axes of parent onto this object, eased by
/// smoothFactor.
/// </summary>
public class followRotation : MonoBehaviour {

	private Transform selfTransform;
	public Transform parent;
	public bool x;
	public bool y;
	public bool z;
	private Vector3 rotVector;
	private float _x;
	private float _y;
	private float _z;

	[Range(0f,1f)]
	public float smoothFactor = 1f;

	void Awake(){
		selfTransform = transform;
		rotVector = new Vector3 (x ? 1 : 0, y ? 1 : 0, z ? 1 : 0);
	}

	void Update(){
	if (x) {
			// A smoothFactor of 1 snaps to the parent's angle; 0.5 closes half the gap each frame,
			// so the speed depends on the frame rate.
			_x = Mathf.LerpAngle (selfTransform.eulerAngles.x, parent.eulerAngles.x, smoothFactor);
		}
		if (y) {
			_y = Mathf.LerpAngle (selfTransform.eulerAngles.y, parent.eulerAngles.y, smoothFactor);
		}
		if (z) {
			_z = Mathf.LerpAngle (selfTransform.eulerAngles.z, parent.eulerAngles.z, smoothFactor);
		}
		// Axes that are switched off are written from _x, _y or _z, which stay zero, so those axes
		// are forced to 0 rather than kept.
		selfTransform.eulerAngles = new Vector3 (_x,_y,_z);
	}
}
