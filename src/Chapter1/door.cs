using UnityEngine;

/// <summary>
/// A room's door. Character.openTheDoor turns the head to direction and walks to the first child
/// before opening it.
/// </summary>
public class door : MonoBehaviour {

	public string direction;

	public void open(string clipName, AudioClip sound) {
		play(clipName, sound);
	}

	public void close(string clipName, AudioClip sound) {
		play(clipName, sound);
	}

	/// <summary>
	/// Plays the named clip on the door's Animation and the sound on its AudioSource.
	/// </summary>
	void play(string clipName, AudioClip sound) {
		GetComponent<Animation>().Play(clipName);
		GetComponent<AudioSource>().PlayOneShot(sound);
	}
}
