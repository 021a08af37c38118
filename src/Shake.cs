/*
 * Offsets this object's local position from a rest point captured in OnEnable. It uses a
 * curve-driven bump when CharacterControllerBridge raises landed, a smaller curve kick from
 * gunShake, and a random jitter from start. Each routine puts the object back at cachedPos when it
 * finishes or is stopped.
 */
using UnityEngine;
using System.Collections;

public class Shake : MonoBehaviour {

    public float amount;
    public float frequency;
    public bool xDir, yDir, zDir;
    public AnimationCurve fallX, fallY;

    float amt, freq, _x, _y, _z;
    public Vector3 cachedPos;

    void OnEnable()
    {
        CharacterControllerBridge.landed += charLandShake;
        cachedPos = transform.localPosition;
    }

    void OnDisable()
    {
        CharacterControllerBridge.landed -= charLandShake;
    }

    public void charLandShake(float height)
    {
        // The landing height is scaled by 0.1, so a 5-unit fall gives an impact of 0.5 that
        // multiplies the curve values.
        StartCoroutine(landShake_c(height*0.1f));        
    }
        
    IEnumerator landShake_c(float _impact)
    {
        AnimationCurve animX = fallX;
        AnimationCurve animY = fallY;
        float le = 20.0f;
        float _x = 0.0f, _y = 0.0f;
        float impact = _impact;

        // Twenty steps 0.02 s apart sample the curves at 0, 0.05 … 0.95, so the bump lasts about
        // 0.4 s and never reads the curve at 1.
        for (int i=0; i< le; i++)
        {
            _x = (animX.Evaluate((i / le))) * impact;
            _y = (animY.Evaluate((i / le))) * impact;
            transform.localPosition = cachedPos + new Vector3(_x, _y, 0.0f);
            yield return new WaitForSeconds(0.02f);
        }
        transform.localPosition = cachedPos;
    }

    public void gunShake(float impact)
    {
        StartCoroutine(gunShake_c(impact));
    }

    IEnumerator gunShake_c(float _impact)
    {
        AnimationCurve animX = fallX;
        AnimationCurve animY = fallY;
        float le = 10.0f;
        float _x = 0.0f, _y = 0.0f;
        // Gun kicks use half as many steps, scale the impact by 0.02, and scale the vertical
        // offset by a further 0.25.
        float impact = _impact * 0.02f;

        for (int i = 0; i < le; i++)
        {
            _x = (animX.Evaluate((i / le))) * impact;
            _y = (animY.Evaluate((i / le))) * 0.25f * impact;

            transform.localPosition = cachedPos + new Vector3(_x, _y, 0.0f);
            yield return new WaitForSeconds(0.02f);
        }
        transform.localPosition = cachedPos;
    }

    public void start(float time = 0)
    {
        // A time of 0 starts a shake that runs until stop is called; any other value ends it after
        // that many seconds.
        if(time != 0)
        {
            StartCoroutine(shake_t(time));
        }
        else
        {
            begin();
        }        
    }

    public void stop()
    {
        end();
    }

    IEnumerator shake_t(float _time)
    {
        begin();
        yield return new WaitForSeconds(_time);
        end();
    }

    void begin()
    {
        // The wait between jumps is 1/frequency seconds, so frequency 10 re-randomizes every 0.1
        // s.
        freq = 1.0f / frequency;
        amt = amount;
        StartCoroutine("shake_c");
    }

    void end()
    {
        StopCoroutine("shake_c");
        transform.localPosition = cachedPos;
    }

    IEnumerator shake_c()
    {
        while (true)
        {
            // Axes that are switched off keep their last offset, which starts at zero.
            if (xDir)
            {
                _x = Random.Range(-amt, amt);
            }
            if (yDir)
            {
                _y = Random.Range(-amt, amt);
            }
            if (zDir)
            {
                _z = Random.Range(-amt, amt);
            }

            transform.localPosition = cachedPos + new Vector3(_x, _y, _z);

            yield return new WaitForSeconds(freq);
        }
    }


}
