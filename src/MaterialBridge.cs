/*
 * Animates a material color between two values over time, using the renderer's shared material
 * when none is assigned and an optional easing curve.
 */
using UnityEngine;
using System.Collections;

public class MaterialBridge : MonoBehaviour {

	public Material mat;

	public void AnimateColor(string colorKey , Color startColor , Color endColor , float time , AnimationCurve transition = null){
		if(mat == null){
			mat = GetComponent<Renderer>().sharedMaterial;
		}

		StartCoroutine(lerpColor_c(colorKey ,startColor , endColor , time , transition));

	}

	IEnumerator lerpColor_c(string _colorKey , Color _startColor , Color _endColor , float _time , AnimationCurve _transition = null){

		if(_transition == null){
			_transition =  AnimationsLibrary.ins.linear;
		}
		// About 30 steps per second: time 1 gives 30 steps of 0.033 s, the last evaluating the
		// curve at 1; an empty colorKey sets the main color instead.
		float fr = _time * 30;
		for(int i = 1 ; i <= fr ; i ++){
			if(!string.IsNullOrEmpty(_colorKey)){
				mat.SetColor( _colorKey , Color.Lerp(_startColor , _endColor , _transition.Evaluate(i/fr)));
			}else{
				mat.color = Color.Lerp(_startColor , _endColor , _transition.Evaluate(i/fr));
			}
			yield return new WaitForSeconds(0.033f);
		}
	}
}
