/*
 * Corridor witch event in two steps. The first StartEvent swaps trigger 0 for triggers 1 and 2.
 * The second makes the boss appear in the corridor with its animation and shows triggers 3 and 4.
 * StopEvent, which automaticFinish calls two seconds later, hides the triggers, resets both parts
 * and sends the boss away.
 */
using UnityEngine;
using System.Collections;

public class Event_CorridorWitch : MonoBehaviour {

	public bool p1, p2;
	public string animationClip;
	public EventHelper helper;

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
		helper.triggersNeeded(null);
		p1 = false;
		p2 = false;
		// Matches the string StartCoroutine in witchAppear, so an early stop cancels the pending
		// automatic finish.
		StopCoroutine("automaticFinish");
		Root.ins.boss.disappearToBlackhole();
	}

	public void Cheat() {
		
	}
	
	void partOne() {
		p1 = true;
		helper.triggersNeeded(new int[]{1,2});
	}
	
	void partTwo() {
		p2 = true;
		witchAppear();
		helper.triggersNeeded(new int[]{3,4});
	}

	void witchAppear() {
		Root.ins.boss.appearInCorridor();
		Root.ins.boss.ghostAnimations.Play("corridor");
		StartCoroutine("automaticFinish");
	}

	IEnumerator automaticFinish() {
		yield return new WaitForSeconds(2.0f);
		StopEvent();
	}
}
