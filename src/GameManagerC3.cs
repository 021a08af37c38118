/*
 * Chooses which event plays when the player enters a room, drawing on per-room lists that are
 * split into story and casual events and into day and night. Awake indexes the collections by key
 * and fills each room's active lists for timeOfDay. EnteredRoom activates the first unfinished
 * story event, or else a random unfinished casual one, after deactivating the event it activated
 * last. Hold timers pause story picks, casual picks or repeat picks in one room. Before a story or
 * casual hold starts, lookForNightSwitch moves from day to night and finally activates finalEvent
 * once every event is finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManagerC3 : MonoBehaviour {

	public string timeOfDay;
	public string currentRoomKey;

	public List<RoomEventsCollection> roomEventsCollections = new List<RoomEventsCollection>();
	public Dictionary<string, RoomEventsCollection> roomEventManagersDictionary = new Dictionary<string, RoomEventsCollection>();
	[System.Serializable]
	public class RoomEventsCollection {
		public string key = string.Empty;
		[HideInInspector]
		public List<PortableGameEvent> storyEventsDay = new List<PortableGameEvent>();
		[HideInInspector]
		public List<PortableGameEvent> casualEventsDay = new List<PortableGameEvent>();
		[HideInInspector]
		public List<PortableGameEvent> storyEventsNight = new List<PortableGameEvent>();
		[HideInInspector]
		public List<PortableGameEvent> casualEventsNight = new List<PortableGameEvent>();
		public List<PortableGameEvent> ActiveStoryEvents = new List<PortableGameEvent>();
		public List<PortableGameEvent> ActiveCasualEvents = new List<PortableGameEvent>();
	}

	public bool casualsOnHold;
	public bool storyOnHold;

	public string roomOnHold;

	public PortableGameEvent lastActiveEvent;
	public GameAct firstAct;
	public GameAct simpleFirstAct;
	public GameAct nightSwitchAct;
	public PortableGameEvent finalEvent;
	void Awake(){
		roomEventManagersDictionary.Clear();
		for(int i = 0; i < roomEventsCollections.Count; i++){
			// Each collection key must be distinct, because Dictionary.Add throws on a duplicate.
			roomEventManagersDictionary.Add(roomEventsCollections[i].key, roomEventsCollections[i]);
		}
		// Day loads only the day lists, Night only the night lists and All both; any other value
		// leaves the active lists untouched.
		if(timeOfDay.Equals("Day")){
			updateEventsList(true, false);
		}
		if(timeOfDay.Equals("Night")){
			updateEventsList(false, true);
		}
		if(timeOfDay.Equals("All")){
			updateEventsList(true, true);
		}
	}
	public string firstTimeKey = "FirstTimeC3";
	void Start(){
		firstAct.StartAct();
	}
	public void EnteredRoom(string roomKey){

		currentRoomKey = roomKey;
		if(lastActiveEvent != null){
			lastActiveEvent.SetInactive();
		}

		// Re-entering the room picked within the last 100 s picks nothing; otherwise the 100 s
		// timer restarts for this room. The key must be in the dictionary, or the lookup below
		// throws.
		if(roomOnHold.Equals(currentRoomKey)) return;
		StopCoroutine("putRoomOnHold");
		StartCoroutine("putRoomOnHold", currentRoomKey);

		if(!storyOnHold){
			// Story events are tried in list order and the first unfinished one wins, so casual
			// events play only when every active story event of the room is finished or stories
			// are on hold.
			for(int i = 0; i < roomEventManagersDictionary[currentRoomKey].ActiveStoryEvents.Count; i++){
				if(!roomEventManagersDictionary[currentRoomKey].ActiveStoryEvents[i].finished){
					ToggleEventActive(roomEventManagersDictionary[currentRoomKey].ActiveStoryEvents[i]);
					return;
				}
			}
		}
		
		
		if(!casualsOnHold){
			bool requestIsValid = false;
			int random = 0;
			int count = 0;
			// Draws can land on finished events again, so after 26 failed draws the loop gives up
			// with nothing activated rather than spinning on a room whose casual events are all
			// finished.
			while(!requestIsValid){
				if(roomEventManagersDictionary[currentRoomKey].ActiveCasualEvents.Count == 0) return;
				random = Random.Range(0,roomEventManagersDictionary[currentRoomKey].ActiveCasualEvents.Count);
				if(!roomEventManagersDictionary[currentRoomKey].ActiveCasualEvents[random].finished){
					ToggleEventActive(roomEventManagersDictionary[currentRoomKey].ActiveCasualEvents[random]);
					return;
				}
				count++;
				if(count > 25) {
					break;
				}
			}
		}
	}

	void ToggleEventActive(PortableGameEvent _event){
		Debug.Log("toggled "+_event.gameObject.name, _event.gameObject);
		lastActiveEvent = _event;
		_event.SetActive();
	}
	/// <summary>
	/// No hold starts when lookForNightSwitch reports every event finished; calling again restarts
	/// the 120 s timer.
	/// </summary>
	public void PutCasualsOnHold(){
		if(lookForNightSwitch())return;
		StopCoroutine("putCasualsOnHold");
		StartCoroutine("putCasualsOnHold");
	}
	IEnumerator putCasualsOnHold(){
		casualsOnHold = true;
		yield return new WaitForSeconds(120);
		casualsOnHold = false;
	}

	public void PutStoryOnHold(){
		if(lookForNightSwitch())return;
		StopCoroutine("putStoryOnHold");
		StartCoroutine("putStoryOnHold");
	}
	IEnumerator putStoryOnHold(){
		storyOnHold = true;
		yield return new WaitForSeconds(120);
		storyOnHold = false;
	}
	

	IEnumerator putRoomOnHold(string key){
		roomOnHold = key;
		yield return new WaitForSeconds(100);
		roomOnHold = string.Empty;
	}

	/// <summary>
	/// Rebuilds every room's active lists from scratch; when both are wanted, day events come
	/// before night events, so the first-unfinished story rule prefers day events.
	/// </summary>
	public void updateEventsList(bool day, bool night){
		for(int i = 0; i < roomEventsCollections.Count; i++){
			roomEventsCollections[i].ActiveStoryEvents.Clear();
			roomEventsCollections[i].ActiveCasualEvents.Clear();
			if(day){
				roomEventsCollections[i].ActiveStoryEvents.AddRange(roomEventsCollections[i].storyEventsDay);
				roomEventsCollections[i].ActiveCasualEvents.AddRange(roomEventsCollections[i].casualEventsDay);
			}
			if(night){
				roomEventsCollections[i].ActiveStoryEvents.AddRange(roomEventsCollections[i].storyEventsNight);
				roomEventsCollections[i].ActiveCasualEvents.AddRange(roomEventsCollections[i].casualEventsNight);
			}
		}
	}
	public void setAllEventsInactive(){
		for(int i = 0; i < roomEventsCollections.Count; i++){
			for(int j = 0; j < roomEventsCollections[i].storyEventsDay.Count; j++){
				roomEventsCollections[i].storyEventsDay[j].SetInactive();
			}
			for(int j = 0; j < roomEventsCollections[i].casualEventsDay.Count; j++){
				roomEventsCollections[i].casualEventsDay[j].SetInactive();
			}
			for(int j = 0; j < roomEventsCollections[i].storyEventsNight.Count; j++){
				roomEventsCollections[i].storyEventsNight[j].SetInactive();
			}
			for(int j = 0; j < roomEventsCollections[i].casualEventsNight.Count; j++){
				roomEventsCollections[i].casualEventsNight[j].SetInactive();
			}
		}
	}

	public tk2dTextMesh debugTextMesh;
	/// <summary>
	/// Returns true when every event of the current period is finished, and writes finished/total
	/// into debugTextMesh.
	/// </summary>
	public bool lookForNightSwitch(){
		bool stillEventsLeft = false;
		int totalEventsCount = 0;
		int finishedEventsCount = 0;
		// For any timeOfDay other than Day or Night nothing is counted, the text shows 0/0 and
		// true is returned.
		if(timeOfDay.Equals("Day")){
			for(int i = 0; i < roomEventsCollections.Count; i++){
				for(int j = 0; j < roomEventsCollections[i].storyEventsDay.Count; j++){
					totalEventsCount ++;
					if(!roomEventsCollections[i].storyEventsDay[j].finished){
						stillEventsLeft = true;
					}else{
						finishedEventsCount++;
					}
				}
				for(int j = 0; j < roomEventsCollections[i].casualEventsDay.Count; j++){
					totalEventsCount ++;
					if(!roomEventsCollections[i].casualEventsDay[j].finished){
						stillEventsLeft = true;
					}else{
						finishedEventsCount++;
					}
				}
			}
			// Finishing the day switches to night in the same call, so the night block below
			// counts as well. For example, with 3 finished day events and 4 unfinished night
			// events the text shows 3/7 and false is returned.
			if(!stillEventsLeft){
				timeOfDay = "Night";
				updateEventsList(false, true);
				nightSwitchAct.StartAct();
			}
		}
		if(timeOfDay.Equals("Night")){
			for(int i = 0; i < roomEventsCollections.Count; i++){
				for(int j = 0; j < roomEventsCollections[i].storyEventsNight.Count; j++){
					totalEventsCount ++;
					if(!roomEventsCollections[i].storyEventsNight[j].finished){
						stillEventsLeft = true;
					}else{
						finishedEventsCount++;
					}
				}
				for(int j = 0; j < roomEventsCollections[i].casualEventsNight.Count; j++){
					totalEventsCount ++;
					if(!roomEventsCollections[i].casualEventsNight[j].finished){
						stillEventsLeft = true;
					}else{
						finishedEventsCount++;
					}
				}
			}
			// When the night lists are empty or all finished, finalEvent is activated on every
			// call that reaches here.
			if(!stillEventsLeft){
				finalEvent.SetActive();
			}
		}
		debugTextMesh.text = finishedEventsCount+"/"+totalEventsCount;
		return !stillEventsLeft;
	}
}
