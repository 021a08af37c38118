/*
 * Runs a snake encounter in stages: appear() plays a one-time crawl of ast along a fixed local
 * path, after which attack() can run repeated crawl-and-attack passes of the snake group, and
 * trapHit() kills it once unless immortal is set. A kill forwards the linked event through
 * baseEventExt. damageJon sets immortal, shakes the camera and sets health to 10, then applies -10
 * a second later. reset() stops the attack, hides every part and clears dead, immortal and
 * inAction, but not appeared.
 */
using UnityEngine;
using System.Collections;

public class anaconda : MonoBehaviour {

    public event_anaconda baseEventExt;

    public Animation animComp;
    public Transform snakesTransform;

    public Transform appearPosRef;
    public Transform attackPosRef;
	public Transform quaretiaPosRef;

    public Vector3 appearPos;
    public Vector3 attackPos;

    public Transform[] callPoint;

    public lookAt looker;

    private bool inAction=false;

	private bool appeared=false;
	public bool dead=false;
	public bool immortal=false;

	public Transform mst;

	public Transform ast;
	public Animation astAimComp;

	public void appear(){
		if(dead)
			return;
		if(appeared)
			return;

		StartCoroutine("appear_c");
	}

	private IEnumerator appear_c(){
		ast.gameObject.SetActive(true);
		// Start and end differ only in local Z, from 4.58 to -8.58.
		Vector3 ip = new Vector3 (5f, 0.29f, 4.58f);
		Vector3 fp = new Vector3 (5f, 0.29f, -8.58f);

		this.astAimComp.Play ("crawl");

		// i runs 0..429, so t stops at 429/430; with 0.02 s waits the crawl takes about 8.6
		// seconds before appeared is set.
		float until = 430;
		for (int i = 0; i < until; i++) {
			this.ast.localPosition = Vector3.Lerp(ip,fp,i / until);
			yield return new WaitForSeconds(0.02f);
		}

		this.ast.gameObject.SetActive (false);
        appeared = true;
	}

    public void attack()
    {

		if(dead)
			return;
		
        // attack() is ignored until appear_c has finished.
        if (!appeared)
            return;

        if (inAction)
            return;

        StartCoroutine("attack_c");
    }

    private IEnumerator attack_c()
    {
        inAction = true;
        snakesTransform.gameObject.SetActive(true);
		mst.gameObject.SetActive (true);

        // Both endpoints keep the snakes' current height and take only X and Z from the reference
        // transforms.
        appearPos = new Vector3(appearPosRef.position.x, snakesTransform.position.y, appearPosRef.position.z);
        attackPos = new Vector3(attackPosRef.position.x, snakesTransform.position.y, attackPosRef.position.z);

        looker.enabled = true;

        animComp.Play("crawlNattack");
        float until = 230;
        for (int i = 0; i < until; i++)
        {
            this.snakesTransform.position = Vector3.Lerp(appearPos, attackPos, i / until);
            // looker is enabled only for the first 80 of the 230 steps, about 1.6 seconds of the
            // pass.
            if (i == 80)
            {
                looker.enabled = false;
                print("gg");
            }
            yield return new WaitForSeconds(0.02f);
        }

		mst.gameObject.SetActive (false);
        snakesTransform.gameObject.SetActive(false);

        // inAction stays true for 3 seconds after the snakes are hidden, so attack() calls during
        // that cooldown are ignored.
        yield return new WaitForSeconds(3f);

        inAction = false;
    }

	public void trapHit(){

		// While immortal is set, which damageJon does, trap hits are ignored until reset() clears
		// it.
		if(immortal) return;
		if(dead) return;

		dead=true;
		mst.gameObject.SetActive (false);

		this.baseEventExt.baseEvent.event_forward ();

		print ("sanke is dead");
	}

	public void damageJon(){
		immortal=true;
		Root.ins.character.camShake.gunShake (20);
		Root.ins.character.setHealth (10);
		StartCoroutine ("damageJon_c");
	}

	private IEnumerator damageJon_c(){
		// The second stage applies -10 through affectHealth one second after health was set to 10.
		yield return new WaitForSeconds (1f);
		Root.ins.character.affectHealth (-10);
	}

    /// <summary>
    /// appeared is not cleared, so after a reset attack() can run without another appear().
    /// </summary>
    public void reset()
    {
        this.StopCoroutine("attack_c");
        this.looker.enabled = false;
        this.ast.gameObject.SetActive(false);
		this.mst.gameObject.SetActive (false);
        this.snakesTransform.gameObject.SetActive(false);
        this.inAction = false;

		this.immortal = false;
		this.dead = false;
    }

}
