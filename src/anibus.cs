/*
 * Moves Anubis through a graph of PointForMover nodes and checks its line of sight to the player.
 * Each wandering pass plays a random animation with its paired sound, picks the next point, turns
 * toward it over 41 steps and walks there at a pace tied to distance, then starts the next pass.
 * After four walks it follows a fixed outbound route that ends at wanderPoints[7], where it
 * forwards the linked event and stops. verifySight raycasts from visionPoint to visionPointTarget;
 * when nothing on visionMask blocks the ray, attackJon cancels wandering, rushes to hitPos and
 * reports a failure to the chapter 2 manager.
 */
using UnityEngine;
using System.Collections;

public class anibus : MonoBehaviour {

    public event_hideFromAnibus baseEventExt;

    public Transform elements;

    public Animation animComp;
    public AudioSource audComp;
    public AudioSource footstepAudioComp;

    /// <summary>
    /// randomAnims and associatedSounds share one random index, so associatedSounds needs at least
    /// as many clips as randomAnims has names.
    /// </summary>
    public string[] randomAnims;
    public AudioClip[] associatedSounds;

    public PointForMover currentpoint;
    public PointForMover defPoint;

    public Transform angleHelper;
    private bool goingOut = false;
    private int wanderedFor = 0;
    
    public PointForMover[] wanderPoints;

    public void wander(){
        StartCoroutine("wandering");
    }

    private IEnumerator wandering(){

        int r = UnityEngine.Random.Range(0, randomAnims.Length);

        animComp.Play(randomAnims[r]);
        audComp.clip = associatedSounds[r];
        audComp.Play();

        // Waits for the chosen clip's full length before moving on.
        yield return new WaitForSeconds(animComp[randomAnims[r]].length);

        // Before going out, the next point is a random neighbour from approachablePoints.
        if(!goingOut){
            int nextpoint = UnityEngine.Random.Range(0, currentpoint.approachablePoints.Count);
            currentpoint = currentpoint.approachablePoints[nextpoint];
        }else{

            // Outbound route by wanderPoints index: 4 goes to 5; 2, 3, 5 and 6 go to 1; 1 goes to
            // 0; 0 goes to 7, which ends the wandering. Any other current point stays as it is.
            if(currentpoint==wanderPoints[0]){
                currentpoint = wanderPoints[7];
            }else if(currentpoint==wanderPoints[1]){
                currentpoint = wanderPoints[0];
            }
            else if(currentpoint==wanderPoints[6] || currentpoint == wanderPoints[5] || currentpoint == wanderPoints[2] || currentpoint == wanderPoints[3]){
                currentpoint = wanderPoints[1];
            }
            else if(currentpoint==wanderPoints[4]){
                currentpoint = wanderPoints[5];
            }
        }

        // angleHelper is placed at Anubis and aimed at the target to give the end rotation for the
        // turn.
        angleHelper.position = elements.position;
        angleHelper.LookAt(currentpoint.transform);

        // Each step lerps from the current rotation toward the target with t = i/40, so the last
        // of the 41 steps lands exactly on it.
        for (int i = 0; i < 41; i++)
        {
            Quaternion ir = elements.rotation;
            Quaternion fr = angleHelper.rotation;
            elements.rotation = Quaternion.Lerp(ir, fr, i / 40f);
            yield return new WaitForSeconds(0.02f);

        }

        animComp.Play("walk");

		this.footstepAudioComp.Play ();

        Vector3 ip = elements.position;
        Vector3 fp = currentpoint.transform.position;




        // Step count scales with distance at 50 steps per unit and 0.02 s per step, about 1 unit
        // per second; a 3-unit walk takes 150 steps, with t stopping one step short of 1.
        float until = 50 * Vector3.Distance(ip,fp);

        for (int i = 0; i < until; i++)
        {
            elements.position = Vector3.Lerp(ip, fp, i / until);
            yield return new WaitForSeconds(0.02f);
        }

        // The count rises after each walk, so from the fifth pass on the next point comes from the
        // outbound route.
        wanderedFor++;
        if(wanderedFor==4){
            goingOut = true;
        }

        // Reaching point 7 forwards the event and ends the coroutine without calling wander()
        // again.
        if(currentpoint==wanderPoints[7]){
            baseEventExt.baseEvent.event_forward();
            yield break;
        }

		this.footstepAudioComp.Stop ();
        wander();
    }


    public Transform visionPoint;
    public Transform visionPointTarget;
    private Ray ray;
    private RaycastHit hit;
    public LayerMask visionMask;
    public void verifySight(){
        // The ray length is the distance to the target, so only obstacles between the two points
        // count.
        ray = new Ray(this.visionPoint.position, this.visionPointTarget.position - this.visionPoint.position);

        Debug.DrawLine(ray.origin, this.visionPointTarget.position);

        if (Physics.Raycast(ray, out hit, Vector3.Distance(this.visionPoint.position,this.visionPointTarget.position), visionMask))
        {
            Debug.DrawLine(ray.origin,hit.point);
            print("pillar hai tere mere beech me");
        }
        else
        {
            print("dikh gaya hero");
            attackJon();
        }
    }

    public Transform hitPos;
    public void attackJon()
    {
        StopCoroutine("wandering");
        StartCoroutine("attack_c");
    }

    private IEnumerator attack_c()
    {
        this.audComp.Stop();

        animComp.CrossFade("walkFast");
        Vector3 ip = elements.position;
        // The rush target keeps Anubis's current height.
        Vector3 fp = new Vector3(hitPos.position.x,elements.position.y,hitPos.position.z);
        // Anubis faces the character, then pitch and roll are zeroed so it turns only about Y.
        elements.LookAt(Root.ins.character.transform);
        elements.localEulerAngles = new Vector3(0, elements.localRotation.eulerAngles.y, 0);
        float until = 50;
        // 50 steps of 0.02 s: a one-second rush that ends exactly at hitPos.
        for (int i = 1; i < until + 1; i++)
        {
            elements.position = Vector3.Lerp(ip, fp, i / until);
            yield return new WaitForSeconds(0.02f);
        }

        animComp.CrossFade("attack");
        audComp.clip = associatedSounds[1];
        audComp.Play();

        yield return new WaitForSeconds(1f);
        // Health is set to 10 here; half a second later failed() moves the player back to the
        // spawn and restores 100.
        Root.ins.character.setHealth(10);
        Root.ins.character.camShake.gunShake(5);

        yield return new WaitForSeconds(.5f);
        Root.ins.gameC2.failed(Localizer.getString("YouDied"), Localizer.getString("AnubisFoundYou"), Localizer.getString("TryAgain"),chamberBookmark.Key.anubis);
    }

    /// <summary>
    /// Returns Anubis to defPoint with zero local offset and rotation and restarts the four-walk
    /// count; it does not start wandering again.
    /// </summary>
    public void reset(){
        StopCoroutine("wandering");
        StopCoroutine("attack_c");
        currentpoint = defPoint;
        elements.localPosition = Vector3.zero;
        elements.localEulerAngles = Vector3.zero;

        goingOut=false;
        wanderedFor=0;
    }

}
