using UnityEngine;
using System.Collections;

/// <summary>
/// The rat of Event_Hospital04. Shown with the room, it runs along pathPoints once the door has
/// opened (a second into Character.openTheDoor), and its run finishes the event.
/// </summary>
public class hospitalRat : MonoBehaviour {

	public Transform[] pathPoints;
	public Event_Hospital04 hospitalEvent;

	void OnEnable() {
		StartCoroutine("run");
	}

	IEnumerator run() {
		yield return new WaitForSeconds(1);
		// Each segment takes 30 steps of 0.033 s, about 1 s.
		for (int i = 0; i < pathPoints.Length - 1; i++) {
			for (int t = 1; t < 31; t++) {
				transform.position = Vector3.Lerp(pathPoints[i].position, pathPoints[i + 1].position, t / 30f);
				yield return new WaitForSeconds(0.033f);
			}
		}
		hospitalEvent.finishEvent();
	}

	public void reset() {
		StopCoroutine("run");
		transform.position = pathPoints[0].position;
	}
}
