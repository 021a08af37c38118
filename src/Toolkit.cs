/*
 * Fades a sprite's alpha to zero over roughly the given length, at 30 steps per second, and can
 * deactivate the sprite afterwards.
 */
using UnityEngine;
using System.Collections;

public class Toolkit : MonoBehaviour {

	public void fadeOut(tk2dSprite sprite, float length, bool deactivate=false)
	{
		StartCoroutine (fadeout_c (sprite, length, deactivate));
	}
	IEnumerator fadeout_c(tk2dSprite _sprite, float _length, bool _deactivate)
	{
		Color cachedColor = _sprite.color;
		// Step count: a length of 2 gives 60 steps of 0.033 s; any length under 1/30 gives one
		// step that sets alpha to 0 at once.
		float fr = System.Math.Max (_length * 30, 1);
		for (int i = 1; i < fr + 1; i++)
		{
			float a = Mathf.Lerp (cachedColor.a, 0, i / fr);
			_sprite.color = new Color (cachedColor.r, cachedColor.g, cachedColor.b, a);
			yield return new WaitForSeconds (0.033f);
		}
		if (_deactivate)
			_sprite.gameObject.SetActive (false);
	}
}
