/*
 * Drives a CharacterController forward along rotationParent's facing while move is set; setWalking
 * and setNotWalking flip that flag. When not moving and hold is false, SimpleMove is still called
 * with zero, so gravity keeps acting each frame; hold skips even that call.
 */
using UnityEngine;

public class cardboardInputController : MonoBehaviour
{

    public CharacterController chController;
    public Transform rotationParent;
    public float speed;
    public bool move;
    public bool hold;

    private Vector3 thisFramePos;
    private Vector3 nextFramePos;
    private Vector3 moveDirection;
    private float distanceThisFrame;
    private float speedLocal;

    public void setWalking()
    {
        move = true;
    }

    void Update()
    {
        if (move)
        {
            // SimpleMove takes a speed per second and ignores y. The speed works out to speed / 10
            // * 100 = speed * 10, so speed 0.2 gives 2 units per second. The y part is dropped
            // after normalizing, so looking down slows walking: a forward of (0, -0.6, 0.8) gives
            // 0.8 of full speed.
            distanceThisFrame = speed/10;
            moveDirection = Vector3.Normalize(rotationParent.forward);
            chController.SimpleMove(new Vector3(moveDirection.x, 0, moveDirection.z)* distanceThisFrame* 100);
        }
        else if(!hold)
        { chController.SimpleMove(new Vector3(0, 0, 0)); }
    }

    public void setNotWalking()
    {
        move = false;
    }
}
