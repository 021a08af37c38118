/*
 * Grows a sprite button to focusScale times its starting scale on highlight, and shrinks it back
 * on reset, each over 11 steps of 0.02 s. Each starter stops the other coroutine by name, and each
 * animation begins from the current scale, so switching midway carries on without a jump.
 */
using UnityEngine;
using System.Collections;

public class menuButton : MonoBehaviour {
    private tk2dSprite _spr;
    // scale
    private Vector3 InitScale;
    private Vector3 FinScale;
    public float focusScale = 1.03f;
	void Start () {
        _spr = transform.GetComponent<tk2dSprite>();
        // The scale at Start is the base that both animations refer to.
        InitScale = _spr.scale;
	}
    public void hlButtoon() {
        StopCoroutine("resHlBtn_c");
        StartCoroutine("hlBtn_c");   
    }
    private IEnumerator hlBtn_c() {
        float l = 10;
        Vector3 initScale = _spr.scale;
        // For example, a base of 1 with 1.03 grows to 1.03. Repeated highlights don't compound,
        // because the target comes from the stored base.
        Vector3 finScale = InitScale*focusScale;
        for (int i=0; i<(l+1); i++) {
            _spr.scale = Vector3.Lerp(initScale, finScale, (i/l));
            yield return new WaitForSeconds(0.02f);
        }
    }
    public void resetHlButton() {
        StopCoroutine("hlBtn_c");
        StartCoroutine("resHlBtn_c");   
    }
    private IEnumerator resHlBtn_c() {
        float l = 10;
        Vector3 initScale = _spr.scale;
        Vector3 finScale = InitScale;
        for (int i=0; i<(l+1); i++) {
            _spr.scale = Vector3.Lerp(initScale, finScale, (i/l));
            yield return new WaitForSeconds(0.02f);
        }
    }
}
