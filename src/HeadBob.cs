/*
 * Bobs this transform around its starting local position in a looping coroutine, with Begin and
 * End guarded by the stored coroutine reference so each acts only once.
 */
using UnityEngine;
using System.Collections;

public class HeadBob : MonoBehaviour {

	private Transform headTransform;

	public float intensity = 1.0f;

	public AnimationCurve curve;

	public float curveMultiplier = 0.5f;

	public float d = 20;

	private Vector3 headStartPos;

	Coroutine bob_cor_ref;

	// Use this for initialization
	void Start () 
	{
		headTransform = transform;
		headStartPos = headTransform.localPosition;
		Begin();
	}

	public void Begin()
	{
		if(bob_cor_ref != null) return;

		bob_cor_ref = StartCoroutine("bob");
	}

	public void End()
	{

		if(bob_cor_ref == null) return;
		StopCoroutine("bob");
		bob_cor_ref = null;
		headTransform.localPosition = headStartPos;
	}

	/* The coroutine that basically calculates everything
	 */
	IEnumerator bob()
	{
		int dir = 1;
		while(true)
		{
			for(int i = 0 ; i < d + 1; i ++)
			{
				// With d 20, each pass takes 21 steps of 0.02 s; height follows curve, while z
				// sweeps from -0.5 to 0.5 times curveMultiplier, reversing direction each pass.
				headTransform.localPosition = headStartPos + new Vector3(0, curve.Evaluate(i/d) * curveMultiplier , ((i/d) - 0.5f) * curveMultiplier * dir);

				yield return new WaitForSeconds(0.02f);
			}
			dir = -1 * dir;

		}
	}
}
