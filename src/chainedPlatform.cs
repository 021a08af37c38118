/*
 * Moves a platform between two local positions while switching a reflector and the kz collider.
 * moveUp and moveDown ignore calls that match isUp, which each coroutine sets as the motion
 * begins, and each stops the opposite coroutine first. moveUp_c turns the reflector on before
 * moving and makes kz solid at the end; moveDown_c moves first, then turns the reflector off and
 * makes kz a trigger.
 */
using UnityEngine;
using System.Collections;

public class chainedPlatform : MonoBehaviour {

    public reflectorKC reflectorComp;

	public Vector3 upPos;
	public Vector3 downPos;

    public AudioSource audComp;
    public AudioClip metalHitSound;

    public Collider kz;

	private bool isUp = false;

	public void moveUp(){
		if(isUp)
			return;

		StopCoroutine ("moveDown_c");
		StartCoroutine ("moveUp_c");
	}

	public void moveDown(){
		if (!isUp)
			return;
		
		StopCoroutine ("moveUp_c");
		StartCoroutine ("moveDown_c");
	}

	private IEnumerator moveDown_c(){
		this.isUp = false;
        this.audComp.Play();
        // Starting from the current position lets a reversal mid-motion carry on from where the
        // platform is rather than jumping.
        Vector3 ip = this.transform.localPosition;
		float until = 160;
		// 160 steps at 0.02 s, about 3.2 seconds, ending exactly on the target position.
		for (int i = 1; i < until + 1; i++) {
			this.transform.localPosition = Vector3.Lerp(ip,upPos,i / until);
			yield return new WaitForSeconds(0.02f);
		}
        this.reflectorComp.isOn = false;
        this.reflectorComp.castRay();
        this.audComp.Stop();
        // The looping audio stops before the one-shot hit sound marks arrival.
        this.audComp.PlayOneShot(this.metalHitSound);
        kz.isTrigger = true;
   }

	private IEnumerator moveUp_c(){
        this.isUp = true;
        this.audComp.Play();
        this.reflectorComp.isOn = true;
        this.reflectorComp.castRay();
        Vector3 ip = this.transform.localPosition;
		float until = 160;
		for (int i = 1; i < until+1; i++) {
            
			this.transform.localPosition = Vector3.Lerp(ip,downPos,i / until);
			yield return new WaitForSeconds(0.02f);
		}
        this.audComp.Stop();
        this.audComp.PlayOneShot(this.metalHitSound);
        kz.isTrigger = false;
    }
}
