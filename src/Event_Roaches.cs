/*
 * StartEvent places the roaches at roachesPos, parents them there and shows them, with a
 * one-in-three chance because Random.Range(0, 3) returns 0, 1 or 2. StopEvent always hides them.
 */
using UnityEngine;

public class Event_Roaches : MonoBehaviour {

    public Transform roaches;
    public Transform roachesPos;

    public void StartEvent(){

        if (Random.Range(0, 3) == 1)
        {
            roaches.position = roachesPos.position;
            roaches.rotation = roachesPos.rotation;
            roaches.SetParent(roachesPos);
            roaches.gameObject.SetActive(true);
        }
    }
    public void StopEvent() {
        roaches.gameObject.SetActive(false);
    }
}
