using UnityEngine;
using System.Collections;

/// <summary>
/// A chapter-three room event. Setting it active turns its object on and plays its act; it is
/// finished once the act has run to its end. Setting it inactive turns the object off, which also
/// cuts short an act kept under it.
/// </summary>
public class PortableGameEvent : MonoBehaviour {

	public GameAct act;
	public bool finished;

	public void SetActive(){
		gameObject.SetActive(true);
		StartCoroutine("playing");
	}
	IEnumerator playing(){
		act.StartAct();
		yield return new WaitForSeconds(act.getRunningTime());
		finished = true;
	}
	public void SetInactive(){
		gameObject.SetActive(false);
	}
}
