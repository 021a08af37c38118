/*
 * Plays a room scare in two coroutines. partOne opens the room and door, and after one second
 * starts the horse and baby bed animations and the kid's run along pathPoints. A second later it
 * starts partTwo, which raises three sound volumes over ten seconds and then shows the boy.
 * finishEvent fades the boy out and marks him as seen. StopEvent stops both coroutines and the
 * run, silences everything, and completes the event only once the ghost has been seen.
 */
using UnityEngine;
using System.Collections;

public class Event_Mothership : MonoBehaviour {
    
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
		if (sawTheGhost) {
			helper.eventCompleted=true;sawTheGhost=false;
			helper.triggersNeeded (null);}

        eventRunning = false;

        StopCoroutine("partOne");
        // partTwo runs as its own coroutine, so stopping partOne does not stop it.
        StopCoroutine("partTwo");
        kidStop();

        horse.transform.GetComponent<Animation>().Stop();
        babybed.transform.GetComponent<Animation>().Stop();
        horse.volume = 0;
        horse.Stop();
        babybed.volume = 0;
        babybed.Stop();
        baby.volume = 0;
        baby.Stop();
        roomsDoor.close("doorClose2", Root.ins.sfxLib.doorClose);
        room.SetActive(false,0.5f);
    }
	private bool sawTheGhost;
    IEnumerator partOne() {

        room.SetActive(true,0);

		Root.ins.character.openTheDoor (roomsDoor,"doorOpen2",Root.ins.sfxLib.doorOpen);
        
        yield return new WaitForSeconds(1);

        horse.transform.GetComponent<Animation>().Play();
        babybed.transform.GetComponent<Animation>().Play();

        kidRun();
        
        yield return new WaitForSeconds(1);

        StartCoroutine("partTwo");
    }
    IEnumerator partTwo(){
        
        for (int i = 0; i < 10; i++)
        {
            // Volumes go 0, 0.1 and so on up to 0.9, one step per second, so this loop never sets
            // 1.
            horse.volume = (float)(i * 0.1);
            babybed.volume = (float)(i * 0.1);
            baby.volume = (float)(i * 0.1);
            yield return new WaitForSeconds(1);
        }
        boy.SetActive(true);
    }
	public void finishEvent(){
		
		Root.ins.toolkit.fadeOut(boy.transform.GetComponent<tk2dSprite>(),2,true);
		sawTheGhost=true;
		helper.triggersNeeded (new int[1]{0});
	}

    void kidRun() {
        StartCoroutine("kidRunning");
    }
    IEnumerator kidRunning() {

        kid.gameObject.SetActive(true);
        float length = 30f;
        // Each segment is 30 steps of 0.1 seconds, about 3 seconds, and t / length ends at 29/30
        // before the next segment starts.
        for (int i = 0; i < pathPoints.Length - 1; i++)
        {
            for (int t = 0; t < length; t++)
            {
                kid.position = Vector3.Lerp(pathPoints[i].position, pathPoints[i + 1].position, t / length);
                yield return new WaitForSeconds(0.1f);
            }
        }
        kidStop();
    }
    void kidStop(){

        StopCoroutine("kidRunning");
        kid.gameObject.SetActive(false);
    }
}
