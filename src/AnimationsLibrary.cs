/*
 * Runs timed tweens as coroutines on one shared component, stepping toward a target with a fixed
 * wait between steps. Each public method starts one coroutine that changes a sprite's or text
 * mesh's alpha, or a transform's position, scale or rotation. Fades and moves take about 30 steps
 * per second with 0.033 s waits. Scales and rotations take 50 steps per second with 0.02 s waits.
 * A null curve falls back to linear, so that field must be assigned. Disabling or destroying this
 * object stops every tween in progress.
 */
using UnityEngine;
using System.Collections;

public class AnimationsLibrary : MonoBehaviour
{
	/// <summary>
	/// Only the first instance to wake registers itself; later copies leave the static unchanged.
	/// </summary>
	public static AnimationsLibrary ins;
	public AnimationCurve linear, easeIn, easeOut;
    
	void Awake()
	{
		if (ins == null)
			ins = this;
	}

    /// <summary>
    /// Fades the sprite's alpha from its current value to zero over roughly length seconds. It then
    /// runs callback and, if deactivate is set, deactivates the sprite's GameObject.
    /// </summary>
    public void fadeOut(tk2dSprite sprite, float length, bool deactivate = false, AnimationCurve transition = null, System.Action callback = null)
    {
        StartCoroutine(fadeout_c(sprite, length, deactivate, transition, callback));
    }

    IEnumerator fadeout_c(tk2dSprite _sprite, float _length, bool _deactivate, AnimationCurve _transition, System.Action _callback)
    {
        if (_transition == null)
            _transition = linear;

        Color cachedColor = _sprite.color;
        // Step count: length 0.5 gives 15 steps. Lengths below 1/30 s are raised to one step, so
        // the fade still lands on its final value.
        float fr = System.Math.Max(_length * 30f, 1);
        // For 15 steps, i runs 1 to 15. The last step samples the curve at 15/15 = 1, and the
        // first step already moves away from the start.
        for (int i = 1; i < fr + 1; i++)
        {
            // Lerps from the cached starting alpha, not the live one, so changes to the color
            // during the fade are overwritten; RGB stays at the starting values.
            float a = Mathf.Lerp(cachedColor.a, 0f, _transition.Evaluate((float)i / fr));
            _sprite.color = new Color(cachedColor.r, cachedColor.g, cachedColor.b, a);
            yield return new WaitForSeconds(0.033f);
        }
        // The callback runs before deactivation, so it still sees the object active.
        if (_callback != null)
            _callback();
        if (_deactivate)
            _sprite.gameObject.SetActive(false);
    }
    public void fadeOut(tk2dTextMesh txtMesh, float length, bool deactivate = false, AnimationCurve transition = null, System.Action callback = null)
    {
        StartCoroutine(fadeout_t_c(txtMesh, length, deactivate, transition, callback));
    }
    IEnumerator fadeout_t_c(tk2dTextMesh _txtMesh, float _length, bool _deactivate, AnimationCurve _transition, System.Action _callback)
    {
        if (_transition == null)
            _transition = linear;

        Color cachedColor = _txtMesh.color;
        float fr = System.Math.Max(_length * 30, 1);
        for (int i = 1; i < fr + 1; i++)
        {
            float a = Mathf.Lerp(cachedColor.a, 0f, _transition.Evaluate((float)i / fr));
            _txtMesh.color = new Color(cachedColor.r, cachedColor.g, cachedColor.b, a);
            yield return new WaitForSeconds(0.033f);
        }
        if (_callback != null)
            _callback();
        if (_deactivate)
            _txtMesh.gameObject.SetActive(false);
    }

    public void fadeIn(tk2dSprite sprite, float length, AnimationCurve transition = null, System.Action callback = null)
    {
        StartCoroutine(fadeIn_c(sprite, length, transition, callback));
    }

    /// <summary>
    /// A fade-in always ends at alpha 1 and starts from 0 at curve value 0, whatever alpha the
    /// sprite had before; only RGB is kept from the starting color.
    /// </summary>
    IEnumerator fadeIn_c(tk2dSprite _sprite, float _length, AnimationCurve _transition, System.Action _callback)
    {
        if (_transition == null)
            _transition = linear;

        Color cachedColor = _sprite.color;
        float fr = System.Math.Max(_length * 30f, 1);
        for (int i = 1; i < fr + 1; i++)
        {
            float a = Mathf.Lerp(0f, 1f, _transition.Evaluate((float)i / fr));
            _sprite.color = new Color(cachedColor.r, cachedColor.g, cachedColor.b, a);
            yield return new WaitForSeconds(0.033f);
        }
        if (_callback != null)
            _callback();
    }
    public void fadeIn(tk2dTextMesh txtMesh, float length, AnimationCurve transition = null, System.Action callback = null)
    {
        StartCoroutine(fadeIn_t_c(txtMesh, length, transition, callback));
    }
    IEnumerator fadeIn_t_c(tk2dTextMesh _txtMesh, float _length, AnimationCurve _transition, System.Action _callback)
    {
        if (_transition == null)
            _transition = linear;

        Color cachedColor = _txtMesh.color;
        float fr = System.Math.Max(_length * 30f, 1);
        for (int i = 1; i < fr + 1; i++)
        {
            float a = Mathf.Lerp(0f, 1f, _transition.Evaluate((float)i / fr));
            _txtMesh.color = new Color(cachedColor.r, cachedColor.g, cachedColor.b, a);
            yield return new WaitForSeconds(0.033f);
        }
        if (_callback != null)
            _callback();
    }

