/*
 * Chooses which corridor event runs next. Awake sorts eventTransforms into completed and
 * not-completed lists by each EventHelper flag. setUpAnEvent stops the current event and moves any
 * event that has since finished across to the completed list. It then picks one remaining event,
 * by index or at random, and sends it SetupEvent. Start waits until the end of the first frame
 * before the first pick, so EventHelper.Start on objects active at load has already hidden every
 * trigger by the time SetupEvent turns some back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CorridorEventsManager : MonoBehaviour {

	[Header("The Event Holders")]
	public Transform[] eventTransforms;

	[Header("Current Event")]
	public Transform currentEvent;

	[Header("If not -1. Starts From This Index")]
	public int startEv;

	[Header("Saves Completed Events Indices")]
	public List<Transform> completedEvents = new List<Transform>(); 
	public List<Transform> notCompletedEvents = new List<Transform>();

	void Awake() {
		foreach (Transform t in eventTransforms) {
			if (t.GetComponent<EventHelper>().eventCompleted) {
				completedEvents.Add(t);
			}
		}

		foreach (Transform t in eventTransforms) {
			if (!completedEvents.Contains(t)) {
				notCompletedEvents.Add(t);
			}
		}
	}

	IEnumerator Start() {
		yield return new WaitForEndOfFrame();
		setUpAnEvent(startEv);
	}
	
	/// <summary>
	/// 99 or -1 means pick at random. Any other value is an index into eventTransforms.
	/// </summary>
	public void setUpAnEvent (int spl=99) {
		// StopEvent is sent before the lists are refreshed, so an event that marks itself
		// completed while stopping is moved to completedEvents in this same call.
		if (currentEvent != null) {
			currentEvent.SendMessage("StopEvent");
		}

		for (int i = 0; i < notCompletedEvents.Count; i ++) {
			if (notCompletedEvents[i].GetComponent<EventHelper>().eventCompleted) {
				completedEvents.Add(notCompletedEvents[i]);
				notCompletedEvents.Remove(notCompletedEvents[i]);
				// Removing shifts the next element into slot i, so i steps back to check that
				// element too; with [A, B] both done, A goes at i = 0, i becomes -1, then 0, and B
				// is checked.
				i --;
			}
		}
		
		// With every event finished the corridor stays empty.
		if (notCompletedEvents.Count == 0) { currentEvent = null; return; }

		// The int overload excludes the count, so this picks a valid index.
		int rand = Random.Range(0, notCompletedEvents.Count);
		// spl indexes eventTransforms, not this list, so IndexOf turns it into a position in
		// notCompletedEvents.
		if (spl != 99 && spl != -1) {
			rand = notCompletedEvents.IndexOf(eventTransforms[spl]);
		}


		currentEvent = notCompletedEvents[rand];
		notCompletedEvents[rand].SendMessage("SetupEvent");
	}

	/// <summary>
	/// Only forwards when the chosen event is still not completed, which lets IndexOf in
	/// setUpAnEvent find it.
	/// </summary>
	public void demandAnEvent(int indx) {
		if (notCompletedEvents.Contains(eventTransforms[indx])) {
			setUpAnEvent(indx);
		}
	}
}
