/*
 * Runs a two-stage radio event. The first StartEvent opens the room and door and widens the
 * triggers to 0 and 1. The second narrows them to 0 and sends the radio paranormal. StopEvent
 * resets the radio and room and completes the event only if both stages ran.
 */
using UnityEngine;

public class Event_bedroomRadio : MonoBehaviour {

	public bedroomRadio radio;
	public room room;
	public door roomsDoor;
	public bool p1;
	public bool p2;
	public EventHelper helper;
	public void SetupEvent(){
		
		helper=GetComponent<EventHelper>();
		helper.triggersNeeded (new int[1]{1});
	}
	public void StartEvent(){
		
		if (helper.eventCompleted) {return;}
		
		if (!p1) {
			partOne();
			return;
		}else
		if (!p2) {
			partTwo();
			return;
		}
	}
	public void StopEvent(){
		
		if (helper.eventCompleted) {return;}
		
		roomsDoor.close ("doorClose2",Root.ins.sfxLib.doorClose);
		radio.Reset ();
		helper.triggersNeeded (null);
		room.SetActive (false,0.5f);
		// Clearing the manager's currentEvent lets StartEvent_ pick another event even though this
		// one may not be complete.
		room.transform.GetComponent<RoomEventsManager>().currentEvent=null;
		if (p1 && p2) {
			helper.eventCompleted=true;}
		
		p1=false;
		p2=false;
	}
	public void Cheat(){
		
	}
	void partOne(){
		p1=true;
		
		Root.ins.character.openTheDoor (roomsDoor,"doorOpen2",Root.ins.sfxLib.doorOpen);
		room.SetActive (true,0);
		helper.triggersNeeded (new int[2]{0,1});
		
	}
	void partTwo(){
		p2=true;
		
		helper.triggersNeeded (new int[1]{0});
		radio.goParanormal ();
	}
}
