/*
 * Runs thunder bursts while eventRunning is set. Each burst plays the thunder sound and makes the
 * light jump around its starting intensity for 40 steps, then restores that intensity and waits 10
 * to 19 seconds. Start caches the intensity so StopEvent can put the light back.
 */
using UnityEngine;
using System.Collections;

public class Event_Window : MonoBehaviour {

    public bool eventRunning;
    
    public GameObject window;
    public windowLigting wl;
    public Transform parts;
    public Light _light;
    public AudioSource thunderSound;

    private float cachedIntensity;

    private float effectStrength = 3;
    private float thunderStrength = 90f;


    public void StartEvent() {
        
        if (eventRunning) { return; }
        eventRunning = true;

        StartCoroutine("randomThunder");
    }
    public void StopEvent() {

        if (!eventRunning) { return; }
        eventRunning = false;

        StopCoroutine("randomThunder");

        parts.gameObject.SetActive(false);
        _light.intensity = cachedIntensity;
    }
    void Start() {

        cachedIntensity = _light.intensity;
    }

	public IEnumerator randomThunder(){
        
		while (eventRunning) {
			
			thunderSound.Play();
			for (int i = 0; i < 40; i++) {
				

				// dif is 90% of the base intensity. With a base of 2, dif is 1.8, so each step
				// lands between 0.2 and 3.8.
				float dif = cachedIntensity * (thunderStrength / 100);
				float finDif = UnityEngine.Random.Range (-dif, dif);

				if (finDif > 0) {
					parts.gameObject.SetActive (true);
				} else {
					parts.gameObject.SetActive (false);
				}

				// Each step jumps around cachedIntensity, which is restored after the burst.
				_light.intensity = cachedIntensity + finDif;
                yield return new WaitForSeconds(Root.ins.nw * 3);
               }
         
			parts.gameObject.SetActive (false);
			_light.intensity = cachedIntensity;

			// The integer Random.Range excludes 20, so the pause is a whole number of seconds from
			// 10 to 19.
			yield return new WaitForSeconds (UnityEngine.Random.Range (10, 20));
		}        
	}
}
