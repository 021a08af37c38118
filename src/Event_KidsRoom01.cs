/*
 * Plays a timed kids-room scare. StartEvent opens the room and door, five seconds later the
 * rocking horse sound and animation start, and ten seconds after that the kid runs along
 * pathPoints and then disappears. eventRunning stops StartEvent and StopEvent from acting twice in
 * a row.
 */
using UnityEngine;
using System.Collections;

public class Event_KidsRoom01 : MonoBehaviour {
    
    public bool eventRunning;
    public Transform[] pathPoints;
    public Transform kid;
    public room room;
    public door roomsDoor;
    public AudioSource horse;
    public AudioSource babybed;
    public AudioSource baby;
    public GameObject boy;
	public EventHelper helper;
	public void SetupEvent(){
		
		helper=GetComponent<EventHelper>();
		helper.triggersNeeded (new int[1]{0});
	}
    public void StartEvent() {

		if (helper.eventCompleted) {return;}
		if (eventRunning) { return; }
        eventRunning = true;
        StartCoroutine("partOne");
    }
    public void StopEvent() {
        
		if (helper.eventCompleted) {return;}
        if (!eventRunning) { return; }
		// kidRan becomes true only when partOne reaches kidRun, about 15 seconds after StartEvent,
		// so leaving sooner keeps the event replayable.
		if (kidRan) {helper.eventCompleted=true;}

        eventRunning = false;

        StopCoroutine("partOne");

        horse.transform.GetComponent<Animation>().Stop();
        babybed.transform.GetComponent<Animation>().Stop();
        horse.volume = 0;
        horse.Stop();
        roomsDoor.close("doorClose2", Root.ins.sfxLib.doorClose);
        room.SetActive(false,0.5f);
    }
	bool kidRan;
    IEnumerator partOne() {

        room.SetActive(true,0);
		Root.ins.character.openTheDoor (roomsDoor,"doorOpen2",Root.ins.sfxLib.doorOpen);

        yield return new WaitForSeconds(5);

        horse.volume = 1;
        horse.Play();
        horse.transform.GetComponent<Animation>().Play();
        
        yield return new WaitForSeconds(10);
        kidRun();
    }
    void kidRun() {
        StartCoroutine("kidRunning");
		kidRan=true;
    }
    IEnumerator kidRunning() {

        kid.gameObject.SetActive(true);
        float length = 30f;
        // Each segment takes 30 steps of 0.1 seconds, about 3 seconds, so four path points give
        // three segments and roughly 9 seconds.
        for (int i = 0; i < pathPoints.Length - 1; i++)
        {
            for (int t = 0; t < length; t++)
            {
                // t / length is float division because length is a float. t stops at 29, so each
                // segment ends 29/30 of the way along, and the next one starts from its own point.
                kid.position = Vector3.Lerp(pathPoints[i].position, pathPoints[i + 1].position, t / length);
                yield return new WaitForSeconds(0.1f);
            }
        }
        kidStop();
    }
    void kidStop() {

        StopCoroutine("kidRunning");
        kid.gameObject.SetActive(false);
    }
}
