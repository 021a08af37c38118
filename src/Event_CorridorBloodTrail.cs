/*
 * Blood trail event. The first StartEvent shows the trail and swaps to trigger 1, and the second
 * records that the trail was seen and hides the triggers. StopEvent hides the trail and, if the
 * trail was seen, marks the event completed.
 */
using UnityEngine;

public class Event_CorridorBloodTrail : MonoBehaviour {

	public bool eventRunning;
	public bool p1,p2;
	public GameObject bloodTrail;
	public EventHelper helper;
	private bool sawTrail;

	public void SetupEvent() {
		helper = GetComponent<EventHelper>();
		helper.triggersNeeded(new int[] {0});
	}

	public void StartEvent() {
		if (helper.eventCompleted)	return;
		if (!p1) {
			partOne();
		} else if (!p2) {
			partTwo();
		}
	}

	public void StopEvent() {
		if (helper.eventCompleted)	return;
		if (!eventRunning)	return;

		// Leaving before part two leaves the event uncompleted, so the corridor manager can choose
		// it again.
		if (sawTrail) {
			helper.eventCompleted = true;
		}

		bloodTrail.SetActive(false);
		eventRunning = false;
	}

	void partOne() {
		p1 = true;
		helper.triggersNeeded(new int[]{1});
		bloodTrail.SetActive(true);
		eventRunning = true;
	}
	
	void partTwo()  {
		p2 = true;
		sawTrail = true;
		helper.triggersNeeded(null);
	}
}
