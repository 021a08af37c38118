/*
 * Shows or hides one panel by switching its elements GameObject, skipping the call when it is
 * already in that state.
 */
using UnityEngine;

public class GUIPanel : MonoBehaviour {

    public GameObject elements;
    

    public void open()
    {
        if(!elements.activeSelf)
            elements.SetActive(true);

    }

    public void close()
    {
        if (elements.activeSelf)
            elements.SetActive(false);
    }
}
