using UnityEngine;
using System.Collections;

/* A C# Bridge to directly get a callback from the UI when an event happens
 */ 
public class AudioSourceBridge : MonoBehaviour {

	public AudioSource audioComp;
	private float cachedVol;
	private bool fading;
	
	public void Play(AudioClip clip , bool loop , float fadeInTime){

		if(audioComp == null){
			try{
				audioComp = GetComponent<AudioSource>();
			}catch{
				return;
			}
		}

		audioComp.loop = loop;
		// During a fade the volume is part way, so the original level cached before it is kept.
		if(!fading) cachedVol = audioComp.volume;
		audioComp.clip = clip;

		// Cancels any running fade so two fades never fight over the volume.
		StopAllCoroutines();
		fading = true;

		StartCoroutine(fadeIn_c(fadeInTime));

	}

	IEnumerator fadeIn_c(float fadeInTime){
	
		audioComp.Play();

		// About 30 steps per second with 0.03 s waits; fadeInTime 1 gives 31 steps ending at full
		// volume.
		float fr = fadeInTime * 30 + 1;

		for(int i = 1; i < fr + 1; i ++){
			audioComp.volume = Mathf.Lerp(0 , cachedVol , (i/fr) );
			yield return new WaitForSeconds(0.03f);
		}

		audioComp.volume = cachedVol;
		fading = false;
	}

	public void Stop(float fadeOutTime){

		if( audioComp == null ) return;

		StopAllCoroutines();
		fading = true;

		StartCoroutine(fadeOut_c(fadeOutTime));
	}

	IEnumerator fadeOut_c(float fadeOutTime){

		float fr = fadeOutTime * 30 + 1;

		for(int i = 1; i < fr; i ++){
			audioComp.volume = Mathf.Lerp(cachedVol , 0 , (i/fr) );
			yield return new WaitForSeconds(0.03f);
		}
		// The volume is reset after stopping so the next Play starts from the original level.
		audioComp.Stop();
		audioComp.volume = cachedVol;
		fading = false;
	}

	public void PlayOneShot(AudioClip clip){
		audioComp.PlayOneShot(clip);
	}

}
