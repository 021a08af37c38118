/*
 * Opens the room and door, and five seconds later starts the piano at full volume. Leaving before
 * then keeps the event replayable. Either way StopEvent closes the door and room and stops the
 * piano two seconds later.
 */
using UnityEngine;
using System.Collections;

public class Event_Room1Piano : MonoBehaviour {
    
    public bool eventRunning;
    public room room;
    public door roomsDoor;
    public AudioSource piano;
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

        eventRunning = false;

        StopCoroutine("partOne");
        // The volume is exactly 1 only if partOne got past its five-second wait, which shows the
        // piano was heard.
        if (piano.volume == 1)
        {helper.eventCompleted = true;}
        StartCoroutine("stopPiano");

        roomsDoor.close("doorClose2", Root.ins.sfxLib.doorClose);
        room.SetActive(false,0.5f);
    }
    IEnumerator partOne() {

        room.SetActive(true,0);

		Root.ins.character.openTheDoor (roomsDoor,"doorOpen2",Root.ins.sfxLib.doorOpen);

        yield return new WaitForSeconds(5);

        piano.volume = 1;
        piano.Play();
    }
    IEnumerator stopPiano(){
        
        yield return new WaitForSeconds(2);
        piano.volume = 0;
        piano.Stop();
    }
    
}
