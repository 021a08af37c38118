/*
 * Plays a random clip from sounds, then waits the clip's length plus a random extra of interval to
 * 1.5 times interval before picking again. Start can begin this automatically, and begin can cap
 * the number of plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Audio_Randomiser : MonoBehaviour {

	public AudioSource player;
	public AudioClip[] sounds;
	public bool playAutomatically;
	public bool play;
	public float interval = 30.0f;

	private int limitCounts;
	private int i ;
	

	// Use this for initialization
	void Start () 
	{
		if(sounds.Length == 0)
			return;
		if(player == null){
			player = GetComponent<AudioSource>();
		}
		if(playAutomatically)
			begin(0);

	}

	public void begin(int limitIterations = 0){
		limitCounts = limitIterations;
		i = 0;
		StartCoroutine("begin_c");
	}

	IEnumerator begin_c(){
		play = true;
		while(play){
			player.clip = sounds[Random.Range(0 , sounds.Length)];
			player.Play();
			if(limitCounts != 0){
				i++;
				// i counts after each play, so begin(2) plays three clips before end; end only
				// takes effect once the current wait finishes.
				if(i > limitCounts){
					end();
				}
			}
			yield return new WaitForSeconds(player.clip.length + Random.Range(interval , interval + (interval/2.0f)));	
		}
	}

	public void end(){
		play = false;
	}


}
