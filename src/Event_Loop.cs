/*
 * Runs a scripted door sequence. Control is taken from the player, the character drifts toward d1
 * and is then placed at d2 facing front. It goes through eDoor, and the game moves to the next
 * round before control returns. looping keeps a new StartEvent from starting the sequence while
 * one is in progress.
 */
using UnityEngine;
using System.Collections;

public class Event_Loop : MonoBehaviour {

    public Transform d1;
    public Transform d2;
    public Transform final;

    public door eDoor;

    public AudioClip doorOpenSound;
    public AudioClip doorCloseSound;

    public bool looping;
    int t;

    public void StartEvent() {

        StartCoroutine(process());
    }
    public void StopEvent(){
        
        StopCoroutine(process());
    }
    IEnumerator process(){
       
        if (!looping){
            loop();
        }

        yield return new WaitForSeconds(0.1f);
    }
    void loop() {
        StartCoroutine(loop_c());    
    }
    IEnumerator loop_c() {

        looping = true;
        Root.ins.character.stopWalking();
        Root.ins.character.manuallyControlled = false;

        // Each of the 20 steps covers 10% of the remaining distance to d1, so about 0.9^20,
        // roughly 12% of the gap, is left before the jump to d2.
        for (int i = 1; i < 21; i++) {

            Vector3 cachedPos = Root.ins.character.transform.position;
            Root.ins.character.transform.position = Vector3.Lerp(cachedPos, d1.position, 0.1f);
            yield return new WaitForSeconds(Root.ins.nw);
        }

        Root.ins.character.transform.position = d2.position;
        Root.ins.character.c1.head.look("front", true);

		// Recenters the Cardboard head tracking so the view lines up with the front-facing head
		// that was just set.
		Cardboard.SDK.Recenter ();

        Root.ins.character.playAnimation("door", true);
        eDoor.open("doorOpenI",doorOpenSound);

        yield return new WaitForSeconds(2);
        Root.ins.character.walk();

        yield return new WaitForSeconds(2);
        eDoor.close("doorCloseI",Root.ins.sfxLib.doorClose);

        yield return new WaitForSeconds(1);
        Root.ins.character.manuallyControlled = true;

        Root.ins.game.nxtRound(false);
        looping = false;
    }
}
