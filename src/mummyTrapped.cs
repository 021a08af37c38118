/*
 * On() shows the trapped mummy with a three-in-five chance (Random.Range(0,5) above 1), but never
 * on two calls in a row. Off() hides it.
 */
using UnityEngine;

public class mummyTrapped : MonoBehaviour
{
    public GameObject mummy_go;
    bool showedUpLastTime;

    public void On()
    {
        if (showedUpLastTime)
        {
            showedUpLastTime = false;
            return;
        }

        if (Random.Range(0, 5) > 1)
        {
            mummy_go.SetActive(true);
            showedUpLastTime = true;
        }
    }

    public void Off()
    {
        mummy_go.SetActive(false);
    }
}
