/*
 * Plays clips by name on an Animation component, fetching it from this GameObject when none is
 * assigned.
 */
using UnityEngine;

public class AnimationBridge : MonoBehaviour {
	
	public Animation animComp;

	public void PlayByClip(AnimationClip clip){
		PlayByName(clip.name);
	}

	public void PlayByName(string clipName){
		if(animComp == null){
			try{
				animComp = GetComponent<Animation>();
			}catch{
				return;
			}
		}

		animComp.Play(clipName);
	}

	
}
