/*
 * Drives a mummy that climbs out and attacks. act starts goUp, which after 3 s crawls along a
 * random waypoint path, walks to targetPos, then hurts the character each second while charInRange
 * is set. die plays the death animation and calls act again, so the mummy keeps returning until
 * stopAct stops both coroutines and hides it.
 */
using UnityEngine;

public class mummyValley : MonoBehaviour
{
    public Transform mummyTransform;
    public Animation animComp;
    public AudioSource audComp;

    public Transform targetPos;

    public lookAt lookatComp;
    public GameObject shootableComp;

    public GameObject trigger;

    /// <summary>
    /// Guards die so a second hit during the death animation does nothing; goUp clears it.
    /// </summary>
    bool dead;

    bool crawling;
    bool charInRange;

    public Transform[] pps;

    public void readyToAct()
    {
        trigger.SetActive(true);
    }

    public void act()
    {
        StartCoroutine("goUp");
        trigger.SetActive(false);
    }

    public void stopAct()
    {
        StopCoroutine("goUp");
        StopCoroutine("die_c");
        mummyTransform.gameObject.SetActive(false);
    }

    public void setCharInRange(bool inRange)
    {
        charInRange = inRange;
    }

    System.Collections.IEnumerator goUp()
    {
        yield return new WaitForSeconds(3f);

        dead = false;

        mummyTransform.gameObject.SetActive(true);
        animComp.Play("crawl");

        float l = 50;

        // Random.Range with ints excludes the upper bound, so any path in pps can be chosen. Each
        // path's children are its waypoints, in order.
        Transform pp = pps[Random.Range(0, pps.Length)];

        // A path with n children gives n - 1 legs of 50 steps, about 1 s each.
        for (int p = 0; p < pp.childCount - 1; p++)
        {
            Vector3 _ip = pp.GetChild(p).position;
            Vector3 _fp = pp.GetChild(p + 1).position;

            Quaternion ir = pp.GetChild(p).rotation;
            Quaternion fr = pp.GetChild(p + 1).rotation;
            for (int i = 0; i < l; i++)
            {
                mummyTransform.position = Vector3.Lerp(_ip, _fp, i / l);
                mummyTransform.rotation = Quaternion.Lerp(ir, fr, i / l);

                yield return new WaitForSeconds(0.02f);
            }
        }


        Vector3 ip = mummyTransform.position;
        Vector3 fp = new Vector3(targetPos.position.x, mummyTransform.position.y, targetPos.position.z);

        // Turns to face the character on y only, keeping the previous x tilt.
        Vector3 temp_rot = mummyTransform.eulerAngles;
        mummyTransform.LookAt(Root.ins.character.transform);
        mummyTransform.eulerAngles = new Vector3(temp_rot.x, mummyTransform.eulerAngles.y, mummyTransform.eulerAngles.z);

        // The step count scales with distance, so speed stays near 0.25 units per second: 2 units
        // gives 400 steps of 0.02 s, about 8 s.
        l = Vector3.Distance(targetPos.position, mummyTransform.position) * 200f;

        for (int i = 0; i < l; i++)
        {
            mummyTransform.position = Vector3.Lerp(ip, fp, i / l);

            yield return new WaitForSeconds(0.02f);
        }


        animComp.Play("attack");

        // Never ends by itself; only die or stopAct stops it.
        while (true)
        {
            if (charInRange)
            {
                Root.ins.character.affectHealth(-10);
            }

            yield return new WaitForSeconds(1f);
        }

    }

    public void die()
    {
        if (dead)
        {
            return;
        }

        dead = true;

        StopCoroutine("goUp");

        StartCoroutine("die_c");
    }

    System.Collections.IEnumerator die_c()
    {
        animComp.Play("die");
        yield return new WaitForSeconds(3f);
        // Restarts the rise, so another mummy comes up after a further 3 s.
        act();
    }
}
