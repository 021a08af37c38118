using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A scripted act: plays its steps (animations, sounds, events) in order, each step taking its
/// duration before the next one starts.
/// </summary>
public class GameAct : MonoBehaviour {

	[System.Serializable]
	public class Step {
		public AnimsSoundUnityEvents toDo;
		public float duration;
	}
	public List<Step> steps = new List<Step>();

	public void StartAct(){
		StartCoroutine("playingAct");
	}
	IEnumerator playingAct(){
		for(int i = 0; i < steps.Count; i++){
			// Delayed events are dropped if this object is turned off before they are due.
			steps[i].toDo.InvokeAll(gameObject);
			yield return new WaitForSeconds(steps[i].duration);
		}
	}
	/// <summary>
	/// How long the act takes from StartAct: the sum of its steps' durations.
	/// </summary>
	public float getRunningTime(){
		float time = 0;
		for(int i = 0; i < steps.Count; i++){
			time += steps[i].duration;
		}
		return time;
	}
}
