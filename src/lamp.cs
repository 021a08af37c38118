using UnityEngine;
using System.Collections;

/// <summary>
/// A wall lamp that flickers on demand, with the library's flicker sounds.
/// </summary>
public class lamp : MonoBehaviour {

	public Light lampLight;
	public AudioSource lampSound;

	/// <summary>
	/// Flickers for time seconds, switching at random speed times a second, to one random flicker
	/// sound; then the end sound plays and the light stays off if turnOff, else on.
	/// </summary>
	public void flickr(float time, float speed, bool turnOff) {
		StartCoroutine(flickr_c(time, speed, turnOff));
	}

	IEnumerator flickr_c(float _time, float _speed, bool _turnOff) {
		AudioClip[] clips = Root.ins.sfxLib.lFlickrs;
		lampSound.PlayOneShot(clips[Random.Range(0, clips.Length)]);
		for (int i = 0; i < _time * _speed; i++) {
			lampLight.enabled = Random.Range(0, 2) == 1;
			yield return new WaitForSeconds(1 / _speed);
		}
		lampLight.enabled = !_turnOff;
		lampSound.PlayOneShot(Root.ins.sfxLib.lFlickrEnd);
	}
}
