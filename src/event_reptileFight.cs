/*
 * Runs the reptile fight. start wakes the reptile and enables triggers 1 and 2, finish unlocks the
 * diamond and clears the triggers, and reset re-enables trigger 0.
 */
using UnityEngine;
using System.Collections;

public class event_reptileFight : MonoBehaviour {

	public GameEvent baseEvent;

	public reptile theReptile;

	public diamondC2 diamond;

	IEnumerator Start(){
		// Checks the stage one frame late; at the last stage index the reptile stays hidden.
		yield return null;
		if(baseEvent.info.stage == baseEvent.stages.Length-1)
			theReptile.elements.gameObject.SetActive(false);
	}

	public void setupStart(){

	}

	public void start(){
		theReptile.awake();
		baseEvent.activeTriggers(new int[]{1,2});
	}

	public void setupFinish(){
		theReptile.elements.gameObject.SetActive(false);
	}

	public void finish(){
		diamond.unlock();
		baseEvent.activeTriggers(null);
		AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter2, AnalyticsBridge.ev_Chapter2Reptile, string.Empty, 1, 
		                         AnalyticsBridge.Progression.Completed);
	}

	public void reset(){
		if(baseEvent.info.stage == baseEvent.stages.Length-1)
			theReptile.elements.gameObject.SetActive(false);

		baseEvent.activeTriggers(new int[]{0});
		theReptile.reset();
	}
}
