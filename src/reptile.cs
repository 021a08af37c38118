/*
 * Controls the reptile in event_reptileFight. awake roars and then idles. attackJon runs a charge
 * to hitPos, a timed swing and a walk back, and damageJon hurts the character only during that
 * swing. Each bullet costs 20 health, breaks off a charge and brings a counterattack; at zero, die
 * switches colliders and advances the event. reset restores health, position and flags for another
 * try.
 */
using UnityEngine;
using System.Collections;

public class reptile : MonoBehaviour
{
    public event_reptileFight baseEventExt;

    public Animation animComp;
    public Transform elements;

    public Transform hitPos;

    /// <summary>
    /// Set by awake, and reset moves the reptile back here, so awake has to run first.
    /// </summary>
    Vector3 initpos;

    public Collider shootableCollider;
    public Collider bodyCollider;

    public AudioSource sounds;

    public AudioClip roarClip;
    public AudioClip attackClip;
    public AudioClip dieClip;

    public AudioClip takehitClip;

    public int health = 100;

    /// <summary>
    /// attacking blocks a new charge, swinging opens the damage window, damageDid limits hits to
    /// one per second, and died stops all actions.
    /// </summary>
    bool attacking;
    bool swinging;
    bool damageDid;
    bool died;

    public void awake()
    {
        initpos = elements.position;
        shootableCollider.enabled = false;
        shootableCollider.enabled = true;
        animComp.Play("roar");
        sounds.PlayOneShot(roarClip);
        StartCoroutine("awake_c");
    }

    IEnumerator awake_c()
    {
        yield return new WaitForSeconds(1);
        animComp.CrossFade("idle");
        sounds.Play();
    }


    public void attackJon()
    {
        if (died)
        {
            return;
        }

        if (attacking)
        {
            return;
        }

        StartCoroutine("attack_c");
    }

    IEnumerator attack_c()
    {
        sounds.Stop();
        sounds.PlayOneShot(roarClip);

        attacking = true;

        Vector3 ip = elements.position;
        // Ground target at y = 0, under hitPos.
        Vector3 fp = new Vector3(hitPos.position.x, 0, hitPos.position.z);

        elements.LookAt(Root.ins.character.transform);
        // Keeps only the yaw, so the reptile faces the character without tilting.
        elements.localEulerAngles = new Vector3(0, elements.localRotation.eulerAngles.y, 0);




        float l = 50;

        animComp.CrossFade("run");

        // 50 steps of 0.02 s, a charge of about 1 s.
        for (int i = 1; i < l + 1; i++)
        {
            elements.position = Vector3.Lerp(ip, fp, i / l);
            yield return new WaitForSeconds(0.02f);
        }


        elements.eulerAngles = new Vector3(0, hitPos.rotation.eulerAngles.y, 0);

        animComp.CrossFade("attack");
        sounds.PlayOneShot(attackClip);

        // swinging stays true for exactly the length of the attack clip, and damageJon checks it.
        swinging = true;
        yield return new WaitForSeconds(animComp["attack"].length);
        swinging = false;

        animComp.CrossFade("walk");

        for (int i = 1; i < l + 1; i++)
        {
            elements.position = Vector3.Lerp(fp, ip, i / l);
            yield return new WaitForSeconds(0.02f);
        }

        elements.LookAt(Root.ins.character.transform);

        animComp.CrossFade("roar");
        sounds.PlayOneShot(roarClip);
        yield return new WaitForSeconds(animComp["roar"].length);

        // attacking is cleared only after the roar, so no new charge starts during the return.
        animComp.CrossFade("idle", 1f);
        sounds.Play();
        attacking = false;
    }

    public void damageJon()
    {

        if (died)
        {
            return;
        }

        if (!swinging)
        {
            return;
        }

        if (damageDid)
        {
            return;
        }

        StartCoroutine("damageJon_c");
    }

    IEnumerator damageJon_c()
    {
        // damageDid holds for 1 s, so a swing deals at most one hit per second.
        damageDid = true;
        shootableCollider.enabled = false;

        Root.ins.character.affectHealth(-20);
        Root.ins.character.camShake.gunShake(3);


        yield return new WaitForSeconds(1);

        shootableCollider.enabled = true;
        damageDid = false;
    }

    public void tookBulletFromJon()
    {
        sounds.Stop();

        if (died)
        {
            return;
        }

        // A bullet breaks off a running charge; attacking and swinging are cleared by hand because
        // the stopped coroutine never reaches its own reset.
        StopCoroutine("attack_c");
        attacking = false;
        swinging = false;

        StartCoroutine("tookBullet_c");
    }

    IEnumerator tookBullet_c()
    {
        // Starting from 100, the fifth bullet brings health to 0 and kills.
        health -= 20;

        if (health <= 0)
        {
            // die runs before any hit reaction, and it also stops this coroutine by name.
            die();
            yield break;
        }

        sounds.PlayOneShot(takehitClip);

        animComp.Play("takeHit");

        // The shootable collider is off for 1 s after each hit.
        shootableCollider.enabled = false;

        yield return new WaitForSeconds(1);

        shootableCollider.enabled = true;

        animComp.CrossFade("roar");
        sounds.PlayOneShot(roarClip);
        yield return new WaitForSeconds(1);
        // A surviving reptile counterattacks 2 s after the hit.
        attackJon();
    }

    void die()
    {
        if (died)
        {
            return;
        }

        sounds.Stop();
        sounds.PlayOneShot(dieClip);

        StopCoroutine("attack_c");
        StopCoroutine("tookBullet_c");
        StopCoroutine("damageJon_c");

        health = 0;

        shootableCollider.enabled = false;
        // After death only the body collider stays enabled.
        bodyCollider.enabled = true;

        attacking = false;
        swinging = false;
        damageDid = false;

        animComp.CrossFade("die");

        died = true;

        // The event advances once, since died now blocks repeats.
        baseEventExt.baseEvent.event_forward();
    }

    public void reset()
    {
        StopCoroutine("attack_c");
        StopCoroutine("tookBullet_c");
        StopCoroutine("damageJon_c");

        health = 100;

        animComp.Stop();

        elements.position = initpos;

        // The shootable collider stays off until awake enables it again.
        shootableCollider.enabled = false;

        attacking = false;
        swinging = false;
        damageDid = false;

        died = false;
    }
}