	public void move (Transform _transfrm, Vector3 _initPos, Vector3 _finPos, float _time, bool _local = false, AnimationCurve _transition = null, float _delay = 0)
	{
		StartCoroutine(move_c (_transfrm, _initPos, _finPos, _time, _local, _transition, _delay));
	}

	IEnumerator move_c(Transform transfrm, Vector3 initPos, Vector3 finPos,float time, bool local,AnimationCurve transition,float delay)
	{
        // During the delay the transform is not touched, so it stays where it was until the first
        // step.
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        if (transition == null)
			transition = linear;
		
		// A time of zero becomes one step, which jumps straight to finPos after any delay. A time
		// of 1 gives 30 steps.
		float l = time*30;
		if(l == 0)
			l = 1f;
		
        for (int i = 1; i < l + 1; i++)
        {
            // local picks localPosition (relative to the parent) or world position; initPos and
            // finPos must be given in that same space.
            if (local)
                transfrm.localPosition = Vector3.Lerp(initPos, finPos, transition.Evaluate((float)i / l));
            else
                transfrm.position = Vector3.Lerp(initPos, finPos, transition.Evaluate((float)i / l));
            yield return new WaitForSeconds(0.033f);
        }
	}

    public void scale(tk2dSprite _sprite, Vector3 _initScale, Vector3 _finScale, float _time, float _delay = 0)
    {
        StartCoroutine(scale_s_c(_sprite, _initScale, _finScale, _time, _delay));
    }

    IEnumerator scale_s_c(tk2dSprite sprite, Vector3 initScale, Vector3 finScale, float time, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        // Uses 50 steps per second and no curve, so the scale changes linearly. For example, time
        // 0.2 gives 10 steps of one tenth each. With time 0 the loop never runs and the scale is
        // left unchanged.
        float l = time * 50;

        for (int i = 1; i < l + 1; i++)
        {
            sprite.scale = Vector3.Lerp(initScale, finScale, (float)i / l);
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void scale(Transform _transfrm, Vector3 _initScale, Vector3 _finScale, float _time, float _delay = 0)
    {
        StartCoroutine(scale_t_c(_transfrm, _initScale, _finScale, _time, _delay));
    }

    IEnumerator scale_t_c(Transform transfrm, Vector3 initScale, Vector3 finScale, float time, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        float l = time * 50;

        for (int i = 1; i < l + 1; i++)
        {
            transfrm.localScale = Vector3.Lerp(initScale, finScale, (float)i / l);
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void rotate(Transform _transfrm, Vector3 _initRot, Vector3 _finRot, float _time, bool _local = true, AnimationCurve _transition = null, float _delay = 0)
    {
        StartCoroutine(rotate_c(_transfrm, _initRot, _finRot, _time, _local, _transition, _delay));
    }

    IEnumerator rotate_c( Transform transfrm, Vector3 initRot, Vector3 finRot, float time, bool local, AnimationCurve transition, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        if (transition == null)
            transition = linear;

        float l = time * 50;
        float tempX = 0f;
        float tempY = 0f;
        float tempZ = 0f;

        // With a fractional count such as 12.5, the loop stops at i = 12, so the last step samples
        // the curve at 12/12.5 = 0.96.
        for (int i = 1; i <= l; i++)
        {
            // LerpAngle takes the shorter way round on each axis. Going from 350 to 10 degrees
            // passes through 0, turning 20 degrees rather than 340.
            tempX = Mathf.LerpAngle(initRot.x, finRot.x, transition.Evaluate((float)i / l));
            tempY = Mathf.LerpAngle(initRot.y, finRot.y, transition.Evaluate((float)i / l));
            tempZ = Mathf.LerpAngle(initRot.z, finRot.z, transition.Evaluate((float)i / l));

            transfrm.localEulerAngles = new Vector3(tempX, tempY, tempZ);
            yield return new WaitForSeconds(0.02f);
        }
    }

}
