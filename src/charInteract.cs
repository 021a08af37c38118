/*
 * Walks the character through a list of interaction points. interact checks the distance and
 * height to the first point, then visits each point in turn: it fires the point's onReached event,
 * plays its clip and waits before moving on. The character records the active interaction, so
 * starting another one interrupts this one. halt pauses the path until go resumes it, and
 * interrupt ends it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System;

public class charInteract : MonoBehaviour {
    // Inspector
    [System.Serializable]
    public class InteractionPoint {
        public Transform positionTransform;
        public float waitTime;
        public string animation;
        public float approachSpeedMultiplier = 1;
        public UnityEvent onReached;
    }
    public InteractionPoint[] interactionPoints;
    /// <summary>
    /// 0 turns the check off. Otherwise it is the largest distance on x and z from the character to
    /// the first point.
    /// </summary>
    public int maxDistanceToInteract;
    /// <summary>
    /// 0 turns the check off. Otherwise it limits how far the first point may sit above or below
    /// the character.
    /// </summary>
    public int maxHightToInteract;
    public bool shout;
    //local
    private int currentPathPoint;
    private bool interacting;
    private bool interrupted;
    private bool halted;
    //comps
    private Character character;
    public string haltAnim;

	public void interact() {
        if (interacting) {
            return;
        }
        if (interactionPoints.Length == 0) {
            Debug.Log("dumb ip spotted", this);
            return;
        }
        character = Root.ins.character;

        if (maxDistanceToInteract != 0) {
            float dist = Vector2.Distance(new Vector2(character.transform.position.x, character.transform.position.z), new Vector2(interactionPoints[0].positionTransform.position.x, interactionPoints[0].positionTransform.position.z));
            if (shout) {
                print("d" + dist);
            }
            if (dist > maxDistanceToInteract) {
                Debug.Log("Too far!", this);
                return;
            }
        }

        if (maxHightToInteract != 0) {
            // since head is a chlidren of character, we sub them to get h
            float hight = interactionPoints[0].positionTransform.position.y - character.transform.position.y;
            if (shout) {
                print("h" + hight);
            }
            // With a limit of 2, a point 1.5 above passes, while 2.5 above or 2.5 below fails.
            if (hight > 0) {
                if (hight > maxHightToInteract) {
                    Debug.Log("Too high!", this);
                    return;
                }
            } else if (hight < -maxHightToInteract) {
                Debug.Log("Too Low!", this);
                return;
            }
        }
        if (shout) {
            print("startedInteraction");
        }
        interacting = true;
        interrupted = false;
        halted = false;
        currentPathPoint = 0;
        approachIneractionPoint(0);
        // Registering with the character interrupts whatever interaction was current before.
        character.swithInteraction(this);
	}
    private void approachIneractionPoint(int ip_index) {
        // A point without a transform counts as reached at once. Otherwise goToPoint calls back on
        // arrival, using the point's speed multiplier.
        if (interactionPoints[ip_index].positionTransform == null) {
            nextInteractionPointReached();    
        } else {
            character.goToPoint(interactionPoints[ip_index].positionTransform.position, interactionPoints[ip_index].approachSpeedMultiplier, nextInteractionPointReached);
        }
    }
    public void nextInteractionPointReached() {
        // Ignored after an interrupt or halt, so a late arrival callback doesn't advance the path.
        if (interrupted) {
            return;
        }
        if (halted) {
            return;
        }
        StartCoroutine("nextInteractionPointReached_c");
    }
    private IEnumerator nextInteractionPointReached_c() {
        if (interrupted) {
            yield break;
        }
        if (halted) {
            yield break;
        }
        if (shout) {
            print("nextInteractionPointReached");
        }
        if (interactionPoints[currentPathPoint].onReached != null) {
            interactionPoints[currentPathPoint].onReached.Invoke();
        }
        float totalWaitTime = interactionPoints[currentPathPoint].waitTime;
        if (!string.IsNullOrEmpty(interactionPoints[currentPathPoint].animation)) {
            character.playAnimation(interactionPoints[currentPathPoint].animation);
            // The clip length is added to the wait, so the next approach starts after the clip.
            // GetClip needs that clip on character.animations.
            totalWaitTime += character.animations.GetClip(interactionPoints[currentPathPoint].animation).length;
        }
        currentPathPoint ++;
        // The interaction ends on reaching the last point, so new interactions can start while its
        // animation plays; nothing is left to do after its wait.
        if (currentPathPoint >= interactionPoints.Length) {
            endInteraction();
            yield break;
        }
        yield return new WaitForSeconds(totalWaitTime);
        // Checked again because halt or interrupt can arrive during the wait.
        if (interrupted) {
            yield break;
        }
        if (halted) {
            yield break;
        }
        if (currentPathPoint >= interactionPoints.Length) {
            endInteraction();    
        } else {
            approachIneractionPoint(currentPathPoint);   
        }
    }
    /// <summary>
    /// Plays the optional halt clip, stops walking and marks the path halted, so pending steps stop
    /// without advancing.
    /// </summary>
    public void halt() {
        if (!interacting) {
            return;
        }
        if (!string.IsNullOrEmpty(haltAnim)) {
            character.playAnimation(haltAnim);
        }
        halted = true;
        character.stopWalking();
    }
    /// <summary>
    /// Resumes by approaching currentPathPoint, only after a halt.
    /// </summary>
    public void go() {
        if (!interacting) {
            return;
        }
        if (!halted) {
            return;
        }
        halted = false;
        approachIneractionPoint(currentPathPoint);
    }
    /// <summary>
    /// Marks the path interrupted before ending it, so callbacks still in flight return early.
    /// </summary>
    public void interrupt() {
        if (!interacting) {
            return;
        }
        interrupted = true;
        character.stopWalking();
        endInteraction();
    }
    private void endInteraction() {
        character.endInteraction();
        interacting = false;
        if (shout) {
            print("endedInteraction");
        }
    }
}
