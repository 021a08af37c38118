/*
 * Turns a one-finger drag into on/off stick values for controller. When alive is set, Start runs
 * getTouch, which samples the first touch about every 16 ms. processTouch sets each js_head axis
 * to 1, -1 or 0 depending on whether the move since the last sample passed touchSensitivity, and
 * endTouch zeroes the axes once the finger lifts.
 */
using UnityEngine;
using System.Collections;

public class controllerTouchscreenBridge : MonoBehaviour {
    public controller Controller;
    public Touch touch;
    public bool alive;
    public bool editorOnly;

    bool touching;
    Vector2 lastPos;
    Vector2 currentPos;
    float xDelta;
    float yDelta;

    public float touchSensitivity = 0.1f;

    void Start () {

            if (alive)
            {
                StartCoroutine("getTouch");
            }
        
    }


    IEnumerator getTouch()
    {
        while (true)
        {
            if (Input.touchCount > 0)
            {
                touch = Input.touches[0];
                processTouch(touch.position);
            }
            else
            {
                endTouch();
            }
            yield return new WaitForSeconds(0.016f);

        }
    }
	
	void processTouch(Vector2 pos)
    {
        touching = true;
        currentPos = pos;

        // Vector2.zero means there is no previous sample, so the first sample of a drag yields a
        // zero delta and both axes are 0.
        if (lastPos == Vector2.zero)
        {
            lastPos = currentPos;
        }

        // A 3-pixel move right between samples gives xDelta 3, which is above 0.1, so js_head.x
        // becomes 1 and controller keeps yawing until the next sample changes it.
        xDelta = currentPos.x - lastPos.x;
        yDelta = currentPos.y - lastPos.y;

        // horizontal
        if (xDelta > touchSensitivity)
        {
            Controller.js_head.x = 1f;
        }
        else if (xDelta < -touchSensitivity)
        {
            Controller.js_head.x = -1f;
        } else
        {
            Controller.js_head.x = 0f;
        }

        // vertical
        if (yDelta > touchSensitivity)
        {

            Controller.js_head.y = 1f;

        }
        else if (yDelta < -touchSensitivity)
        {
            Controller.js_head.y = -1f;
        }
        else
        {
            Controller.js_head.y = 0f;
        }
        lastPos = currentPos;
    }

    void endTouch()
    {
        // Only the first empty sample after a drag resets; later ones return early, so js_head is
        // not rewritten while nothing touches the screen.
        if (!touching)
            return;

        touching = false;

        lastPos = Vector2.zero;

        Controller.js_head.x = 0f;
        Controller.js_head.y = 0f;
    }
}
