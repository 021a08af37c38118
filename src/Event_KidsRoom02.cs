/*
 * Plays a kids-room ghost scare. The room and door open, four seconds later the baby bed animation
 * and the bed and baby sounds start, their volume rises over five seconds, and then the boy
 * appears. finishEvent fades the boy out, marks him as seen and runs boyInYourFace, which briefly
 * shows him at the character's boyTarget. StopEvent silences everything and completes the event
 * only once the ghost has been seen.
 */
using UnityEngine;
using System.Collections;

public class Event_KidsRoom02 : MonoBehaviour {
    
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

        babybed.transform.GetComponent<Animation>().Stop();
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

        yield return new WaitForSeconds(4);

        babybed.transform.GetComponent<Animation>().Play();
        babybed.Play();
        baby.Play();
        // Ten steps of 0.5 seconds set the volume to 0, 0.1 and so on up to 0.9, so this loop
        // never reaches 1.
        for (int i = 0; i < 10; i++) {
            babybed.volume = (float)(i * 0.1);
            baby.volume = (float)(i * 0.1);
            yield return new WaitForSeconds(0.5f);
        }
        boy.SetActive(true);
    }
	public void finishEvent(){
		
		Root.ins.toolkit.fadeOut(boy.transform.GetComponent<tk2dSprite>(),2,true);
		sawTheGhost=true;
		helper.triggersNeeded (new int[1]{0});
		StartCoroutine("boyInYourFace");
	}
	IEnumerator boyInYourFace(){
		
		// The parent and local position are saved so the boy returns to his spot in the room after
		// being shown at the character.
		Transform savedParent = boy.transform.parent;
		Vector3 savedLocalPosition = boy.transform.localPosition;
		yield return new WaitForSeconds(3);
		// Sets the tint back to opaque white after the two-second fade that finishEvent started.
		boy.transform.GetComponent<tk2dSprite>().color=Color.white;
		boy.transform.SetParent (Root.ins.character.c1.boyTarget);
		boy.transform.localPosition=Vector3.zero;
		boy.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		Root.ins.toolkit.fadeOut(boy.transform.GetComponent<tk2dSprite>(),0.5f,true);
		
		yield return new WaitForSeconds(0.5f);
		boy.transform.SetParent (savedParent);
		boy.transform.localPosition=savedLocalPosition;
		
	}
}
