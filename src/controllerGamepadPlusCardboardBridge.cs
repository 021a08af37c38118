/*
 * Switching this component on or off switches the cardboard and gamepad bridge GameObjects with
 * it, so both input paths run or stop together.
 */
using UnityEngine;

public class controllerGamepadPlusCardboardBridge : MonoBehaviour {

    public controller Controller;
    public controllerGamepadBridge gamepadBridge;
    public controllerCardboardBridge carboardBridge;

    void OnEnable()
    {
        carboardBridge.gameObject.SetActive(true);
        gamepadBridge.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        carboardBridge.gameObject.SetActive(false);
        gamepadBridge.gameObject.SetActive(false);
    }
}
