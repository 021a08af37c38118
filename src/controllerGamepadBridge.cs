/*
 * Feeds a joystick into controller. Start swaps in any saved key codes from DataManager and marks
 * the pad connected when Unity reports at least one joystick name. While connected, Update copies
 * two axes into js_head and turns any key press into button A.
 */
using UnityEngine;

public class controllerGamepadBridge : MonoBehaviour {

    public controller Controller;
    public bool connected;

    public static event System.Action gamepadConnected;

    public float axisSensitivity = 0.1f;
    public KeyCode[] buttonsKeyCodes = new KeyCode[] {
        KeyCode.JoystickButton0,
        KeyCode.JoystickButton1,
        KeyCode.JoystickButton2,
        KeyCode.JoystickButton3,
    };

    void Start () {

        // The default key codes are kept when the saved array is null or empty.
        if (DataManager.persistentData.gamepadButtonsMappedKeyCodes != null)
        {
            if (DataManager.persistentData.gamepadButtonsMappedKeyCodes.Length > 0)
            {
                buttonsKeyCodes = DataManager.persistentData.gamepadButtonsMappedKeyCodes;
            }
        }
        
        //check gamepadconnected
        if (Input.GetJoystickNames().Length > 0)
        {
            // Raised only here in Start, so listeners added later miss it.
            if(gamepadConnected != null)
            {
                gamepadConnected();
            }
            connected = true;
        }
	}

	void Update () {

        //js_head
        if (connected)
        {
            Controller.js_head.x = Input.GetAxis("axis_L_X");
            Controller.js_head.y = Input.GetAxis("axis_L_Y");

            //btn_a_pressed
            if (Input.anyKeyDown)
            {
                Controller.btn_a_pressed();
            }
        }
	}
}
