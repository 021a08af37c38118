/*
 * Jitters a lens flare's brightness around the value it had on enable, picking a new offset every
 * randomizeFrequency seconds, and restores that value on disable.
 */
using UnityEngine;
using System.Collections;

public class FlareBridge : MonoBehaviour {

	public LensFlare flare;

	public float randomizeBrightness;
	public float randomizeFrequency;

	private float cachedBrightness;

	void OnEnable(){
		if(flare == null ) {
			flare = GetComponent<LensFlare>();
		}
		cachedBrightness = flare.brightness;

		if (randomizeBrightness>0) {
			StartCoroutine("RandomizedBrightness_c");
		}
	}

	void OnDisable(){
		StopCoroutine("RandomizedBrightness_c");
		flare.brightness = cachedBrightness;
	}

	IEnumerator RandomizedBrightness_c(){
		while(true) {
			// Brightness 1 with randomizeBrightness 0.2 lands anywhere from 0.8 to 1.2.
			flare.brightness = cachedBrightness + Random.Range (-randomizeBrightness , randomizeBrightness);
			yield return new WaitForSeconds(randomizeFrequency);
		}
	}

}
