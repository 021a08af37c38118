/*
 * Each frame, logs joystick button 2 and Space presses and exposes three axis values in the
 * inspector.
 */
using UnityEngine;

public class gamepadTest : MonoBehaviour {

    public float hor, ver, t;
    public string ts;

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.JoystickButton2))
        {
            print("enter");
        }
        if ( Input.GetKeyDown(KeyCode.Space))
        {
            print("space");
        }
        hor = Input.GetAxis("Horizontal");
        ver = Input.GetAxis("Vertical");
        // ts must name an axis defined in the Input Manager; otherwise GetAxis throws an
        // ArgumentException.
        t = Input.GetAxis(ts);
    }

}
