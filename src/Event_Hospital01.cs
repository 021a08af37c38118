/*
 * Runs a hospital scene in four parts, one per StartEvent. The room opens, then the door, then the
 * door closes with the coyote sound and the box set paranormal, and finally the ghost fades with a
 * scream. enterGhost cuts the coyote sound, plays panic and reveals the ghost after ten seconds.
 * StopEvent completes the event only when every part has run, and otherwise resets everything so
 * the next visit starts over.
 */
using UnityEngine;
using System.Collections;

public class Event_Hospital01 : MonoBehaviour {
	
	public GameObject room;
	public bool p1, p2, p3, p4;
	public door m_door;
	public hospitalBox box;
	public AudioSource coyote, panic, girl;
	public Transform ghost;
	public EventHelper helper;
	
	public void SetupEvent() {
		helper = GetComponent<EventHelper>();
		helper.triggersNeeded(new int[] {0, 2, 3});
	}
	
	public void StartEvent() {
		if (GetComponent<EventHelper>().eventCompleted) return;
		if (!p1) {
			partOne();
		} else if (!p2 ) {
			partTwo();
		} else if (!p3) {
			partThree();
		} else if (!p4) {
			partFour();
		}
	}
	
	public void StopEvent() {
		if (GetComponent<EventHelper>().eventCompleted) return;
		// With no part started there is nothing to reset.
		if (!p1 && !p2 && !p3 && !p4) return;
		
		if (p1 && p2 && p3 && p4) {
			GetComponent<EventHelper>().eventCompleted = true;
		}
		
		box.reset();
		m_door.close("doorCloseI", Root.ins.sfxLib.doorClose);
		coyote.Stop();
		panic.Stop();
		// Stopping all coroutines drops any delayed ghost reveal or door opening still waiting.
		StopAllCoroutines();
		ghost.gameObject.SetActive(false);
		helper.triggersNeeded(null);
		room.SetActive(false);
		// Clearing the flags after an unfinished run makes the next StartEvent begin at part one
		// again.
		p1 = p2 = p3 = p4 = false;
	}
	
	public void Cheat() {
		partOne();
	}
	
	void partOne() {
		p1 = true;
		room.SetActive(true);
		helper.triggersNeeded(new int[]{1,2,3});
	}
	
	void partTwo() {
		p2 = true;
		Root.ins.character.openTheDoor(m_door, "doorOpen2", Root.ins.sfxLib.doorOpen);
		helper.triggersNeeded(new int[]{2,3});
	}
	
	void partThree() {
		p3 = true;
		helper.triggersNeeded(new int[]{3});
		m_door.close("doorClose2", Root.ins.sfxLib.doorClose);
		coyote.Play();
		box.paranormal = true;
	}
	
	public void enterGhost() {
		coyote.Stop();
		panic.Play();
		StartCoroutine(enterGhost_c());
	}
	
	IEnumerator enterGhost_c() {
		yield return new WaitForSeconds(10f);
		panic.Stop();
		ghost.gameObject.SetActive(true);
	}
	
	public void partFour() {
		p4 = true;
		StartCoroutine(partFour_c());
	}
	
	/// <summary>
	/// The two one-second waits open the door halfway through the two-second fade and hide the
	/// ghost when the fade ends.
	/// </summary>
	IEnumerator partFour_c() {
		Root.ins.toolkit.fadeOut(ghost.GetComponent<tk2dSprite>(), 2, false);
		girl.PlayOneShot(Root.ins.sfxLib.womanScream);
		yield return new WaitForSeconds(1);
		m_door.open("doorOpenI", Root.ins.sfxLib.doorOpen);
		yield return new WaitForSeconds(1);
		ghost.gameObject.SetActive(false);
	}
}
