using UnityEngine;

/// <summary>
/// The exorcism table. Using it places the book; the witch appears at witchOrigin and moves to
/// witchWalls.
/// </summary>
public class exoTableInteraction : MonoBehaviour {

	public Transform witchWalls;
	public Transform witchOrigin;

	/// <summary>
	/// Called by the table's gaze event when the player uses the table.
	/// </summary>
	public void interact() {
		Root.ins.game.ev_exo.placeBook(this);
	}
}
