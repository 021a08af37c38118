/*
 * Shared input state that the bridge components write into. js_head is a stick value: each
 * FixedUpdate scales it by moveSensitivity and adds it to target's local Euler angles, x to yaw
 * and y to pitch, after pushing pitch back out of the band between lowerLimit and upperLimit.
 * btn_a_pressed raises the static btn_a event unless the static disabled flag is set.
 */
using UnityEngine;

public class controller : MonoBehaviour {

    public GameObject[] bridges;
    /// <summary>
    /// Static, so Disable, Enable and the instance variants all flip one flag shared by every
    /// controller.
    /// </summary>
    public static bool disabled;

    public static event System.Action btn_a;

    [System.Serializable]
    public struct joystick
    {
        public float x;
        public float y;
    }

    public joystick js_head;
    public bool btn_trigger;

    public Transform target;
    public Transform recenterTarget;
    private float xMovement;
    private float yMovement;
    public float moveSensitivity = 0.1f;
    private float js_head_thresdhold = 0.1f;
    private int upperLimit = 300;
    private int lowerLimit = 80;

    void Start () {
	}

    void FixedUpdate()
    {
        xMovement = moveSensitivity * js_head.x;
        yMovement = moveSensitivity * js_head.y;

        if (xMovement != 0 || yMovement != 0)
        {

            // up limit
            if (target.localEulerAngles.x > lowerLimit)
            {

                // Local Euler x lies in [0, 360). A pitch of 85 falls inside 80..90, so it is set
                // to 75, the roll is zeroed and the pitch step is dropped for this tick.
                if (target.localEulerAngles.x <90)
                {
                    target.localEulerAngles = new Vector3(lowerLimit - 5, target.localEulerAngles.y, 0);
                    yMovement = 0;
                }
            }


            if (target.localEulerAngles.x < upperLimit)
            {
                // A pitch of 280 falls inside 270..300 and becomes 305, again with the roll zeroed
                // and no pitch step this tick.
                if (target.localEulerAngles.x > 270f)
                {
                    target.localEulerAngles = new Vector3(upperLimit + 5, target.localEulerAngles.y, 0);
                    yMovement = 0;
                }
            }

            // Stick values within ±0.1 are ignored as a dead zone; both branches add the signed
            // movement, so they differ only in which side passed the threshold.
            if (js_head.x > js_head_thresdhold)
            {

                target.localEulerAngles += new Vector3(0f, xMovement, 0f);

            }
            else if (js_head.x < -js_head_thresdhold)
            {

                target.localEulerAngles += new Vector3(0f, xMovement, 0f);
            }
            
            if (js_head.y > js_head_thresdhold)
            {

                target.localEulerAngles += new Vector3(yMovement, 0f, 0f);
            }
            else if (js_head.y < -js_head_thresdhold)
            {

                target.localEulerAngles += new Vector3(yMovement, 0f, 0f);
            }
        }
    }

    public void btn_a_pressed()
    {
        if (disabled)
            return;

        if (btn_a!= null)
        {
                btn_a();
            
        }
    }

    public static void Disable()
    {
        disabled = true;
    }

    public static void Enable()
    {
        disabled = false;
    }

    public void Disable_Ins()
    {
        disabled = true;
    }

    public void Enable_Ins()
    {
        disabled = false;
    }
}
