/*
 * Starts the owl randomiser, crickets and rain together and stops all three on StopEvent, with
 * eventRunning keeping each call from acting twice.
 */
using UnityEngine;

public class Event_WindowSounds : MonoBehaviour {

    public bool eventRunning;
	public Audio_Randomiser owl;
    public AudioSource cricket;
    public AudioSource rain;
    
    public void StartEvent() {

        if (eventRunning) { return; }
        eventRunning = true;

		owl.begin (0);
        cricket.Play();
        rain.Play();
    }
    public void StopEvent() {

        if (!eventRunning) { return; }

		owl.end ();
        cricket.Stop();
        rain.Stop();
        eventRunning = false;
    }
}
