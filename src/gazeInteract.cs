/*
 * Turns gaze into events; gazeCaster calls rayHit when its ray arrives and rayOut when it leaves.
 * With limitDistance set and the caster too far away, waitToGetInRange polls until it is close.
 * processRay then fires onGazeEnter, subscribes btnClicked to controller.btn_a so the A button
 * fires onClick, advances the loading sprite and fires onFocus on the tenth tick. It fires exit
 * and enter as the caster crosses the range, and reset stops both coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

[AddComponentMenu("Generic Scripts/Gaze Interaction")]
public class gazeInteract:MonoBehaviour {

    /// <summary>
    /// Each tick waits 0.1 * interactionTime seconds, and the first tick comes at once, so tick ten
    /// arrives after nine waits: with the default 2 that is 1.8 s. Zero or less falls back to 0.1 s
    /// ticks.
    /// </summary>
    public float interactionTime = 2;
    public bool gazed;
    [Space]
    public UnityEvent onGazeEnter;
    [Space]
    public UnityEvent onGazeExit;
    [Space]
    public UnityEvent onClick;
    [Space]
    public UnityEvent onFocus;

    [Space]
    public float limitDistance;

    [Space]
    public tk2dSprite loadingSprite;
    public string loadingStyle = "ld";

    int gazeTime;
    bool crr;

    /// <summary>
    /// effectiveFocus is true between an enter and its matching exit. It keeps exits from firing
    /// twice and keeps the btn_a subscription balanced.
    /// </summary>
    bool effectiveFocus;

    public void rayHit()
    {

        if (limitDistance <= 0) { StartCoroutine("processRay"); }
        else
        {
            if (Vector3.Distance(gazeCaster.castPoint.position, transform.position) < limitDistance)
            {
                StartCoroutine("processRay");
            }
            else { StartCoroutine("waitToGetInRange"); }
        }
        
    }

    /// <summary>
    /// Exit handlers run with no range set, or while the enter is in effect; otherwise processRay has
    /// already run the exit (or it never ran the enter), so only the reset is needed.
    /// </summary>
    public void rayOut()
    {        
        if(limitDistance <= 0)
        {
            actionOnGazeExit();
            reset();
        }else if(effectiveFocus)
        {
            actionOnGazeExit();
            reset();
        }else
        {
            reset();
        }
    }

    IEnumerator waitToGetInRange()
    {
        while (true)
        {
            // Polls every 0.1 s. If the gaze leaves first, reset stops this coroutine before it
            // can start processRay.
            if (Vector3.Distance(gazeCaster.castPoint.position, transform.position) < limitDistance)
            {
                StartCoroutine("processRay");
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator processRay()
    {
        actionOnGazeEnter();
        effectiveFocus = true;

        while (true)
        {
            if (limitDistance > 0)
            {
                if (effectiveFocus && Vector3.Distance(gazeCaster.castPoint.position, transform.position) > limitDistance)
                {
                    // moving away
                    actionOnGazeExit();
                    // Resetting the count means that coming back into range restarts the loading
                    // from zero and lets onFocus fire again.
                    gazeTime = 0;
                    effectiveFocus = false;
                }
                if ( !effectiveFocus && Vector3.Distance(gazeCaster.castPoint.position, transform.position) < limitDistance)
                {
                    // moving closer
                    actionOnGazeEnter();
                    effectiveFocus = true;
                }
            }


            if (effectiveFocus)
            {

                gazeTime++;
                // On tick 3 the sprite name is the loading style followed by " (3)". The clamp
                // holds it at 10 after that, and onFocus fires only on the tick where the count
                // equals exactly 10.
                SetSprite(loadingStyle + " (" + Mathf.Clamp(gazeTime, 0, 10) + ")");
                if (gazeTime == 10)
                {
                    actionOnFocus();
                }



            }

            if (interactionTime > 0)
            {
                yield return new WaitForSeconds(0.1f * interactionTime);
            }
            else {
                yield return new WaitForSeconds(0.1f);
            }

        }

        
    }

    void reset()
    {
        StopCoroutine("waitToGetInRange");
        StopCoroutine("processRay");
        gazeTime = 0;
        effectiveFocus = false;
        SetSprite("tr");
    }

    void SetSprite(string name)
    {
        if (loadingSprite == null) {return;}
        loadingSprite.SetSprite(name);
    }

    public void btnClicked()
    {
        actionOnClick();
    }

    void actionOnFocus()
    {
        onFocus.Invoke();
    }

    void actionOnClick()
    {
        onClick.Invoke();
    }

    void actionOnGazeEnter()
    {
        onGazeEnter.Invoke();
        gazed = true;
        // Enter adds the click handler and exit removes it. Removing a handler that is not
        // registered leaves a delegate unchanged.
        controller.btn_a += btnClicked;
    }

    void actionOnGazeExit()
    {
        onGazeExit.Invoke();
        gazed = false;
        controller.btn_a -= btnClicked;
    }

}
