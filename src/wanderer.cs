using UnityEngine;
using System.Collections;

/// <summary>
/// Drifts this object, which target always refers to, between random points around its position at
/// wake-up, one leg after another.
/// </summary>
public class wanderer : MonoBehaviour {
	Transform target;
	public float range;
	public bool freezeX,freezeY,freezeZ;
	private Vector3 startPos;
	private Vector3 initPos;
	private Vector3 finPos;
	private float l = 200f;
	void Awake(){
		if (target == null) {
			target = transform;
		}
		startPos = target.position;
	}
	void OnEnable(){
		StartCoroutine ("wandering");
	}
	void OnDisable(){
		StopCoroutine ("wandering");
	}
	IEnumerator wandering(){
		while(true)
		{
			initPos = target.position;
			// A frozen axis gets zero offset, so it eases back to its starting coordinate; the
			// others land within range of startPos, not of the current position.
			finPos = startPos + new Vector3 (range * Random.Range (-1f, 1f) * (freezeX ? 0 : 1), range * Random.Range (-1f, 1f) * (freezeY ? 0 : 1), range * Random.Range (-1f, 1f) * (freezeZ ? 0 : 1));
			int j=1;
			// Each leg takes 200 steps of 0.03 s, about 6 s, whatever its length, so longer legs
			// move faster.
			while(j<l+1f)
			{
				target.position = Vector3.Lerp(initPos,finPos,((float)j/l));
				yield return new WaitForSeconds(.03f);
				j++;
			}
			yield return null;
		}
	}
}
