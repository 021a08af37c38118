/*
 * Flickers a material color property between random entries of colors, either snapping each freq
 * seconds or, when smooth, easing toward the latest pick in a second coroutine. The color at
 * enable time is cached and written back by End, which also runs on disable.
 */
using UnityEngine;
using System.Collections;

public class MaterialFlickerer : MonoBehaviour {

	public Material materialToFlickr;
	public Color[] colors;
	public float freq;
	public bool smooth;

	public bool flickerOnEnable;

	public string colorPropertyName = "_Emission";

	private Color targetColor;

	private Color cachedColor;

	void OnEnable(){
		cachedColor = materialToFlickr.GetColor(colorPropertyName);
		if(flickerOnEnable){
			Begin();

		}
	}
	void OnDisable(){
		End();
	}

	public void Begin(){
		StartCoroutine("flickr");
		if(smooth){
			StartCoroutine("smoothFlickr");
		}
	}

	public void End(){
		StopCoroutine("flickr");
		StopCoroutine("smoothFlickr");
		materialToFlickr.SetColor(colorPropertyName , cachedColor);
	}

	IEnumerator flickr(){
		while(true){
			targetColor = colors[Random.Range(0,colors.Length)];
			if(!smooth)
				materialToFlickr.SetColor( colorPropertyName , targetColor);
			yield return new WaitForSeconds(freq);
		}
	}

	IEnumerator smoothFlickr(){
		while(true){
			// Each tick covers 30% of the remaining way: from 0 toward 1 gives 0.3, 0.51, 0.657.
			materialToFlickr.SetColor(colorPropertyName , Color.Lerp(materialToFlickr.GetColor(colorPropertyName) , targetColor, 0.3f));
			yield return new WaitForSeconds(0.02f);
		}
	}
}
