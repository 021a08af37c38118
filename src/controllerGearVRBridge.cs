/*
 * Reads button and back-key input for Gear VR. With gamepadConnected set, any key press except
 * Escape counts as button A; otherwise a left mouse press does. How long Escape was held decides
 * which OVRPlugin UI is shown on release. processTouch turns finger drags straight into yaw and
 * pitch on editorTarget, and endTouch clears the drag origin.
 */
using UnityEngine;

public class controllerGearVRBridge : MonoBehaviour {

    public controller Controller;
    public bool gamepadConnected;
    int escHeldFrames;
    int tt;

    // touch
    bool touching;
    Vector2 lastPos;
    Vector2 currentPos;
    float xDelta;
    float yDelta;
    float xMovement;
    float yMovement;
    public Transform editorTarget;

    float touchSensitivity = 0.1f;
    float moveSensitivity = 0.3f;
	
	void Update () {

        if (gamepadConnected)
        {
            if (Input.anyKeyDown)
            {
                if (Input.GetKey(KeyCode.Escape))
                {

                }
                else
                {
                    Controller.btn_a_pressed();
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                Controller.btn_a_pressed();
            }
        }

        // esc key / menu key
        if (Input.GetKey(KeyCode.Escape))
        {
            escHeldFrames++;
        }

        // esc key up
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Held time is estimated as frames times the current frame time: 50 frames at 0.016 s
            // is 0.8 s and opens the global menu, while 30 frames is 0.48 s and asks to quit.
            float timer = escHeldFrames * Time.deltaTime;
            escHeldFrames = 0;
            
                if (timer > 0.75f)
                {
                    // GlobalMenuWillShow
                    OVRPlugin.ShowUI(OVRPlugin.PlatformUI.GlobalMenu);
                } else {
                    // QUIT_CONFIRMATION_MENU
                    OVRPlugin.ShowUI(OVRPlugin.PlatformUI.ConfirmQuit);
                }
        }
    }

    void processTouch(Vector2 pos)
    {
        touching = true;
        currentPos = pos;

        // Vector2.zero marks that no sample has been taken since the last endTouch, so the first
        // sample of a drag gives a zero delta.
        if(lastPos == Vector2.zero)
        {
            lastPos = currentPos;
        }

        xDelta = currentPos.x - lastPos.x;
        yDelta = currentPos.y - lastPos.y;


        xMovement = moveSensitivity * xDelta;
        // Negated so that an upward drag, a positive yDelta, lowers the X Euler angle; a 5-pixel
        // horizontal move yaws by 1.5 degrees.
        yMovement = -moveSensitivity * yDelta;

        // in game test
        // horizontal
       if (xDelta > touchSensitivity)
        {

            editorTarget.localEulerAngles += new Vector3(0f, xMovement, 0f);

        }
        else if (xDelta < -touchSensitivity)
        {


            editorTarget.localEulerAngles += new Vector3(0f, xMovement, 0f);


        }

        // vertical
        if (yDelta > touchSensitivity)
        {

            editorTarget.localEulerAngles += new Vector3(yMovement, 0f, 0f);

        }
        else if (yDelta < -touchSensitivity)
        {

            editorTarget.localEulerAngles += new Vector3(yMovement, 0f, 0f);

        }

        lastPos = pos;
    }

    void endTouch()
    {
        if (!touching)
            return;
        touching = false;

        lastPos = Vector2.zero;
    }
}
