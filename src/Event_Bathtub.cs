/*
 * Bathtub event driven by SendMessage. SetupEvent shows trigger 0, and each StartEvent then
 * advances one part. Part one opens the door and the room and shows triggers 0 and 1. Part two
 * plays the hand animation, marks the event completed and queues a scream 4.3 seconds later.
 * StopEvent closes the door, resets both parts, hides the triggers, hides the room objects after
 * half a second and clears the room manager's currentEvent.
 */
using UnityEngine;
using System.Collections;

public class Event_Bathtub : MonoBehaviour {
	
	public room room;
	public door roomsDoor;
	public bool p1, p2;
	public Animation bathtubAnimations;
	public AudioSource bathtubAudioSource;
	public EventHelper helper;

	public void SetupEvent() {
		helper = GetComponent<EventHelper>();
		helper.triggersNeeded(new int[] {0});
	}
	
	public void StartEvent() {
		if (!p1) {
			partOne();
		} else if (!p2) {
			partTwo();
		}
	}

	public void StopEvent() {
		roomsDoor.close("doorClose2", Root.ins.sfxLib.doorClose);

		p1 = false;
		p2 = false;
		helper.triggersNeeded(null);
		room.SetActive(false, .5f);
		bathtubAnimations.Stop();
		// The string form is used because screamingHand was started by name, and a string
		// StopCoroutine only stops coroutines started that way.
		StopCoroutine("screamingHand");
		bathtubAnimations.gameObject.SetActive(false);
		room.transform.GetComponent<RoomEventsManager>().currentEvent = null;
	}

	public void Cheat() {

	}

	void partOne() {
		p1 = true;
		Root.ins.character.openTheDoor(roomsDoor, "doorOpen2", Root.ins.sfxLib.doorOpen);
		room.SetActive(true);
		helper.triggersNeeded(new int[]{0,1});
	}
	
	void partTwo() {
		p2 = true;
		bathtubAnimations.gameObject.SetActive(true);
		Root.ins.character.stopWalking();
		bathtubAnimations.Play("hand");
		helper.eventCompleted = true;
		StartCoroutine("screamingHand");
	}
	
	IEnumerator screamingHand () {
		yield return new WaitForSeconds(4.3f);
		bathtubAudioSource.PlayOneShot(Root.ins.sfxLib.bathroomHand);
	}
}
