/*
 * Switches every object in objects on or off from a coroutine, optionally after a delay in
 * seconds. editorToggleActive flips them all based on the first object's current state, so objects
 * must not be empty when it is called.
 */
using UnityEngine;
using System.Collections;

public class room : MonoBehaviour {
	
	public GameObject[] objects;

	public void SetActive(bool active, float delay = 0) {
		StartCoroutine(sa_c(active, delay));
	}

	private IEnumerator sa_c(bool active_c, float delay_c) {
		// With a delay of zero the objects switch at once, within the SetActive call itself.
		if (delay_c > 0)
			yield return new WaitForSeconds(delay_c);

		foreach (GameObject obj in objects)
			obj.SetActive(active_c);

		yield return null;
	}

	public void editorToggleActive() {
		if (objects[0].activeSelf) {
			SetActive(false);
		} else {
			SetActive(true);
		}
	}
}
