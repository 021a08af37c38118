using UnityEngine;
using System.Collections;

public class SunShaft : MonoBehaviour {

	public enum RotationAxis{
		x,
		y,
		z
	}
	
	// The light source.
	public Transform LightSourceTransform;
	
	// The axis to rotate around.
	public RotationAxis rotationAxis = RotationAxis.y;

	// The rotation rqxis is converted to Vector3. (rotation axis = x -> Vector3 (1,0,0))
	private Vector3 rotationAxisVector;
	private Vector3 defRotation;
	private Vector3 directionVector;

	private float xAngle;
	private float yAngle;
	private float zAngle;

	public float shaftAngle;


	/// <summary>
	/// defRotation keeps the other two angles, and refresh adds the chosen axis's angle to it.
	/// </summary>
	void OnEnable(){
		print (Mathf.Atan (1f)*Mathf.Rad2Deg);
		switch (rotationAxis) {
		case RotationAxis.x:
			rotationAxisVector = new Vector3 (1, 0, 0); 
			defRotation = transform.eulerAngles - transform.eulerAngles.x*rotationAxisVector;
			break;
		case RotationAxis.y:
				rotationAxisVector = new Vector3 (0, 1, 0);
			defRotation = transform.eulerAngles - transform.eulerAngles.y*rotationAxisVector;
			break;
		case RotationAxis.z:
			rotationAxisVector = new Vector3 (0, 0, 1);
			defRotation = transform.eulerAngles - transform.eulerAngles.z*rotationAxisVector;
			break;
		}

		StartCoroutine ("behaveiour");

	}

	void OnDisable(){
		StopCoroutine ("behaveiour");
	}

	private IEnumerator behaveiour(){
		while (true) {
			refresh ();
			yield return new WaitForSeconds (.02f);
		}
	}

	/// <summary>
	/// Each axis case splits on the sign of one component so the arctangent lands in the right
	/// half-turn, since Atan alone covers only -90 to 90 degrees.
	/// </summary>
	private void refresh(){
		// direction from this object to the light
		directionVector = (LightSourceTransform.position - transform.position);

		switch (rotationAxis) {
		case RotationAxis.x:
			if(directionVector.y>0){
				shaftAngle = 90f+Mathf.Atan(directionVector.z/directionVector.y)*Mathf.Rad2Deg;
			}else{
				shaftAngle = 270f+Mathf.Atan(directionVector.z/directionVector.y)*Mathf.Rad2Deg;
			}
			break;
		case RotationAxis.y:
				// With x equal to 0 the division gives infinity and Atan returns plus or minus 90.
				if (directionVector.x<0) {
					shaftAngle = 90f - Mathf.Atan (directionVector.z / directionVector.x) * Mathf.Rad2Deg;
				}else{
					shaftAngle = 270f - Mathf.Atan (directionVector.z / directionVector.x) * Mathf.Rad2Deg;;
				}
			break;
		case RotationAxis.z:
			if(directionVector.y>0){
				shaftAngle = -Mathf.Atan(directionVector.x/directionVector.y)*Mathf.Rad2Deg;
			}else{
				shaftAngle = 180f-Mathf.Atan(directionVector.x/directionVector.y)*Mathf.Rad2Deg;
			}

			break;
		}
		
		// Rotating the shaft to face the light.
		transform.eulerAngles = defRotation + rotationAxisVector * shaftAngle;
		
	}



}
