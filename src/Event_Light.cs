/*
 * StartEvent flickers the wall lamp and starts the randomised crying sound, and StopEvent ends the
 * sound and clears the needed triggers. Nothing here marks the event completed, so it can run
 * again on each visit.
 */
using UnityEngine;

public class Event_Light : MonoBehaviour {

    public bool eventRunning;
    public lamp wallLamp;
    public Audio_Randomiser cryingMan;
	public EventHelper helper;
	public void SetupEvent(){
		
		helper=GetComponent<EventHelper>();
		helper.triggersNeeded (new int[2]{0,1});
	}

    public void StartEvent(){

		if (helper.eventCompleted) {return;}
        if (eventRunning) { return; }
        eventRunning = true;
        wallLamp.flickr(3f,10f,true);
        cryingMan.begin(4);
    }
    public void StopEvent() {

		if (helper.eventCompleted) {return;}
        if (!eventRunning) { return; }
		helper.triggersNeeded (null);
        cryingMan.end();
        
        eventRunning = false;
    }
}
