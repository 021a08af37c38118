using UnityEngine;
using System.Collections;

/* A C# Bridge to directly get a callback from the UI when an event happens
 */ 
public class AudioSourceBridge : MonoBehaviour {

	public AudioSource audioComp;
	private float cachedVol;
	
	public void Play(AudioClip clip , bool loop , float fadeInTime){

		if(audioComp == null){
			try{
				audioComp = GetComponent<AudioSource>();
			}catch{
				return;
			}
		}

		audioComp.loop = loop;
		cachedVol = audioComp.volume;
		audioComp.clip = clip;

		// Cancels any running fade so two fades never fight over the volume.
		StopAllCoroutines();

		StartCoroutine(fadeIn_c(fadeInTime));

	}

	IEnumerator fadeIn_c(float fadeInTime){
	
		audioComp.Play();

		// About 30 steps per second with 0.03 s waits; fadeInTime 1 gives 31 steps ending at full
		// volume.
		float fr = fadeInTime * 30 + 1;

		for(int i = 1; i < fr + 1; i ++){
			audioComp.volume = Mathf.Lerp(0 , cachedVol , (i/fr) * 1 );
			yield return new WaitForSeconds(0.03f);
		}

		audioComp.volume = cachedVol;
	}

	public void Stop(float fadeOutTime){

		if( audioComp == null ) return;

		StopAllCoroutines();

		StartCoroutine(fadeOut_c(fadeOutTime));
	}

	IEnumerator fadeOut_c(float fadeOutTime){

		float fr = fadeOutTime * 30 + 1;

		for(int i = 1; i < fr; i ++){
			audioComp.volume = Mathf.Lerp(cachedVol , 0 , (i/fr) * 1 );
			yield return new WaitForSeconds(0.03f);
		}
		// The volume is reset after stopping so the next Play starts from the original level.
		audioComp.Stop();
		audioComp.volume = cachedVol;
	}

	public void PlayOneShot(AudioClip clip){
		audioComp.PlayOneShot(clip);
	}

}
