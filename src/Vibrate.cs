using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes an object around the local pose stored in Awake, using random offsets on chosen axes. New
/// targets are picked every 1/frequency seconds. In smooth mode a second coroutine eases toward
/// them instead of setting them directly. End stops both coroutines and puts the position back.
/// </summary>
public class Vibrate : MonoBehaviour {

	public bool beginOnEnable;
	public float positionIntensity;
	public float rotationIntensity;
	public float frequency = 30f;
	public bool position;
	public bool xPos;public bool yPos;public bool zPos;
	public bool rotation;
	public bool xRot;public bool yRot;public bool zRot;
	public bool smooth;

	private float amtPos;
	private float amtRot;
	private float freq;
	private float _xp;private float _yp;private float _zp;
	private float _xr;private float _yr;private float _zr;
	public Vector3 cachedPos;
	public Vector3 cachedRot;
	private float sx;private float sy;private float sz;


	/// <summary>
	/// Rest pose is taken once in Awake, so later shakes always return to it even if the object
	/// moved.
	/// </summary>
	void Awake(){
		cachedPos = transform.localPosition;
		cachedRot = transform.localEulerAngles;
	}

	void OnEnable(){
		if (beginOnEnable) {
			Begin ();
		}
	}
	void Begin(){

		// With the default of 30, a new target is picked about every 0.033 s.
		freq = 1f/frequency;
		amtPos = positionIntensity;
		amtRot = rotationIntensity;
		// Smooth mode eases toward both targets, so an axis group that is off rests where it is.
		targetPosition = cachedPos;
		targetRotation = cachedRot;
		StartCoroutine ("shake_c");
		if (smooth) {
			StartCoroutine("smoothShake_c");
		}
	}

	void End(){
		StopCoroutine ("shake_c");
		StopCoroutine ("smoothShake_c");
		transform.localPosition = cachedPos;
	}

	public Vector3 targetPosition;
	public Vector3 targetRotation;


	IEnumerator shake_c(){
		while(true)
		{
			if (position) {
				// Offsets for axes that are switched off are not rerolled, so they keep their last
				// value, which is zero before the first roll.
				if(xPos) _xp = Random.Range(-amtPos,amtPos);
				if(yPos) _yp = Random.Range(-amtPos,amtPos);
				if(zPos) _zp = Random.Range(-amtPos,amtPos);

				// For example, with cachedPos (0,1,0), intensity 0.1 and only xPos on, x falls in
				// [-0.1, 0.1] and y stays at 1.
				targetPosition = cachedPos+ new Vector3(_xp,_yp,_zp);
				if (!smooth) {
					transform.localPosition = targetPosition;
				}
			}
			if (rotation) {
				if(xRot)_xr = Random.Range(-amtRot,amtRot);
				if(yRot)_yr = Random.Range(-amtRot,amtRot);
				if(zRot)_zr = Random.Range(-amtRot,amtRot);

				targetRotation = cachedRot+ new Vector3(_xr,_yr,_zr);
				if (!smooth) {
					transform.localEulerAngles = targetRotation;
				}
			}
			yield return new WaitForSeconds(freq);
		}
	}

	private IEnumerator smoothShake_c()
	{
		while (true) {
			transform.localPosition = Vector3.Lerp (transform.localPosition, targetPosition, 0.3f);
			// LerpAngle takes the short way across the 0/360 wrap, so a target of 350 from 5 turns
			// backwards rather than nearly a full circle.
			sx = Mathf.LerpAngle(transform.localEulerAngles.x,targetRotation.x,0.3f);
			sy = Mathf.LerpAngle(transform.localEulerAngles.y,targetRotation.y,0.3f);
			sz = Mathf.LerpAngle(transform.localEulerAngles.z,targetRotation.z,0.3f);
			transform.localEulerAngles = new Vector3(sx,sy,sz);
			yield return new WaitForSeconds(.02f);
		}
	}
}
