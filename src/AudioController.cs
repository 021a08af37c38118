/*
 * Routes audio through two AudioSources, one for overlapping one-shot effects and one for a single
 * background music track, with a serializable Library of clips for callers to pass in.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	[System.Serializable]
	public class Library{
		public AudioClip notifAlert;
		public AudioClip bgMusic;
		public AudioClip diamondAlert;
	}

	public Library lib;
	public AudioSource sfxPlayer;
	public AudioSource bgMusicPlayer;

	/*Play a clip once, multiple clips can be played back to back*/
	public void playSfx(AudioClip clip){
		sfxPlayer.PlayOneShot(clip);
	}
	
	public void changeMusic(AudioClip clip){
		bgMusicPlayer.Stop();
		bgMusicPlayer.clip = clip;
		bgMusicPlayer.Play();
	}
	public void stopMusic(){
		bgMusicPlayer.Stop();
	}

	public void stopAllSounds(){
		sfxPlayer.Stop();
		bgMusicPlayer.Stop();
	}
}
