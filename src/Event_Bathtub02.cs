/*
 * Bathtub event with the same setup, parts and stop as the plain bathtub, except that part two
 * starts witch_c. witch_c closes the door, puts the boss at witchPos and repeats a head-hit sound
 * once a second. Only finish stops that loop; it then runs a timed ending with an alert sound, the
 * look animation 0.9 s later, a scream 1.2 s after that, and a blackout with the boss vanishing
 * 0.4 s later. The door reopens one second after the blackout, about 3.5 s from the start.
 */
using UnityEngine;
using System.Collections;

public class Event_Bathtub02 : MonoBehaviour {
	
	public room room;
	public door roomsDoor;
	public bool p1, p2;
	public Animation bathtubAnimations;
	public AudioSource bathtubAudioSource;
	public Transform witchPos;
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
		StartCoroutine("witch_c");
	}

	IEnumerator witch_c() {
		roomsDoor.close("doorClose2", Root.ins.sfxLib.doorClose);
		// boss.bathroom is set here and cleared at the start of finish_c.
		Root.ins.boss.bathroom = true;

		Root.ins.boss.appearAt(witchPos);
		Root.ins.boss.ghostAnimations.Play("bathroomWall");

		// This loop has no exit of its own; finish stops it by name, which works because it was
		// started with the string form.
		while(true) {
			Root.ins.boss.sounds.PlayOneShot(Root.ins.sfxLib.bathroomHeadHit);
			yield return new WaitForSeconds(1);
		}
	}

	public void finish() {
		StopCoroutine("witch_c");
		StartCoroutine("finish_c");
	}

	IEnumerator finish_c() {
		Root.ins.boss.bathroom = false;
		Root.ins.musicPlayer.alert(Root.ins.sfxLib.bathroomHeadTurn);
		yield return new WaitForSeconds(.9f);

		Root.ins.boss.ghostAnimations.Play("bathroomLook");

		yield return new WaitForSeconds(1.2f);
		Root.ins.boss.sounds.PlayOneShot(Root.ins.sfxLib.womanScream);
		yield return new WaitForSeconds(.4f);
		// RecBlackout follows one second after blackout, with the door opening between them.
		Root.ins.game.blackout();
		Root.ins.boss.disappearToBlackhole();
		yield return new WaitForSeconds(1);
		roomsDoor.open("doorOpen2", Root.ins.sfxLib.doorOpen);
		Root.ins.game.RecBlackout();
	}
}
