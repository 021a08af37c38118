/*
 * Exposes transform operations as single public calls: reparenting, copying another transform's
 * pose, and animated moves and scales through AnimationsLibrary.
 */
using UnityEngine;

public class TransformBridge : MonoBehaviour
{
	public void ChangeParent(Transform newParent = null, bool resetPosition = false, bool resetRotation = false, bool setActive = false){
		// Uses the default world-position-stays reparent, so the object keeps its world pose
		// unless it is reset below; a null parent moves it to the scene root.
		transform.SetParent (newParent);
		if (resetPosition){
			transform.localPosition = Vector3.zero;
		}
		if (resetRotation){
			transform.localEulerAngles = Vector3.zero;
		}
		if (setActive) {
			transform.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Copies position and rotation in world space but scale as local scale.
	/// </summary>
	public void Mirror(Transform target, bool pos = true, bool rot = false, bool sca = false){
		if (pos) {
			transform.position = target.position;
		}
		if (rot) {
			transform.eulerAngles = target.eulerAngles;
		}
		if (sca) {
			transform.localScale = target.localScale;
		}
	}

	#region movement
	public void MoveToTransform(Transform finalTransform, float duration){
		// The transform-based moves pass world positions and false.
		AnimationsLibrary.ins.move(transform,transform.position,finalTransform.position,duration,false,null,0f);
	}
	public void MoveToFromTransform(Transform startTransform, Transform finalTransform, float duration){
		AnimationsLibrary.ins.move(transform,startTransform.position,finalTransform.position,duration,false,null,0f);
	}
	public void MoveToPosition(Vector3 finalPosition, float duration){
		// The vector-based moves pass the local position and true, so finalPosition is read in the
		// same space as that starting point.
		AnimationsLibrary.ins.move(transform,transform.localPosition,finalPosition,duration,true,null,0f);
	}
	public void MoveToFromPosition(Vector3 startPosition, Vector3 finalPosition, float duration){
		AnimationsLibrary.ins.move(transform,startPosition,finalPosition,duration,true,null,0f);
	}
	#endregion

	#region scale
	public void ScaleToSize(Vector3 size, float duration){
		// Scaling starts from the current local scale unless a starting size is given.
		AnimationsLibrary.ins.scale(transform, transform.localScale, size, duration, 0f);
	}
	public void ScaleToFromSize(Vector3 fromSize, Vector3 toSize, float duration){
		AnimationsLibrary.ins.scale(transform, fromSize, toSize, duration, 0f);
	}
	#endregion
	public void setPosition(Vector3 newPosition){ 
		transform.position = newPosition;
	}
}
