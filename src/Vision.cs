/*
 * Base for scene visions that show and hide their elements with one of two styles: a fade built on
 * the character's blackout calls, or a lift that slides the elements up from, or down toward, 8
 * units below. appear and disappear pick the coroutine by style. Subclasses run their own code
 * through appearOverridden once the elements are active, and through disappearOverridden just
 * before they are hidden.
 */
using UnityEngine;
using System.Collections;

public abstract class Vision : MonoBehaviour {
	public enum Style{
		fade,
		lift
	}

	public Style appearStyle;
	public Style disappearStyle;

	public Transform elements;

	public Transform charStartPos;

	public Transform sunShaftSource;

	public bool continuity;

	public abstract void  appearOverridden();

	public abstract void  disappearOverridden();

	private float l = 50;
	private Vector3 bottomPos = new Vector3( 0, -8, 0);
	public void appear(){
		switch(appearStyle){
		case Style.fade:
			StartCoroutine("appearStyleFade");
			break;
		case Style.lift:
			StartCoroutine("appearStyleLift");
			break;
		default:
			break;
		}
	}
	public void disappear(Vision nxtVision){
		switch(disappearStyle){
		case Style.fade:
			StartCoroutine("disappearStyleFade");
			break;
		case Style.lift:
			StartCoroutine("disappearStyleLift");
			break;
		default:
			break;
		}
	}

	IEnumerator appearStyleFade() {
		elements.gameObject.SetActive(true);
		elements.localPosition = Vector3.zero;
		// The elements take the yaw of the head's first child, so the vision is turned to match
		// that child's heading.
		elements.localEulerAngles = new Vector3(0, Root.ins.character.c1.head.transform.GetChild(0).localEulerAngles.y, 0);
		appearOverridden();
		Root.ins.character.RecBlackout(0.5f);
		yield break;
	}

	IEnumerator disappearStyleFade() {
		Root.ins.character.blackout(0.5f);
		// Hides the elements 1 s after calling blackout(0.5f).
		yield return new WaitForSeconds(1f);
		disappearOverridden();
		elements.localPosition = Vector3.zero;
		elements.gameObject.SetActive(false);
		yield break;
	}

	IEnumerator appearStyleLift() {
		Root.ins.character.RecBlackout(0.8f);
		elements.gameObject.SetActive(true);
		elements.localEulerAngles = new Vector3(0, Root.ins.character.c1.head.transform.GetChild(0).localEulerAngles.y, 0);
		appearOverridden();
		// 51 steps of 0.02 s; the last is 50/50, so the lift ends at rest.
		for(int i = 0; i <= l; i++){
			elements.localPosition = Vector3.Lerp(bottomPos, Vector3.zero, i/l);
			yield return new WaitForSeconds(0.02f);
		}
	}

	IEnumerator disappearStyleLift() {
		Root.ins.character.blackout(0.8f);
		// Takes only 50 steps, ending at 49/50 of the drop, before the elements are deactivated.
		for(int i = 0; i < l; i++){
			elements.localPosition = Vector3.Lerp(Vector3.zero, bottomPos, i/l);
			yield return new WaitForSeconds(0.02f);
		}
		disappearOverridden();
		elements.gameObject.SetActive(false);
	}

}
