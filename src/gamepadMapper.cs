/*
 * Walks the user through remapping gamepad buttons one slot at a time. open shows the panel and
 * starts configurerOnline, which waits while a slot is being configured, shows the highlighter
 * green for 2 s, then advances keyToConfigure, moves the highlighter to that slot, turns it red
 * and sets configuringKey. While that flag is on, Update checks joystick buttons 0 to 19 for
 * release. A match writes the key code into gamepadBridge.buttonsKeyCodes at the current slot, and
 * keyMapped saves the array and clears the flag, which lets the coroutine move on. close stops the
 * coroutine and hides the panel.
 */
using UnityEngine;
using System.Collections;

public class gamepadMapper : MonoBehaviour
{
    public controllerGamepadBridge gamepadBridge;
    public GameObject elements;
    public Transform[] buttonsHighligterTransform;
    public tk2dTextMesh msgMesh;
    public tk2dTextMesh btnMesh;
    public tk2dSprite highlighter;
    /// <summary>
    /// Hand-off flag between configurerOnline and Update: true while waiting for a button press for
    /// slot keyToConfigure.
    /// </summary>
    public bool configuringKey;
    public int keyToConfigure;
    /// <summary>
    /// Red marks the slot waiting for a press; green shows during the 2 s pause before the next
    /// slot.
    /// </summary>
    public Color redColor;
    public Color greenColor;

    void Awake()
    {
        // The panel starts hidden, with the coroutine not running.
        close();
    }

    public void open()
    {
        
        enable();
    }

    public void close()
    {
        disable();
    }

    /// <summary>
    /// Decides by the panel's current visibility, so it works no matter what opened or closed it
    /// last.
    /// </summary>
    public void toggle()
    {
        if (elements.activeSelf)
        {
            close(); 
        }
        else
        {
            open(); 
        }
    }


    void enable()
    {
        btnMesh.text = "Configuring gamepad...";
        elements.SetActive(true);
        configuringKey = false;
        keyToConfigure = 0;
        // Named start so disable can stop it by name. keyToConfigure starts at 0, but the first
        // advance, after the 2 s pause, moves to slot 1 and starts listening.
        StartCoroutine("configurerOnline");
    }


    void disable()
    {
        btnMesh.text = "Configure gamepad";
        StopCoroutine("configurerOnline");
        configuringKey = false;
        elements.SetActive(false);
    }

    IEnumerator configurerOnline()
    {
        while (true)
        {
            // Suspends until keyMapped clears configuringKey.
            while (configuringKey)
            {
                yield return null;
            }
            highlighter.color = greenColor;
            yield return new WaitForSeconds(2f);
            msgMesh.text = "press the button higligted with \nred on your gamepad";

            keyToConfigure += 1;
            // With four highlight transforms, the slots run 1, 2, 3, 0, 1 and so on.
            if(keyToConfigure >= buttonsHighligterTransform.Length)
            {
                keyToConfigure = 0;
            }

            highlighter.transform.position = buttonsHighligterTransform[keyToConfigure].position;
            highlighter.color = redColor;
            configuringKey = true;
            yield return null;
        }
    }

    void Update () {

        // Keeps the write into buttonsKeyCodes in range; a slot at or past its length is
        // highlighted but never listened to, so configuringKey stays set until close.
        if (configuringKey && keyToConfigure < gamepadBridge.buttonsKeyCodes.Length)
        {
            listenToGamepad();
        }
	}

    void listenToGamepad()
    {

        // GetKeyUp is true only on the frame of release. Each released button writes in turn, so
        // if two are released in the same frame, the later check overwrites the slot.
        if (Input.GetKeyUp(KeyCode.JoystickButton0))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton0;
            keyMapped("JoystickButton0");
        }

        if (Input.GetKeyUp(KeyCode.JoystickButton1))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton1;
            keyMapped("JoystickButton1");
        }

        if (Input.GetKeyUp(KeyCode.JoystickButton2))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton2;
            keyMapped("JoystickButton2");
        }

        if (Input.GetKeyUp(KeyCode.JoystickButton3))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton3;
            keyMapped("JoystickButton3");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton4))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton4;
            keyMapped("JoystickButton4");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton4))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton4;
            keyMapped("JoystickButton4");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton5))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton5;
            keyMapped("JoystickButton5");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton6))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton6;
            keyMapped("JoystickButton6");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton7))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton7;
            keyMapped("JoystickButton7");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton8))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton8;
            keyMapped("JoystickButton8");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton9))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton9;
            keyMapped("JoystickButton9");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton10))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton10;
            keyMapped("JoystickButton10");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton11))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton11;
            keyMapped("JoystickButton11");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton12))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton12;
            keyMapped("JoystickButton12");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton13))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton13;
            keyMapped("JoystickButton13");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton14))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton14;
            keyMapped("JoystickButton14");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton15))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton15;
            keyMapped("JoystickButton15");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton16))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton16;
            keyMapped("JoystickButton16");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton17))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton17;
            keyMapped("JoystickButton17");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton18))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton18;
            keyMapped("JoystickButton18");
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton19))
        {
            gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.JoystickButton19;
            keyMapped("JoystickButton19");
        }
    }

    public void keyMapped(string whoWasMapped)
    {
        // Stores the bridge's array as the saved mapping, which the bridge's Start loads next
        // time, then calls DataManager.save.
        DataManager.persistentData.gamepadButtonsMappedKeyCodes = gamepadBridge.buttonsKeyCodes;
        DataManager.save();
        print("button " + keyToConfigure + " mapped to " + whoWasMapped);
        msgMesh.text = "Successfully mapped!";
        // Clearing the flag lets configurerOnline show green and move to the next slot after 2 s.
        configuringKey = false;
    }

}
