/*
 * Shows one vision at a time, picking at random from unseenVisions one that differs from the
 * current vision.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VisionsController : MonoBehaviour {

	public Vision[] visions;
	public List<Vision> unseenVisions;
	public List<Vision> seenVisions;
	public Vision currentVision;

	void Start () {
		unseenVisions.AddRange (visions);
		currentVision = null;
		switchVision ();
	}

	public void switchVision(){
		print ("switching vision");
		// With a current vision and one or no unseen visions, the pick loop could never find a
		// different vision, so nothing switches.
		if(currentVision != null && unseenVisions.Count <= 1) {
			print("noVisionsToSwitch");
			return;
		}
		StartCoroutine("switch_c");
	}

	IEnumerator switch_c(){
		Vision nxtVision = currentVision;
		while(nxtVision == currentVision){
			nxtVision = unseenVisions[Random.Range (0, unseenVisions.Count)];
		}
		if(currentVision != null)
			currentVision.disappear (nxtVision);
		yield return new WaitForSeconds(1.5f);
		nxtVision.appear();
		currentVision = nxtVision;
	}
}
