/*
 * Samples the smoothed frame rate each second, showing it in an optional tk2d text mesh and an
 * IMGUI label.
 */
using UnityEngine;
using System.Collections;

public class FPSReacter : MonoBehaviour
{
    public class Threshod
    {
    }
    private int fps = 0;

    public tk2dTextMesh textMesh;

    IEnumerator Start()
    {
        while (true)
        {

            // A smoothed delta of 0.016 s gives 62.5, truncated to 62.
            fps = (int)(1.0f / Time.smoothDeltaTime);
            if (textMesh != null)
            {
                textMesh.text = fps.ToString();
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, 100, 100), fps.ToString());
    }
}
