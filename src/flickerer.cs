using UnityEngine;
using System.Collections;

/// <summary>
/// Flickers a light's intensity randomly around the value it had when enabled.
/// </summary>
public class flickerer : MonoBehaviour {
	public Light lightToFlickr;
	public float freq;
	public float amount;

	private float cachedIntensity;
	
	void OnEnable(){
		cachedIntensity = lightToFlickr.intensity;
		StartCoroutine ("flickr");
	}
	void OnDisable(){
		StopCoroutine ("flickr");
		// Putting back the cached value means the next enable does not cache a flickered
		// intensity.
		lightToFlickr.intensity = cachedIntensity;
	}
	
	IEnumerator flickr(){
		while(true)
		{
			// With an intensity of 2 and amount 0.5, each step picks a value between 1.5 and 2.5
			// and holds it for freq seconds.
			lightToFlickr.intensity = cachedIntensity+Random.Range(-amount,amount);
			yield return new WaitForSeconds(freq);
		}
	}
}
