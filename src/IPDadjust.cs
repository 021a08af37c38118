/*
 * Each toggleIPD call moves both eye cameras to the next spacing value in ipds, wrapping to the
 * first, and shows the index.
 */
using UnityEngine;

public class IPDadjust : MonoBehaviour {

    public float[] ipds;
    public int currentIpdIndex;
    public Transform lCam;
    public Transform rCam;
    public tk2dTextMesh textm;

    public void toggleIPD()
    {
        currentIpdIndex++;
        if (currentIpdIndex >= ipds.Length)
        {
            currentIpdIndex = 0;            
        }
        // The eyes sit at minus and plus the value on local x, so 0.03 gives a separation of 0.06.
        lCam.localPosition = new Vector3(-1*ipds[currentIpdIndex], 0.0f, 0.0f);
        rCam.localPosition = new Vector3(ipds[currentIpdIndex], 0.0f, 0.0f);
        textm.text = currentIpdIndex.ToString();

    }

}
