/*
 * Moves the object along the horizontal part of rotationParent's facing in a timer loop started in
 * Start; setWalking and setNotWalking only switch the speed.
 */
using UnityEngine;
using System.Collections;

public class CharController : MonoBehaviour {

    public LayerMask layerToMove;
    public float speed;

    private Vector3 thisFramePos, nextFramePos, moveDirection;
    private float distanceThisFrame, speedLocal;

    public bool interrupted;
    public Transform rotationParent;

	void Start () {
        thisFramePos = transform.position;
        StartCoroutine("update");
	}

    IEnumerator update()
    {
        while (true)
        {
            // Each tick advances speedLocal/10 units, so speed 1 gives 0.1 units at least 0.015 s
            // apart, about 6.7 units per second at most.
            distanceThisFrame = speedLocal / 10.0f;
            moveDirection = Vector3.Normalize(rotationParent.forward);
            nextFramePos = thisFramePos + new Vector3(moveDirection.x, 0.0f, moveDirection.z) * distanceThisFrame;
            // The position comes from thisFramePos rather than being read back, so any other
            // change to transform.position is overwritten on the next tick.
            transform.position = nextFramePos;
            thisFramePos = nextFramePos;

            yield return new WaitForSeconds(0.015f);
        }
    }


    void OnCollisionEnter(Collision other)
    {
        print("dfg");
        if(((1 << other.collider.gameObject.layer) & layerToMove) != 0)
        {
            interrupted = true;
        }
    }

    public void setWalking()
    {
        speedLocal = speed;
    }

    public void setNotWalking()
    {
        speedLocal = 0.0f;
    }
}
