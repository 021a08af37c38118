/*
 * StartEvent shows a room with a rat and a dead body and opens its door, and StopEvent hides them
 * again. The event is completed only if finishEvent set ratRan before StopEvent runs. Otherwise
 * the rat script and the flag are reset so the event can play again.
 */
using UnityEngine;

public class Event_Hospital04 : MonoBehaviour {

	public room m_room;
	public GameObject rat;
	public GameObject deadBody;
	public bool ratRan;
	public hospitalRat ratScript;
	public door m_door;
	public EventHelper helper;

	public void SetupEvent(){
		
		helper = GetComponent<EventHelper>();
		helper.triggersNeeded (new int[1]{0});
	}
	public void StartEvent(){
		
		if (GetComponent<EventHelper> ().eventCompleted) {return;}
		
		m_room.SetActive (true,0);
		rat.SetActive (true);
		deadBody.SetActive (true);
		
		Root.ins.character.openTheDoor (m_door, "doorOpen2",Root.ins.sfxLib.doorOpen);
	}
	public void StopEvent(){
		
		if (GetComponent<EventHelper> ().eventCompleted) {return;}
		if (ratRan) {
			GetComponent<EventHelper>().eventCompleted=true;}
		
		m_door.close ("doorCloseI",Root.ins.sfxLib.doorClose);
		m_room.SetActive (false,0);
		rat.SetActive (false);
		deadBody.SetActive (false);
		ratRan=false;
		
		ratScript.reset ();
		helper.triggersNeeded (null);
	}
	public void Cheat(){

	}
	public void finishEvent(){
		
		ratRan=true;
	}
}
