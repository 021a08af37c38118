/*
 * Sets a tk2d sprite's alpha and scale for callers, looking the sprite up on first use. Alpha
 * fades run in a coroutine held in cr; scale changes are handed to AnimationsLibrary.
 */
using UnityEngine;
using System.Collections;

public class SpriteBridge : MonoBehaviour {
	private tk2dSprite sprite;
	private float initA;
	private float finA;
	private Coroutine cr;
	private Vector3 initS;
	private Vector3 finS;
	/// <summary>
	/// Every public method calls this first, so the sprite is fetched only once.
	/// </summary>
	void setSprite(){
		if (sprite == null) {
			sprite = GetComponent<tk2dSprite> ();
		}
	}
	#region alpha
	public void ChangeOpacity(float to, float time = 0f){
		setSprite ();
		// Starting from the current alpha means an interrupted fade carries on from where it
		// stopped.
		initA = sprite.color.a;
		finA = to;
		// Only one fade runs at a time, so two coroutines never write alpha in the same frame.
		if (cr != null) {
			StopCoroutine (cr);
		}
		cr = StartCoroutine (fadeout_c (time));
	}
	public void ChangeOpacityFrom(float from, float to, float time = 0f){
		setSprite ();
		initA = from;
		finA = to;
		if (cr != null) {
			StopCoroutine (cr);
		}
		cr = StartCoroutine (fadeout_c (time));
	}
	IEnumerator fadeout_c(float _time){
		// Fades use 50 steps per second to match the 0.02 s wait; 0.5 s gives 25 steps, and 0 s is
		// clamped to a single step that jumps straight to finA.
		float fr = Mathf.Clamp(_time*50f,1f,_time*50f);
		int i = 1;
		while (i<fr+1f) {
			float a = Mathf.Lerp (initA, finA, (float)i / fr);
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, a);
			yield return new WaitForSeconds(0.02f);
			i++;
		}
		// Clearing cr lets the next call skip StopCoroutine on a coroutine that has already
		// finished.
		cr = null;
	}
	#endregion
	#region scale
	public void ChangeScale(Vector3 to, float time = 0f){
		setSprite ();
		initS = sprite.scale;
		finS = to;
		AnimationsLibrary.ins.scale (sprite, initS, finS, time, 0f);
	}
	public void ChangeScaleFrom(Vector3 from, Vector3 to, float time = 0f){
		setSprite ();
		initS = from;
		finS = to;
		AnimationsLibrary.ins.scale (sprite, initS, finS, time, 0f);
	}
	#endregion
}
