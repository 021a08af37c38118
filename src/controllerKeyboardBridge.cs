/*
 * Writes keys into controller each frame: A and D set js_head.x to -1 and 1, S and W set js_head.y
 * to 1 and -1, no key gives 0, and Space triggers button A.
 */
using UnityEngine;

public class controllerKeyboardBridge : MonoBehaviour {

    public controller Controller;

    /// <summary>
    /// If both keys of a pair are held, A and S win.
    /// </summary>
    void Update () {

        // horizontal
        if (Input.GetKey(KeyCode.A))
        {
            Controller.js_head.x = -1f;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            Controller.js_head.x = 1f;
        }
        else
        {
            Controller.js_head.x = 0f;
        }

        // vertical
        if (Input.GetKey(KeyCode.S))
        {
            Controller.js_head.y = 1f;
        }
        else if (Input.GetKey(KeyCode.W))
        {
            Controller.js_head.y = -1f;
        }
        else
        {
            Controller.js_head.y = 0f;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Controller.btn_a_pressed();
        }
    }
}
