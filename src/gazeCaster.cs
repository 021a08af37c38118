/*
 * Each frame casts a ray along this transform's forward against mask. It tracks the last object
 * hit that has a gazeInteract, calls rayOut on it when the ray leaves and rayHit on a new target,
 * and moves and scales the pointer to the hit point. Its transform is published in castPoint,
 * which gazeInteract reads for distance checks.
 */
using UnityEngine;

public class gazeCaster : MonoBehaviour
{
    /// <summary>
    /// castPoint is set in Start. With several casters, the one whose Start ran last wins.
    /// </summary>
    public static Transform castPoint;
    public LayerMask mask;
    public Transform pointer;
    public float pointerScale = 1f;

    private Ray ray;
    private RaycastHit hit;
    private gazeInteract gi;

    private Transform lastTransformHit;

    void Start ()
    {
        castPoint = transform;
    }
	
	void Update ()
    {
        ray = new Ray(transform.position, transform.forward);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)){

            Debug.DrawLine(ray.origin, hit.point);

            // Enter and exit calls happen only when the hit target changes, so a steady gaze calls
            // rayHit just once.
            if(hit.transform != lastTransformHit)
            {
                if (lastTransformHit != null)
                {
                    lastTransformHit.GetComponent<gazeInteract>().rayOut();
                    lastTransformHit = null;
                }

                try
                {
                    // Hits on objects without gazeInteract leave lastTransformHit null, so they
                    // never receive rayOut.
                    gi = hit.transform.GetComponent<gazeInteract>();
                }
                catch { }

                if (gi != null)
                {
                    lastTransformHit = hit.transform;
                    gi.rayHit();
                }
            }

            if (pointer != null)
            {
                pointer.position = hit.point;
                // Scaling by distance keeps the pointer's apparent size constant: at distance 4
                // with pointerScale 0.05 the scale is 0.2.
                pointer.localScale = Vector3.one * Vector3.Distance(transform.position, pointer.position) * pointerScale;
            }
        }
        else {

            if(lastTransformHit != null)
            {
                lastTransformHit.GetComponent<gazeInteract>().rayOut();
                lastTransformHit = null;                
            }
        }

    }
}
