/*
 * Turns follower about the Y axis toward parent's yaw. follow runs reachToAngle once, and calls
 * made while it runs are ignored. eulerLerp shifts the starting angle by 360 when the two angles
 * lie on either side of 0, so the blend takes the short way around.
 */
using UnityEngine;
using System.Collections;

public class rotator : MonoBehaviour {

	public float smoothFactor;
	public Transform parent;
	public Transform follower;
	public bool isFollowing;
	
	public bool isCoolingDown;

	public void follow() {
		if (isFollowing)	return;
		isFollowing = true;
		StartCoroutine(reachToAngle());
	}

	IEnumerator flollowingAngle() {
		while (isFollowing || isCoolingDown) {
			follower.eulerAngles = new Vector3(0, eulerLerp(follower.eulerAngles.y, parent.eulerAngles.y, smoothFactor), 0);
			yield return null;
		}
	}

	private IEnumerator reachToAngle() {
		float finalAngle = parent.eulerAngles.y;
		float i = 0;

		// Sixty steps 0.02 s apart, about 1.2 s in all, each moving the current yaw i/60 of the
		// remaining gap toward the yaw captured at the start. Step 0 does not move, and the last
		// step leaves 1/60 of the gap.
		while (i < 60) {
			follower.eulerAngles = new Vector3(0, eulerLerp(follower.eulerAngles.y, finalAngle, i / 60.0f), 0);
			yield return new WaitForSeconds(.02f);
			i ++;
		}

		isFollowing = false;
	}

	public void unFollow() {
		StartCoroutine(unflollowingAngle());
	}

	IEnumerator unflollowingAngle() {
		isCoolingDown = true;
		isFollowing = false;
		yield return new WaitForSeconds(1.0f);
		isCoolingDown = false;
		if (!isFollowing) {
			StopCoroutine(flollowingAngle());
		}
	}

	float eulerLerp(float from, float to, float t) {
		float result = 0;
		
		// Example: from 350 to 10 turns from into -10, so t = 0.5 gives 0 instead of 180.
		if (from <= 360 && from >= 270 && to <= 90 && to >= 0) {
			from = 0 - (360 - from);
		}
		
		// Example: from 10 to 350 turns from into 370, so t = 0.5 gives 360, the same heading as
		// 0.
		if (from <= 90 && from >= 0 && to <= 360 && to >= 270) {
			from = 360 + (from);
		}
		
		t = Mathf.Clamp01(t);
		result = from + (to - from) * t;
		
		return result;
	}
	
	public void doNothing() {}
}
