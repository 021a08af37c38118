/*
 * Once a second, fps becomes 1 / Time.smoothDeltaTime truncated (0.0167 s gives 59); it is shown
 * on textMesh when set and always drawn top-left by OnGUI.
 */
using UnityEngine;
using System.Collections;

public class fpsCounter : MonoBehaviour
{
    int fps;
    public tk2dTextMesh textMesh;
    IEnumerator Start()
    {

        while (true)
        {
            fps = (int)(1f / Time.smoothDeltaTime);
            if (textMesh != null)
                textMesh.text = fps.ToString();
            yield return new WaitForSeconds(1f);
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, 100, 100), fps.ToString());
    }
}
