using UnityEngine;
using System.Collections;

/// <summary>
/// The bedroom radio. Gone paranormal, it flies into the player's face (Character.c1.radioTarget)
/// and hits; Reset puts it back where it stood.
/// </summary>
public class bedroomRadio : MonoBehaviour {

	private Transform realParent;
	private Vector3 realPosition;
	private Vector3 realRotation;
	private bool moved;

	public void goParanormal() {
		realParent = transform.parent;
		realPosition = transform.localPosition;
		realRotation = transform.localEulerAngles;
		moved = true;
		StartCoroutine("fly");
	}

	IEnumerator fly() {
		transform.SetParent(Root.ins.character.c1.radioTarget);
		Vector3 ip = transform.localPosition;
		// 15 steps of 0.02 s, about 0.3 s.
		for (int i = 1; i < 16; i++) {
			transform.localPosition = Vector3.Lerp(ip, Vector3.zero, i / 15f);
			yield return new WaitForSeconds(0.02f);
		}
		transform.localEulerAngles = Vector3.zero;
		Root.ins.musicPlayer.alert(Root.ins.sfxLib.radioHit);
		Root.ins.character.camShake.gunShake(3f);
	}

	/// <summary>
	/// Does nothing unless goParanormal has moved the radio.
	/// </summary>
	public void Reset() {
		if (!moved) return;
		moved = false;
		StopCoroutine("fly");
		transform.SetParent(realParent);
		transform.localPosition = realPosition;
		transform.localEulerAngles = realRotation;
	}
}
