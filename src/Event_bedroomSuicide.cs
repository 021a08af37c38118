/*
 * Plays a one-shot scene. StartEvent opens the door and shows the room with the hanged girl. The
 * first StopEvent marks the event completed and hides everything, so every later call returns at
 * once.
 */
using UnityEngine;

public class Event_bedroomSuicide : MonoBehaviour {

	public room room;
	public door roomsDoor;
	public GameObject hangedGirl;
	public EventHelper helper;
	public void SetupEvent(){
		
		helper=GetComponent<EventHelper>();
		helper.triggersNeeded (new int[1]{0});
	}
	public void StartEvent(){
		
		if (helper.eventCompleted) {return;}
		
		Root.ins.character.openTheDoor (roomsDoor,"doorOpen2",Root.ins.sfxLib.doorOpen);
		room.SetActive (true,0);
		hangedGirl.SetActive (true);
	}
	public void StopEvent(){
		
		if (helper.eventCompleted) {return;}
		
		helper.eventCompleted=true;
		roomsDoor.close ("doorClose2",Root.ins.sfxLib.doorClose);
		helper.triggersNeeded (null);
		room.SetActive (false,0.5f);
		hangedGirl.SetActive (false);
	}
	public void Cheat(){
		
	}
}
