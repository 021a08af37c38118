/*
 * Plays eyelid animations and for a while keeps lid and brightness sprite colors in step with the
 * upper lid's height. Each play extends a shared lifetime counter, and a manager coroutine runs
 * the color loop until it runs out.
 */
using UnityEngine;
using System.Collections;

public class Eye : MonoBehaviour {

	public Transform upperLid;
	public Transform bottomLid;

	public tk2dSprite upperLidSprite;
	public tk2dSprite bottomLidSprite;
	public tk2dSprite brightnessSprite;

	public Color transparent;
	public Color lidOpenColor;
	public Color lidCloseColor;

	public Animation animComp;

	Coroutine cr;
	Coroutine crlm;

	public void Open(){
		animComp.Play("eyeOpen");
		addMovementTime(animComp["eyeOpen"].length);
	}
	public void Close(){
		animComp.Play("eyeClose");
		addMovementTime(animComp["eyeClose"].length);
	}

	public void Animate(AnimationClip animClip){
		animComp.Play(animClip.name);
		addMovementTime(animComp[animClip.name].length);
	}

	IEnumerator whileEyelidsMove(){
		while(true){
			// Upper lid local y of 0.05 gives 0.5: lid colors halfway between closed and open,
			// brightness halfway from black to transparent.
			openFactor = Mathf.Clamp01( upperLid.localPosition.y/0.1f);

			bottomLidSprite.color = upperLidSprite.color = Color.Lerp(lidCloseColor , lidOpenColor , openFactor);
			brightnessSprite.color = Color.Lerp(Color.black , transparent , openFactor);

			yield return new WaitForSeconds(0.02f);
		}
	}

	private float crLife;

	private void addMovementTime(float time){
		// crLife counts 0.1 s ticks and only grows, so a 0.5 s clip keeps updates running for at
		// least five ticks.
		if(time * 10 > crLife){
			crLife = time * 10;
		}

		if(crlm == null){
			crlm = StartCoroutine(coroutineLifeManager());
		}
	}

	IEnumerator coroutineLifeManager(){
		cr = StartCoroutine(whileEyelidsMove());
		while(crLife > 0){
			crLife --;
			yield return new WaitForSeconds(0.1f);
		}
		StopCoroutine(cr);
		crlm = null;
	}

	float openFactor;
}
