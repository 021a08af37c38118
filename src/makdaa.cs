/*
 * Runs the spider guarding a diamond. suprpriseJon() records its top position and lowers it onto
 * the diamond, and startMassacre() sends it walking to its nearest move point. Each bullet hit
 * knocks it down and costs 20 health. Unless dead, it gets back up and alternates between lunging
 * at the character and walking again. At zero health it stops tracking and forwards the base
 * event. reset() returns it to topPos with full health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class makdaa : MonoBehaviour
{
    public GameEvent baseEvent;

    public GameObject trigger;
    public Transform makdaaTransform;
    public Transform diamondPos;

    public PointForMover[] movePoints;
    PointForMover pfm;
    public PointBasedMover pbmComp;

    public Animation animComp;

    public lookAt lookAtComp;
    public int health;
    public Vector3 topPos;

    public AudioSource sound;
    public AudioClip walkSound;
    public AudioClip hitSound;

    void OnEnable()
    {
        trigger.SetActive(false);
        lookAtComp.enabled = true;
    }

    public void suprpriseJon()
    {
        health = 100;
        animComp.Play("idle");
        topPos = makdaaTransform.position;
        StartCoroutine("coverDiamond");
    }

    IEnumerator coverDiamond()
    {
        float l = 50f;
        for (int i = 1; i < l + 1; i++)
        {
            // The start is the current position, which moves each step, so the spider eases in and
            // reaches diamondPos at i = 50.
            makdaaTransform.position = Vector3.Lerp(makdaaTransform.position, diamondPos.position, i / l);
            yield return new WaitForSeconds(0.03f);
        }
    }

    public void startMassacre()
    {
        sound.Stop();
        sound.clip = walkSound;
        sound.Play();

        StopCoroutine("coverDiamond");
        animComp.Play("walk");

        // Picks the move point closest to the spider. Points 1000 units or more away are never
        // chosen, and then pfm keeps its earlier value.
        float nearestDistance = 1000f;
        float distance = 0f;
        trigger.SetActive(true);
        for (int i = 0; i < movePoints.Length; i++)
        {
            distance = Vector3.Distance(makdaaTransform.position, movePoints[i].transform.position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                pfm = movePoints[i];
            }
        }
        pbmComp.moveToPont(pfm, true);
    }

    public void takeHitSpidey()
    {
        // A dead spider takes no more hits.
        if (health <= 0)
        {
            return;
        }

        sound.Stop();
        sound.clip = hitSound;
        sound.Play();

        // Stopping both first means a hit cancels a lunge and restarts any recovery already
        // running.
        StopCoroutine("attackJon_c");
        StopCoroutine("getHit_c");
        StartCoroutine("getHit_c");
    }
    IEnumerator getHit_c()
    {
        // From 100, five hits bring health to 0.
        health -= 20;
        trigger.SetActive(false);
        pbmComp.stopMoving();
        animComp.Play("death");
        if (health <= 0)
        {
            dieSpidey();
            yield break;
        }

        yield return new WaitForSeconds(2);
        // aliveAgain plays backwards from its end, and the wait matches its length.
        animComp["aliveAgain"].speed = -1;
        animComp["aliveAgain"].time = animComp["aliveAgain"].length;
        animComp.Play("aliveAgain");
        yield return new WaitForSeconds(animComp["aliveAgain"].length);

        animComp.Play("walk");
        trigger.SetActive(true);
        // attackTurn starts false, so the first recovery lunges, the next walks, and so on in
        // turn.
        attackTurn = !attackTurn;
        if (attackTurn)
        {
            attackJon();
        }
        else
        {
            startMassacre();
        }
        
    }

    void dieSpidey()
    {
        sound.Stop();
        lookAtComp.enabled = false;
        baseEvent.event_forward();
    }
    bool attackTurn;
    void attackJon()
    {
        StartCoroutine("attackJon_c");
    }

    IEnumerator attackJon_c()
    {
        sound.Stop();
        sound.clip = walkSound;
        sound.Play();

        pbmComp.stopMoving();
        float l = 50f;
        Vector3 ip = makdaaTransform.position;
        // The target is the character's position when the lunge starts, and later movement is not
        // followed. After the lunge the spider resumes walking.
        Vector3 fp = Root.ins.character.transform.position;

        for (int i = 1; i < l + 1; i++)
        {
            makdaaTransform.position = Vector3.Lerp(ip, fp, i / l);
            yield return new WaitForSeconds(0.03f);
        }
        startMassacre();
    }

    public void giveDamageToJon()
    {
        Root.ins.character.affectHealth(-10);
    }

    public void reset()
    {
        sound.Stop();
        makdaaTransform.position = topPos;
        health = 100;
        lookAtComp.enabled = true;
        StopCoroutine("attackJon_c");
        StopCoroutine("getHit_c");
        StopCoroutine("coverDiamond");
        pbmComp.stopMoving();
    }
}
