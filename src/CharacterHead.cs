/*
 * Turns the character's visible head. Each physics step it eases the head towards a stored
 * transform's rotation while the character is under manual control. look runs a scripted turn that
 * takes over from that easing. During the turn, a CardboardHead on the stored transform, if
 * present, stops tracking rotation. At the end, the stored transform is set to the new head
 * rotation, so easing resumes from there.
 */
using UnityEngine;
using System.Collections;

public class CharacterHead : MonoBehaviour {
    // comps
    public Character character;
    // inspector
    public Transform stored;
    public Transform rotatingHead;
    public Vector3 initPos;
    public Quaternion initRot;
    /// <summary>
    /// Set by look_c for the length of a scripted turn, and pauses the easing in FixedUpdate.
    /// </summary>
    public bool forcedToLook;
    /// <summary>
    /// Per-component tolerance used by changedMuch.
    /// </summary>
    private float th = 0.05f;
    void Start() {
        initPos = transform.position;
        // initRot is the base that every look direction is measured from.
        initRot = rotatingHead.localRotation;
    }
    void FixedUpdate () {
        if (character.manuallyControlled && !forcedToLook) {
            // Moves 30% of the remaining gap each step, so the head trails the stored rotation
            // smoothly.
            rotatingHead.rotation = Quaternion.Lerp(rotatingHead.rotation, stored.rotation, 0.3f);
        }
	}
    private IEnumerator rotationUpdate() {
        float w = 0.05f;    // wait time between
        float fr = w * 60;        // frame to lerp delta
        Quaternion newRot = stored.rotation;
        Quaternion oldRot = rotatingHead.rotation;
        while (true) {
            if (character.manuallyControlled) {
                newRot = stored.rotation;
                if (changedMuch(newRot, oldRot)) {
                    for (int i=1; i<(fr+1); i++) {
                        rotatingHead.rotation = Quaternion.Lerp(rotatingHead.rotation, newRot, (i/fr));
                        yield return new WaitForSeconds(0.017f);
                    }
                } else {
                    yield return new WaitForSeconds(w);    
                }
                oldRot = rotatingHead.rotation;
            }
        }
    }
    /// <summary>
    /// True when any of x, y, z or w differs by more than th. For example, y values of 0.10 and
    /// 0.04 differ by 0.06, so it returns true.
    /// </summary>
    private bool changedMuch(Quaternion nq, Quaternion oq) {
        if (nq.x > (oq.x+th)) {
            return true;
        }
        if (nq.x < (oq.x-th)) {
            return true;
        }
        if (nq.y > (oq.y+th)) {
            return true;
        }
        if (nq.y < (oq.y-th)) {
            return true;
        }
        if (nq.z > (oq.z+th)) {
            return true;
        }
        if (nq.z < (oq.z-th)) {
            return true;
        }
        if (nq.w > (oq.w+th)) {
            return true;
        }
        if (nq.w < (oq.w-th)) {
            return true;
        }
        return false;
    }
    public void look(string where, bool quick=false) {
        // With quick set, the head snaps back to initRot and where is not used.
        if (quick) {
            rotatingHead.localRotation = initRot;
        } else {
            StartCoroutine(look_c(where));    
        }
    }
    /// <summary>
    /// Direction words add a yaw to initRot (right 90, back 180, left 270). book tilts the pitch 5
    /// degrees and keeps the current yaw and roll. window and ghost aim with LookAt and read back
    /// the local angles. Empty or unknown words turn the head back to initRot.
    /// </summary>
    private IEnumerator look_c(string where_) {
        forcedToLook = true;
        CardboardHead cbh = stored.GetComponent<CardboardHead>();
        if (cbh != null) {
            cbh.trackRotation = false;    
        }
        // Captured before LookAt can snap the head, so the lerp still starts from the old pose.
        Quaternion cachedRotation = rotatingHead.localRotation;
        Quaternion finalRotation = initRot;
        if (string.IsNullOrEmpty(where_) == false) {
            if (where_ == "front") {
                finalRotation.eulerAngles = initRot.eulerAngles + new Vector3(0, 0, 0);
            }   
            if (where_ == "right") {
                finalRotation.eulerAngles = initRot.eulerAngles + new Vector3(0, 90, 0);
            }   
            if (where_ == "back") {
                finalRotation.eulerAngles = initRot.eulerAngles + new Vector3(0, 180, 0);
            }   
            if (where_ == "left") {
                finalRotation.eulerAngles = initRot.eulerAngles + new Vector3(0, 270, 0);
            }   
            if (where_ == "book") {
                finalRotation.eulerAngles = new Vector3(initRot.eulerAngles.x + 5, rotatingHead.localRotation.eulerAngles.y, rotatingHead.localRotation.eulerAngles.z);
            }
            if (where_ == "window") {
                rotatingHead.LookAt(Root.ins.game.ev_exo.windowFx.transform);
                finalRotation.eulerAngles = rotatingHead.localEulerAngles;
            }
            if (where_ == "ghost") {
                rotatingHead.LookAt(Root.ins.boss.facePointerTransform);
                finalRotation.eulerAngles = rotatingHead.localEulerAngles;
            }
        }
        // Ten steps, each waiting Root.ins.nw seconds.
        for (int i=1; i<11; i++) {
            rotatingHead.localRotation = Quaternion.Lerp(cachedRotation, finalRotation, (i/10f));
            yield return new WaitForSeconds(Root.ins.nw);
        }
        // Copying the result into stored stops FixedUpdate from pulling the head back once
        // forcedToLook clears.
        stored.rotation = rotatingHead.rotation;
        if (cbh != null) {
            cbh.trackRotation = true;    
        }
        forcedToLook = false;
    }
}
