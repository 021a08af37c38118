using UnityEngine;
using System.Collections;

public class windowLigting : MonoBehaviour {

	public Transform parts;
	public Light _light;
	public AudioSource thunderSound;
	private bool isLit;
	private float effectStrength = 3.0f;
	private float thunderStrength = 90.0f;

	void OnEnable() {
		startLigting();
	}

	void OnDisable() {
		stopLigting();
	}

	public void startLigting() {
		isLit = true;
		StartCoroutine("randomThunder");
	}

	/// <summary>
	/// Small flicker of up to ±3% of the starting intensity every Root.ins.nw seconds, kept until
	/// isLit is cleared.
	/// </summary>
	public IEnumerator startLighting_c() {
		parts.gameObject.SetActive(true);
		float cachedIntensity = _light.intensity;

		while (isLit) {
			float dif = cachedIntensity * (effectStrength / 100);
			_light.intensity = cachedIntensity + Random.Range(-dif, dif);
			yield return new WaitForSeconds(Root.ins.nw);
		}
	}

	/// <summary>
	/// One thunder burst is ten random jumps of up to ±90% around the starting intensity, each
	/// Root.ins.nw * 3 apart, and the light goes back to it. Then it waits 5 to 9 whole seconds,
	/// because the int Random.Range excludes its upper bound.
	/// </summary>
	public IEnumerator randomThunder() {
		parts.gameObject.SetActive(true);
		float cachedIntensity = _light.intensity;

		while (isLit) {
			thunderSound.Play();

			for (int i = 0; i < 10; i ++) {
				float dif = cachedIntensity * (thunderStrength / 100);
				_light.intensity = cachedIntensity + Random.Range(-dif, dif);
				yield return new WaitForSeconds(Root.ins.nw * 3);
			}
			_light.intensity = cachedIntensity;

			yield return new WaitForSeconds(Random.Range(5, 10));
		}
	}

	public void stopLigting() {
		// The thunder stops at once; the flicker loop checks isLit after each wait, so clearing it
		// ends that loop at its next step.
		isLit = false;
		StopCoroutine("randomThunder");
		parts.gameObject.SetActive(false);
	}
}
