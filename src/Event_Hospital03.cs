/*
 * Runs a two-stage room event paced by EventHelper triggers. The first StartEvent opens the room
 * and door and shows the blood splash, and the next one shows the splash again and narrows the
 * triggers. StopEvent hides everything and clears both stage flags, and marks the event completed
 * only if both stages ran.
 */
using UnityEngine;

public class Event_Hospital03 : MonoBehaviour {

    public room m_room;
    public GameObject bloodSplash;
    public bool p1;
    public bool p2;
    public door m_door;
    public EventHelper helper;

	public void SetupEvent(){
		
		helper = GetComponent<EventHelper>();
		helper.triggersNeeded (new int[2]{0,1});
	}
	public void StartEvent(){
		
		if (GetComponent<EventHelper> ().eventCompleted) {return;}
		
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
		
		if (GetComponent<EventHelper> ().eventCompleted) {return;}
		if (p1 && p2) {
			GetComponent<EventHelper>().eventCompleted=true;}
		
		m_door.close ("doorCloseI",Root.ins.sfxLib.doorClose);
		m_room.SetActive (false,0);
		bloodSplash.SetActive (false);
		p1=false;
		p2=false;
	}
	public void Cheat(){

	}
	void partOne(){
		p1=true;
		
		m_room.SetActive (true,0);
		bloodSplash.SetActive (true);
		Root.ins.character.openTheDoor (m_door, "doorOpen2",Root.ins.sfxLib.doorOpen);
	}
	void partTwo(){
		p2=true;
		
		// From here on only trigger 1 is needed, instead of the 0 and 1 set in SetupEvent.
		helper.triggersNeeded (new int[1]{1});
		bloodSplash.SetActive (true);
	}
}
