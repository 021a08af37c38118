using UnityEngine;

/// <summary>
/// A chair of the exorcism. Its pickTrigger, whose gaze event calls Character.pickChair, is shown
/// once the ritual needs the chairs.
/// </summary>
public class exoChair : MonoBehaviour {

	public GameObject pickTrigger;

	public void makeInteractable() {
		pickTrigger.SetActive(true);
	}

	/// <summary>
	/// Called by Character.dropChair once the chair sits on its pose; a placed chair stays put.
	/// </summary>
	public void placed() {
		pickTrigger.SetActive(false);
		Root.ins.game.ev_exo.checkIfChairsAreDone();
	}
}
