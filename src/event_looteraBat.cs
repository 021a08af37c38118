/*
 * Runs the bat event. setup hides the bat and enables trigger 1, lightTheMashaal fades the mashaal
 * in and then releases the bat, finish unlocks the diamond and logs completion, and reset returns
 * every part to its unlit starting state.
 */
using UnityEngine;
using System.Collections;

public class event_looteraBat : MonoBehaviour {

	public GameEvent baseEvent;

	public looteraBat theBat;
	public bool batIsTrapped;

	public diamondC2 diamond;
	public GameObject mashaal;
	public ParticleSystem particleFire;
	public ParticleSystem particleGlow;
	public Light mashaalPL;
	public flickerer mashaalFlickererComp;
	public lever lever;

	public void setup(){
		theBat.gameObject.SetActive(false);
		baseEvent.activeTriggers(new int[]{1});
	}

	public void lightTheMashaal(){
		StartCoroutine("lightTheMashaal_c");
	}

	IEnumerator lightTheMashaal_c(){
		float l = 50f;
		mashaal.SetActive(true);
		mashaalFlickererComp.enabled = false;
		// 51 steps over about 1 s raise the fire size from 0 to 0.5, the glow from 0 to 2 and the
		// light from 0 to 3; the flickerer stays off until the ramp ends.
		for(int i = 0; i < l+1; i++){
			particleFire.startSize = (0.5f * (i/l));
			particleGlow.startSize = (2 * (i/l));
			mashaalPL.intensity = 3 * (i/l);
			yield return new WaitForSeconds(0.02f);
		}
		mashaalFlickererComp.enabled = true;
		theBat.gameObject.SetActive(true);
		// Passes the flag set earlier by trapTheBat.
		theBat.scareJon(batIsTrapped);
	}

	public void finishSetup(){
		mashaal.SetActive(true);
		mashaalFlickererComp.enabled = true;
		particleFire.startSize = 0.5f;
		particleGlow.startSize = 2f;
		// Applies at once the same end values that the last ramp step reaches.
		mashaalPL.intensity = 3;
		theBat.gameObject.SetActive(false);
		diamond.reset();
	}

	public void finish(){
		diamond.unlock();
		baseEvent.activeTriggers(null);

		AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter2, AnalyticsBridge.ev_Chapter2Bat, string.Empty, 1, 
		                         AnalyticsBridge.Progression.Completed);
	}

	public void trapTheBat(bool trapped){
		batIsTrapped = trapped;
	}

	public void reset(){
		baseEvent.activeTriggers(new int[]{0});
		// Invokes the lever's pulledBack event before clearing the trap flag.
		lever.pulledBack.Invoke();
		batIsTrapped = false;
		particleFire.startSize = 0f;
		particleGlow.startSize = 0f;
		mashaalPL.intensity = 0f;
		mashaalFlickererComp.enabled = false;
		mashaal.SetActive(false);
		theBat.reset();
		theBat.gameObject.SetActive(false);
		diamond.reset();
	}
}
