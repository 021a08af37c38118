/*
 * On start, turns objectToRotate from initRotTransform's rotation toward finRotTransform's, in
 * steps about 0.033 s apart.
 */
using UnityEngine;
using System.Collections;

public class lerpTest : MonoBehaviour {

    public Transform objectToRotate;
    public Transform initRotTransform;
    public Transform finRotTransform;
    public Vector3 initRot;
    public Vector3 finRot;
    IEnumerator Start()
    {
        
        // i runs from 1 to 29 over a divisor of 31, so the last step is 29/31, about 94% of the
        // way.
        for (int i = 1; i < 30; ++i)
        {
            
            objectToRotate.rotation = Quaternion.Lerp(Quaternion.Euler(initRotTransform.eulerAngles), Quaternion.Euler(finRotTransform.eulerAngles), (float)i / 31);
            yield return new WaitForSeconds(0.033f);
        }
    }
}
