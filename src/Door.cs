/*
 * Animates a door made of parts that rotate and slide between closed and open poses, with sounds
 * and an optional collider that blocks passage while the door is closed. Interaction calls Toggle.
 * Toggle refuses while the door is blocked; otherwise it starts a cooldown and runs the open or
 * close coroutine. Those coroutines send each part to rotate or to AnimationsLibrary.ins.move,
 * switch the collider and play clips. Opening raises a static event, so every enabled door with
 * openedSingularity set closes quickly and silently when another door opens.
 */
using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour {

    /// <summary>
    /// A part is rotated only if its two angles differ, and moved only if its two positions differ.
    /// </summary>
    public Element[] elements;
    public Transform[] bodyElements;
    public GameObject blockingCollider;
    public float openTime;
    public AudioSource audioComp;
    public AudioClip openSound;
    public AudioClip closeSound;
    public AudioClip moveSound;
    public AudioClip isLockedSound;
    bool open, blocked;
    public bool openedSingularity;

    /// <summary>
    /// Holds the most recently started rotation. The sound logic reads non-null as "a rotation was
    /// started".
    /// </summary>
    Coroutine cr = null;

    [System.Serializable]
    public class Element
    {
        public Transform trnsfrm;
        public Vector3 openAngle;
        public Vector3 closeAngle;
        public Vector3 openPosition;
        public Vector3 closePosition;
    }

    /// <summary>
    /// Static, so all Door instances share one subscriber list, and each door listens while it is
    /// enabled.
    /// </summary>
    public static event System.Action<Door> openedEvent;

    void OnEnable()
    {
        openedEvent += openedEventListener;
    }

    void OnDisable()
    {
        openedEvent -= openedEventListener;
    }

    public void CameNear()
    {
    }
    public void focused()
    {
        Toggle();
    }
    public void Interacted()
    {
        Toggle();
    }
    void Toggle()
    {
        if (blocked)
        {
            audioComp.PlayOneShot(isLockedSound);
            return;
        }
        // Blocks further toggles for openTime + 0.5 s, so an openTime of 1 gives a 1.5 s cooldown.
        StartCoroutine("tempblock");
        if (open)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    void openedEventListener(Door doorOpened)
    {
        // Ignores the door's own opening. Reacting doors close at double speed with no sound.
        if (openedSingularity && doorOpened != this)
        {
            Close(2, null, true);
        }
    }

    void Open(float speed = 1, AudioClip sound = null, bool silently = false, bool brute = false)
    {
        if (open && !brute) return;
        StartCoroutine(open_c(speed, sound));
    }

    IEnumerator open_c(float _speed, AudioClip _sound, bool _silently = false)
    {
        // With a blocking collider, open is set here at the start; without one, open changes only
        // when rotate_c finishes.
        if (blockingCollider != null) open = true;

        // Raised before any part moves, so singular doors start closing in the same frame.
        if (openedEvent != null) openedEvent(this);

        for (int i = 0; i < elements.Length; i++)
        {
            if (elements[i].closeAngle != elements[i].openAngle)
            {
                // Rotation starts from the current angles, while movement starts from
                // closePosition. Duration is openTime / speed, so openTime 2 at speed 2 takes 1 s.
                rotate(elements[i].trnsfrm, elements[i].trnsfrm.localEulerAngles, elements[i].openAngle, openTime / _speed);
            }
            if (elements[i].closePosition != elements[i].openPosition)
            {
                AnimationsLibrary.ins.move(elements[i].trnsfrm, elements[i].closePosition, elements[i].openPosition, openTime / _speed);
            }
        }
        if (blockingCollider != null) blockingCollider.SetActive(false);
        if (!_silently)
        {
            if (audioComp != null)
            {
                if (_sound != null) audioComp.PlayOneShot(_sound);
                else if (openSound != null)
                    audioComp.PlayOneShot(openSound);
            }
            // At normal speed only, the move sound waits out the open clip. It plays once if a
            // rotation started and again if a collider exists.
            if (_speed == 1 && audioComp != null && moveSound != null)
            {
                if (openSound != null) yield return new WaitForSeconds(openSound.length);
                if (cr != null) audioComp.PlayOneShot(moveSound);
                if (blockingCollider != null) audioComp.PlayOneShot(moveSound);
            }
        }
    }

    void Close(float speed = 1, AudioClip sound = null, bool silently = false, bool brute = false)
    {
        if (!open && !brute)
        {
            return;
        }
        StartCoroutine(close_c(speed, sound, silently));
    }

    IEnumerator close_c(float _speed, AudioClip _sound, bool _silently = false)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            if (elements[i].closeAngle != elements[i].openAngle)
            {
                rotate(elements[i].trnsfrm, elements[i].trnsfrm.localEulerAngles, elements[i].closeAngle, openTime / _speed);
            }
            if (elements[i].closePosition != elements[i].openPosition)
            {
                AnimationsLibrary.ins.move(elements[i].trnsfrm, elements[i].openPosition, elements[i].closePosition, openTime / _speed);
            }
        }
        // The collider comes back at the start of closing, not when the motion ends.
        if (blockingCollider != null)
            blockingCollider.SetActive(true);
        if (!_silently)
        {
            if (_speed == 1 && audioComp != null && moveSound != null)
                audioComp.PlayOneShot(moveSound);
        }

        yield return new WaitForSeconds(openTime / _speed);

        if (!_silently)
        {
            if (audioComp != null)
            {
                if (blockingCollider != null)
                {
                    if (_sound != null) audioComp.PlayOneShot(_sound);
                    else if (closeSound != null)
                        audioComp.PlayOneShot(closeSound);
                }
                else
                {
                    // Without a collider, the sound argument is ignored and closeSound plays only
                    // if a rotation was started.
                    if (cr != null) audioComp.PlayOneShot(closeSound);
                }
            }
        }
        if (blockingCollider != null) open = false;
    }

    IEnumerator tempblock()
    {
        blocked = true;
        // Clears blocked unconditionally, so a Lock made during this wait is undone.
        yield return new WaitForSeconds(openTime + 0.5f);
        blocked = false;
    }

    public void Lock()
    {
        blocked = true;
    }

    public void Unlock()
    {
        blocked = false;
    }

    public void rotate(Transform transfrm, Vector3 initRot, Vector3 finRot, float time)
    {
        cr = StartCoroutine(rotate_c(transfrm, initRot, finRot, time));
    }
    IEnumerator rotate_c(Transform transfrm, Vector3 initRot, Vector3 finRot, float time)
    {
        // Takes time * 50 steps of 0.02 s each. For time 1 that is 50 steps with fractions 1/50
        // through 50/50, ending on finRot. If time * 50 is below 1, no step runs.
        float l = time * 50;
        float tempX = 0, tempY = 0, tempZ = 0;
        for (int i = 1; i <= l; i++)
        {
            tempX = Mathf.LerpAngle(initRot.x, finRot.x, i / l);
            tempY = Mathf.LerpAngle(initRot.y, finRot.y, i / l);
            tempZ = Mathf.LerpAngle(initRot.z, finRot.z, i / l);
            transfrm.localEulerAngles = new Vector3(tempX, tempY, tempZ);
            yield return new WaitForSeconds(0.02f);
        }
        // Runs once per rotating part, so a door with several rotating parts flips open several
        // times.
        open = !open;
    }

    public void StopRotation()
    {
        // Cancels only the rotation held in cr and stops every sound on audioComp.
        if (cr != null) StopCoroutine(cr);
        cr = null;
        audioComp.Stop();
    }
}
