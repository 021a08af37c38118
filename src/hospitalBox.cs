using UnityEngine;

/// <summary>
/// The hospital box. Once its event has made it paranormal, looking at it lets that event's ghost
/// in.
/// </summary>
public class hospitalBox : MonoBehaviour {

	public bool paranormal;
	public Transform hospitalEvent;

	/// <summary>
	/// Called by the box's gaze event.
	/// </summary>
	public void focused() {
		if (!paranormal) return;
		paranormal = false;
		hospitalEvent.SendMessage("enterGhost");
	}

	public void reset() {
		paranormal = false;
	}
}
