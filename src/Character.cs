/*
 * Drives the player character: walking with footstep sounds and head bob, animation playback,
 * health with a damage overlay and death, screen blackout fades, scripted door opening, chair
 * carrying, tracking the current interaction, and a repeating gun fire loop. Movement goes through
 * ccBridge when it is set, and otherwise through SendMessage to this object. Several coroutines
 * are started by string name so they can later be stopped by the same name. The nested c1, c2 and
 * c3 objects group the references used in each chapter.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterStateMachine))]
public class Character : MonoBehaviour {
    // statics
    public static Character instance;
    // inspector
    [Space]
    public CharacterController chController;
    public CharacterControllerBridge ccBridge;
    public CharacterStateMachine stateMachine;
    public bool isWalking;
    [HideInInspector]
    public bool manuallyControlled = true;
    [HideInInspector]
    public bool legsJammed;
    [Space]
    public AudioSource footstepAudioSource;
    public AudioSource vocalAudioSource;
    [Space]
    public Animation animations;
    /// <summary>
    /// Holds the name last passed to playAnimation, and is used to skip replaying the same clip.
    /// </summary>
    public string currentAnimation;
    public tk2dSprite healthSprite;
    /// <summary>
    /// Guards heal so that only one healing_c runs at a time.
    /// </summary>
    private bool healing;
    [Space]
    public Shake camShake;
    public HeadBob headBob;
    public Eye eyes;
    public tk2dSprite blackoutSprite;
    /// <summary>
    /// Handles of the running blackout fade and its reverse. Each starter stops the other's
    /// coroutine, so the two fades don't fight over the sprite alpha.
    /// </summary>
    private Coroutine bo, rbo;
    [Space]
    public Chapter1Vars c1;
    [System.Serializable]
    public class Chapter1Vars {
        public Root.roomName currentRoom;
        public CharacterHead head;
        public Transform bookTarget;
        public Transform radioTarget;
        public Transform chairTarget;
        public Transform ghostTarget;
        public Transform boyTarget;
        // chair lifting
        public bool liftingAChair;
        public Transform pickedChair;
        public GameObject bigBox;
    }
    public Chapter2Vars c2;
    [System.Serializable]
    public class Chapter2Vars {
        public Gun gun;
        public charInteract currentlyInteractingWith;
        public GameEvent currentEvent;
    }
    /// <summary>
    /// Base seconds between footsteps, before the random extra is added.
    /// </summary>
    private float footStepsGap = 0.7f;
    [Space]
    public int health = 100;
    private Coroutine shoot_c_r;
    public Chapter3Vars c3;
    [System.Serializable]
    public class Chapter3Vars {
        public CharacterHelperC3 helper;
    }


    void Awake() {
        instance = this;    
    }
    // WALK
    public void walk() {
        isWalking = true;
        // Restarting the loop by name keeps a single footstep loop, even when walk is called while
        // already walking.
        StopCoroutine("walking");
        StartCoroutine("walking");
        // The idle breathe clip is stopped so walking can take over. currentAnimation is nulled so
        // that a later playAnimation("breathe") isn't skipped as a repeat.
        if (animations != null && animations.IsPlaying("breathe")) {
            animations.Stop();
            currentAnimation = null;
        }
        if (ccBridge == null) {
            transform.SendMessage("setWalking");
        } else {
            ccBridge.startMoving();
        }
        if (headBob != null) {
            headBob.Begin();
        }
    }
    /// <summary>
    /// Plays a step, then waits 0.7 s plus up to 0.2 s at random, e.g. 0.85 s. The loop ends at the
    /// first check after isWalking goes false.
    /// </summary>
    private IEnumerator walking() {
        while (isWalking) {
            if (footstepAudioSource != null) {
                footstepAudioSource.Play();
            }
            float er = Random.Range(0f, 0.2f);
            yield return new WaitForSeconds(footStepsGap+er);
        }
    }
    public void stopWalking() {
        StopCoroutine("walking");
        // If breathe is already current, playAnimation skips it.
        playAnimation("breathe");

        isWalking = false;
        if (ccBridge == null) {
            transform.SendMessage("setNotWalking");
        } else {
            ccBridge.stopMoving();
        }
        if (headBob != null) {
            headBob.End();
        }
    }
    public void toggleWalk() {
        if (!legsJammed) {
            if (isWalking) {
                stopWalking();
            } else {
                walk();
            }
        }
    }
    /// <summary>
    /// Stops free walking first, then hands the move, speed multiplier and arrival callback to
    /// ccBridge. Unlike walk, this needs ccBridge to be set.
    /// </summary>
    public void goToPoint(Vector3 _finalPosition, float _multiplySpeed = 1, System.Action _callback = null) {
        stopWalking();
        ccBridge.moveToPoint(_finalPosition, _multiplySpeed, _callback);
    }    
    // SPEAK
    public void say(AudioClip clip) {
        if (vocalAudioSource == null) {
            return;
        }
        vocalAudioSource.clip = clip;
        vocalAudioSource.Play();
    }
    // ANIMATION
    public void playAnimation(string anim, bool crossfade=true) {
        if (animations == null) {
            return;
        }
        // Asking for the clip already current does nothing, even when crossfade differs.
        if (currentAnimation == anim) {
            return;
        }
        currentAnimation = anim;
        // Crossfade blends from the playing clip. Otherwise every clip is stopped and the new one
        // starts at once.
        if (crossfade) {
            animations.CrossFade(anim);
        } else {
            animations.Stop();
            animations.Play(anim);
        }
    }
    // HEALTH
    public void affectHealth(int diff) {
        // Goes through setHealth, so clamping and death handling apply to relative changes too.
        setHealth(health + diff);
    }
    public void heal() {
        if (!healing) {
            healing = true;
            StartCoroutine("healing_c");
        }
    }
    /// <summary>
    /// Adds 10 every half second until health reaches 100. Because setHealth clamps, 95 becomes 100
    /// on the first step and the loop ends after one more wait.
    /// </summary>
    private IEnumerator healing_c() {
        while (healing) {
            affectHealth(10);
            if (health == 100) {
                healing = false;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    /// <summary>
    /// Clamps to 0..100, then sets the overlay alpha to the missing fraction: health 70 gives alpha
    /// 0.3, and health 0 gives a fully opaque overlay. Every call that leaves health at 0 calls
    /// giveDeath.
    /// </summary>
    public void setHealth(int hlth) {
        health = hlth;
        if (health < 0) {
            health = 0;
        }
        if (health > 100) {
            health = 100;
        }
        healthSprite.color = new Color (1,1,1,1-(health/100f));
        if (health <= 0) {
            giveDeath();
        }
    }
    void giveDeath() {
        // Death is only reported when a chapter 2 game manager exists.
        if (Root.ins.gameC2 != null) {
            Root.ins.gameC2.failed("You Died!", string.Empty, "Try Again?", chamberBookmark.Key.none);
        }
    }
    // VARIOUS
    public void blackout(float t=0) {
        if (rbo != null) {
            StopCoroutine(rbo);
        }
        if (t == 0) {
            blackoutSprite.color = Color.black;
        } else {
            bo = StartCoroutine(blackout_c(t));
        }
    }
    private IEnumerator blackout_c(float _t) {
        // Runs t*50 steps of 0.02 s, so about t seconds. For example, t=1 gives f=50, which is 51
        // steps from the current alpha up to 1.
        float f = _t*50;
        float a_cached = blackoutSprite.color.a;
        float a = a_cached;
        for (int i=0; i<f+1; i++) {
            a = Mathf.Lerp(a_cached, 1f, (i/f));
            // Keeps alpha from falling below where the fade started.
            a = Mathf.Clamp(a, a_cached, 1);
            blackoutSprite.color = new Color(0, 0, 0, a);
            yield return new WaitForSeconds(0.02f);
        }
    }
    // VARIOUS
    public void RecBlackout(float t=0) {
        if (bo != null) {
            StopCoroutine(bo);
        }
        if (t == 0) {
            blackoutSprite.color = new Color(0, 0, 0, 0);
        } else {
            rbo = StartCoroutine(RecBlackout_c(t));
        }
    }
    private IEnumerator RecBlackout_c(float _t) {
        // Same step scheme as blackout_c, lerping from the current alpha down to 0.
        float f = _t*50;
        float a_cached = blackoutSprite.color.a;
        float a = a_cached;
        for (int i=0; i<f+1; i++) {
            a = Mathf.Lerp(a_cached, 0, (i/f));
            blackoutSprite.color = new Color(0, 0, 0, a);
            yield return new WaitForSeconds(0.02f);
        }
    }
    /// <summary>
    /// Keeps the current height, so only x and z change. Glides there in 20 steps of 0.03 s, about
    /// 0.6 s, by setting transform.position directly.
    /// </summary>
    public void moveTo(Vector3 finalPosition) {
        Vector3 init = transform.position;
        Vector3 fin = new Vector3(finalPosition.x, transform.position.y, finalPosition.z);
        StartCoroutine(moveTo_c(init, fin));
    }
    private IEnumerator moveTo_c(Vector3 initPos, Vector3 finaPos) {
        for (int i=1; i<21; i++) {
            transform.position = Vector3.Lerp(initPos, finaPos, (i/20f));
            yield return new WaitForSeconds(0.03f);
        }
    }
    // INTERACTION
    // DOOR
    public void openTheDoor(door _doorToOpen, string _doorAnimationName = "", AudioClip _doorSound = null) {
        StartCoroutine(openTheDoor_c(_doorToOpen, _doorAnimationName, _doorSound));
    }
    /// <summary>
    /// Expects the door's first child to mark where the character stands. The steps are: stop, take
    /// manual control away, turn the head to door.direction, glide to the mark, wait 1 s, open the
    /// door and play the door clip, wait 3 s, then return control and resume walking.
    /// </summary>
    IEnumerator openTheDoor_c(door doorToOpen, string doorAnimationName="", AudioClip doorSound=null) {
        Transform openingPosition = doorToOpen.transform.GetChild(0);
        stopWalking();
        manuallyControlled = false;
        c1.head.look(doorToOpen.direction);
        moveTo(openingPosition.position);
        yield return new WaitForSeconds(1);
        doorToOpen.open(doorAnimationName, doorSound);
        Root.ins.character.playAnimation("door", true);
        yield return new WaitForSeconds(3);
        Root.ins.character.manuallyControlled = true;
        walk();
    }
    // chair
    public void pickChair(Transform chair) {
        if (c1.liftingAChair) {
            return;
        }
        c1.liftingAChair = true;
        c1.pickedChair = chair;
        chair.SetParent(c1.chairTarget);
        chair.localPosition = Vector3.zero;
        chair.localEulerAngles = Vector3.zero;
        Root.ins.musicPlayer.alert(Root.ins.sfxLib.chairPick);
    }
    /// <summary>
    /// Ignored if nothing is carried. The chair is parented to target and zeroed there, and then
    /// placed is called on its exoChair component, which must be present.
    /// </summary>
    public void dropChair(Transform target) {
        if (!c1.liftingAChair) {
            return;
        }
        c1.pickedChair.SetParent(target);
        c1.pickedChair.localPosition = Vector3.zero;
        c1.pickedChair.localEulerAngles = Vector3.zero;
        c1.pickedChair.GetComponent<exoChair>().placed();
        c1.liftingAChair = false;
        c1.pickedChair = null;
        Root.ins.musicPlayer.alert(Root.ins.sfxLib.chairDrop);
    }
    // INTERACT
    public void swithInteraction(charInteract newInteraction) {
        if (c2.currentlyInteractingWith != null) {
            c2.currentlyInteractingWith.interrupt();
        }
        c2.currentlyInteractingWith = newInteraction;
    }
    public void endInteraction() {
        c2.currentlyInteractingWith = null;
    }
    // FREEZE
    public void freeze(Transform newParent=null) {
        stopWalking();
        manuallyControlled = false;
        ccBridge.freeze();
    }
    public void unFreeze() {
        manuallyControlled = true;
        ccBridge.unFreeze();
    }
    // SHOOT
    public void shoot() {
        // shoot_c_r doubles as a running flag, so repeated calls don't start a second fire loop.
        if (shoot_c_r != null) {
            return;
        }
        shoot_c_r = StartCoroutine(shoot_c());
    }
    /// <summary>
    /// Raises the weapon and waits 0.3 s. It then fires and shakes the camera every 0.3 s until
    /// stopShooting stops it.
    /// </summary>
    private IEnumerator shoot_c() {
        playAnimation("crossUp", true);
        yield return new WaitForSeconds(0.3f);
        while (true) {
            c2.gun.shoot();
            camShake.gunShake(1);
            yield return new WaitForSeconds(0.3f);
        }
    }
    public void stopShooting() {
        StopCoroutine(shoot_c_r);
        playAnimation("breathe");
        // Clearing the handle lets shoot start a new loop.
        shoot_c_r = null;
    }
}
