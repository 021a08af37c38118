/*
 * Frame scare that plays animationClip on frame1 and starts its audio 0.15 s later. The first
 * StopEvent after that stops the audio and marks the event completed. eventRunning stops repeated
 * StartEvents from replaying the scare while it is in progress.
 */
using UnityEngine;
using System.Collections;

public class Event_CorridorFrames01 : MonoBehaviour {

	public bool eventRunning;
	public string animationClip;
	public Animation frame1;
	public AudioSource frame1Audio;
	public EventHelper helper;

	public void SetupEvent() {
		helper = GetComponent<EventHelper>();
		helper.triggersNeeded(new int[] {0});
	}

	public void StartEvent() {
		if (helper.eventCompleted)	return;
		if (eventRunning)	return;

		frame1.Play(animationClip);
		// Started by name; the short delay puts the sound just after the animation begins.
		StartCoroutine("audioPlay");
		eventRunning = true;
	}

	IEnumerator audioPlay() {
		yield return new WaitForSeconds(.15f);
		frame1Audio.Play();
	}

	public void StopEvent() {
		if (helper.eventCompleted)	return;
		if (!eventRunning)	return;
		frame1Audio.Stop();

		if (eventRunning)
			helper.eventCompleted = true;

		eventRunning = false;
	}
}
