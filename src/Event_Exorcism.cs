/*
 * Final event of chapter one. Until every book piece is found, StartEvent only shows a notice,
 * opens the door and shows trigger 1. After that, one step opens the door with trigger 0, and the
 * next slams it and makes each chair interactable. checkIfChairsAreDone sets chairsDone once every
 * pose slot holds a child. placeBook then accepts the book only once, and only after the chairs
 * are done; it sets the book on the table and starts ctw, the timed witch appearance. finishEvent
 * saves that chapter two is unlocked and logs chapter one as completed.
 */
using UnityEngine;
using System.Collections;

public class Event_Exorcism : MonoBehaviour {
	
	public bool p1, p2, p3, p4;
	public TheBook book;
	public door roomsDoor;
	public GameObject windowFx;
	public exoChair[] chairs;
	public Transform exoChairPosesParent;
	public Transform chairsParent;
	public Transform bookTableParent;
	private bool chairsDone;
	private bool bookDone;
	private exoTableInteraction tablePOI;
	public Animation windowAnimations;
	public EventHelper helper;


	public void SetupEvent() {
		book = Root.ins.book;
		helper = GetComponent<EventHelper>();
	}

	public void StartEvent() {

		if (!Root.ins.book.allPiecesFound) {
			Root.ins.notifier.notify("Collect all the pieces of the book and return here.", 4);
			Root.ins.character.openTheDoor(roomsDoor, "doorOpen2", Root.ins.sfxLib.doorOpen);
			helper.triggersNeeded(new int[]{1});
			return;
		} else if (!p1) {
			partOne();
		} else if (!p2) {
			partTwo();
		}
	}
	
	public void StopEvent() {
		roomsDoor.close("doorClose2", Root.ins.sfxLib.doorSlam);
		helper.triggersNeeded(null);
	}

	/// <summary>
	/// Takes child 0 on each pass against a cached count, which reaches every chair only if picking
	/// or dropping moves the chair out of chairsParent.
	/// </summary>
	void Cheat() {
		int cn = chairsParent.childCount;
		for (int i = 0; i < cn; i ++) {
			Root.ins.character.pickChair(chairsParent.GetChild(0));
			Root.ins.character.dropChair(exoChairPosesParent.GetChild(i));
		}
	}

	void partOne() {
		p1 = true;

		Root.ins.character.openTheDoor(roomsDoor, "doorOpen2", Root.ins.sfxLib.doorOpen);
		helper.triggersNeeded(new int[]{0});
	}
	
	void partTwo() {
		p2 = true;

		roomsDoor.close("doorClose2", Root.ins.sfxLib.doorSlam);

		for (int i =0; i < chairs.Length; i ++) {
			chairs[i].makeInteractable();
		}
	}

	public void checkIfChairsAreDone() {
		bool allHasBeenFilled = true;
		// A slot counts as filled when it has any child; with four slots and three filled, the
		// result stays false.
		for (int i = 0; i < exoChairPosesParent.childCount; i ++) {
			if (exoChairPosesParent.GetChild(i).childCount == 0) {
				allHasBeenFilled = false;
			}
		}

		// chairsDone is only ever set to true here and is never cleared.
		if (allHasBeenFilled) {
			chairsDone = true;
		}
	}

	public void placeBook(exoTableInteraction tablePoint) {
		if (bookDone)	return;
		if (!chairsDone)	return;

		// Zeroing the local position and angles places the book exactly on bookTableParent.
		book.transform.SetParent(bookTableParent);
		book.transform.localPosition = Vector3.zero;
		book.transform.localEulerAngles = Vector3.zero;

		book.triggerText.gameObject.SetActive(false);
		book.mesh.SetActive(true);
		Root.ins.book.hasBook = false;
		bookDone = true;
		tablePOI = tablePoint;


		// The legs stay jammed for the whole ctw sequence, which clears the flag at its end.
		Root.ins.character.legsJammed = true;
		callTheWitch();
	}

	public void callTheWitch() {
		StartCoroutine("ctw");
	}

	/// <summary>
	/// Runs the witch's entrance on a fixed timeline. After 1 s the window effects start, after 0.2
	/// s more manual control is dropped and the head looks at the window, and after 2 s the witch
	/// appears and the head turns to her. A short slow-motion beat follows, then the witch
	/// vanishes, and after 1 s more she comes alive at her final position and control returns.
	/// </summary>
	IEnumerator ctw () {
		Character character = Root.ins.character;
		bossGhost witch = Root.ins.boss;
		character.stopWalking();

		yield return new WaitForSeconds(1);

		windowFx.SetActive(true);
		windowAnimations.Play();

		yield return new WaitForSeconds(.2f);

		Root.ins.character.c1.bigBox.SetActive(false);

		// Manual control is off while the head look is scripted, and is restored near the end of
		// the sequence.
		character.manuallyControlled = false;
		character.c1.head.look("window", false);
		witch.noCrossEffective = true;

		yield return new WaitForSeconds(2f);

		Root.ins.boss.appearFinal(tablePOI.witchWalls, tablePOI.witchOrigin);
		witch.ghostAnimations.Play("idle");
		character.c1.head.look("ghost", false);
		
		yield return new WaitForSeconds(.5f);
		// WaitForSeconds counts scaled time, so at a scale of 0.3 the next one-second wait lasts
		// about 3.3 real seconds.
		Time.timeScale = .3f;
		yield return new WaitForSeconds(1);
		Time.timeScale = 1;

		Root.ins.boss.vanish();
		yield return new WaitForSeconds(1f);
		// noCrossEffective stays true from the window effects until after the vanish.
		witch.noCrossEffective = false;
		Root.ins.boss.changePosFinal();
		Root.ins.boss.comeAlive();

		Root.ins.character.manuallyControlled = true;
		Root.ins.character.legsJammed = false;
	}

	public void finishEvent() {
		// The unlock is saved before the end screen is shown and the sounds are stopped.
		DataManager.persistentData.Chapter2Unlocked = true;
		DataManager.save();
		Root.ins.game.goBox.SetActive(true);
		Root.ins.musicPlayer.stopAllSounds();
		windowFx.gameObject.SetActive(false);
		AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter1, AnalyticsBridge.ev_Chapter1Completed, string.Empty, 1L, AnalyticsBridge.Progression.Completed);
	}
}
