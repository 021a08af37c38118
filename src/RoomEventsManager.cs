/*
 * Decides what happens when the character enters this room from the corridor, and hands control to
 * one of the room's event components. Awake splits eventTransforms into completed and
 * not-completed lists using their EventHelper flags, and these are rechecked before choices are
 * made. An entry runs a full event, brings the boss, or is eventless. Events are driven by
 * SendMessage in the order SetupEvent, then Cheat if set, then StartEvent. StopEvent returns the
 * character to the corridor and restarts the thunder.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomEventsManager : MonoBehaviour {
    
    public Root.roomName thisRoom;
    public enum WhatToDo { bringBoss, startAFullEvent, nothing };
    public WhatToDo whatToDo = WhatToDo.nothing;

    public bool silent;

    /// <summary>
    /// These two lists split eventTransforms by EventHelper.eventCompleted, and StartEvent and
    /// StartEvent_ move entries from one to the other as events finish.
    /// </summary>
    public List<Transform> completedEvents = new List<Transform>();
    public List<Transform> notCompletedEvents = new List<Transform>();
    
    public Transform[] eventTransforms;

    public Transform currentEvent;
    public bool cheat;

    /// <summary>
    /// Set for eventless and boss entries, and tells StopEvent to close the door and room itself.
    /// </summary>
    public bool nullEventRunning; 

    public room room;
    public door roomsDoor;
    public bool supportsBoss;
        
    public bool supportsEventlessEntry;

    public bool randomiseEvents;

	void Awake () {
        
        room = GetComponent<room>();

        foreach (Transform t in eventTransforms) {
            if (t.GetComponent<EventHelper>().eventCompleted) {
                completedEvents.Add(t);
            }
        }
        foreach (Transform t in eventTransforms){
            if (!completedEvents.Contains(t)) {
                notCompletedEvents.Add(t);
            }
        }
	}
    
    public void StartEvent() {

        // Acts only when the character is in the corridor and not already in this room.
        if (Root.ins.character.c1.currentRoom == thisRoom) {return;}
        if (Root.ins.character.c1.currentRoom != Root.roomName.corridor){return;}

        for (int i = 0; i < notCompletedEvents.Count;i++ ) {
            if (notCompletedEvents[i].GetComponent<EventHelper>().eventCompleted)
            {
                completedEvents.Add(notCompletedEvents[i]);
                notCompletedEvents.Remove(notCompletedEvents[i]);
                // Stepping i back keeps the element that slid into the removed slot from being
                // skipped. For example, with [A, B] and A completed, B is checked next at index 0.
                i--;
            }
        }

        List<WhatToDo> possibleOptions = new List<WhatToDo>();

        if (notCompletedEvents.Count > 0){
            possibleOptions.Add(WhatToDo.startAFullEvent);
        }
        if(supportsBoss){
            possibleOptions.Add(WhatToDo.bringBoss);
        }
        // nothing is added whenever no other option was, so the list is never empty when the
        // random choice is made.
        if(supportsEventlessEntry || possibleOptions.Count == 0){
            possibleOptions.Add(WhatToDo.nothing);
        }

        if (randomiseEvents)
        {
            // With no events left and neither the boss nor an eventless entry, the room is empty.
            whatToDo = possibleOptions[Random.Range(0,possibleOptions.Count)];

            if (silent) {whatToDo = WhatToDo.nothing;}
            switch (whatToDo){

                case WhatToDo.bringBoss:
                    enteredRoom();
                    nullEventRunning = true;
                    Root.ins.character.openTheDoor(roomsDoor, "doorOpen2", Root.ins.sfxLib.doorOpen);
                    Root.ins.boss.appear();
                    break;

                case WhatToDo.nothing:
                    if (nullEventRunning) { return; }
                    nullEventRunning = true;
                    enteredRoom();
                    Root.ins.character.openTheDoor(roomsDoor, "doorOpen2", Root.ins.sfxLib.doorOpen);
                    break;

                case WhatToDo.startAFullEvent:
                    enteredRoom();
                    // getEvent cannot return null here, because startAFullEvent is offered only
                    // while events remain.
                    currentEvent = getEvent();
                    currentEvent.SendMessage("SetupEvent");

                    if (cheat) { currentEvent.SendMessage("Cheat"); }

                    currentEvent.SendMessage("StartEvent");
                    break;
            }
        }
        else {
            enteredRoom();
            if (notCompletedEvents.Count > 0) { 
                // Without randomising, events run in list order, taking the first one that is not
                // completed each time.
                currentEvent = notCompletedEvents[0];
                currentEvent.SendMessage("SetupEvent");

                if (cheat) { currentEvent.SendMessage("Cheat"); }

                currentEvent.SendMessage("StartEvent");
            }
            else {
                if (nullEventRunning) { return; }
                nullEventRunning = true;
                enteredRoom();
                Root.ins.character.openTheDoor(roomsDoor, "doorOpen2", Root.ins.sfxLib.doorOpen);
            }
        }
    }
    /// <summary>
    /// Starts the next event only if there is no current event or the current one is completed, and
    /// first moves a completed one to completedEvents. Unlike StartEvent, it does not check which
    /// room the character is in.
    /// </summary>
    public void StartEvent_() {

        bool canGo = true;

        if (currentEvent != null) {
            if (!currentEvent.GetComponent<EventHelper>().eventCompleted) {
                canGo = false;
            }else{
                completedEvents.Add(currentEvent);
                notCompletedEvents.Remove(currentEvent);
            }
        }
        if (canGo){
            startEventExtended();
        }
    }
    /// <summary>
    /// Picks a random event that is not completed. If the pick turns out completed, it is moved
    /// across and the pick repeats, so each recursion shrinks the list and ends in an eventless
    /// entry once the list is empty. silent forces the eventless entry.
    /// </summary>
    void startEventExtended() {

        currentEvent = getEvent();
        if (silent) { currentEvent = null; }
        if (currentEvent == null)
        {
            if (nullEventRunning){return;}

            nullEventRunning = true;
            enteredRoom();
            Root.ins.character.openTheDoor(roomsDoor, "doorOpen2", Root.ins.sfxLib.doorOpen);
        }
        else {
            if (currentEvent.GetComponent<EventHelper>().eventCompleted) {
                completedEvents.Add(currentEvent);
                notCompletedEvents.Remove(currentEvent);
                currentEvent = null;
                startEventExtended();
                return;
            }
            enteredRoom();
            currentEvent.SendMessage("SetupEvent");

            if (cheat) { currentEvent.SendMessage("Cheat"); }

            currentEvent.SendMessage("StartEvent");
        }
    }
	void enteredRoom() {

		room.SetActive (true, 0);

		Root.ins.thunder.StopEvent();

		Root.ins.character.c1.currentRoom = thisRoom;

		Root.ins.game.corridorEvents.setUpAnEvent(99);
	}
	public void StopEvent(){

		// Calls made while the character is elsewhere are ignored. The door and room are closed
		// here only for eventless and boss entries, and for a full event they are left untouched.
		if (Root.ins.character.c1.currentRoom != thisRoom) {return;}

        if (nullEventRunning) {
            roomsDoor.close("doorClose2", Root.ins.sfxLib.doorClose);
            room.SetActive(false, 0.5f);
            nullEventRunning = false;
        }
		Root.ins.thunder.StartEvent();
		Root.ins.character.c1.currentRoom = Root.roomName.corridor;
	}
    /// <summary>
    /// Returns a uniformly random event that is not completed, or null when none remain.
    /// </summary>
    Transform getEvent() {
        Transform returner = null;
        if (notCompletedEvents.Count > 0) {
            returner=notCompletedEvents[Random.Range(0, notCompletedEvents.Count)];
        }
        return returner;
    }
}
