using UnityEngine;
using System.Collections;

/// <summary>
/// Swaps a sprite among random colours at a fixed interval. In smooth mode it eases toward the
/// chosen colour instead of snapping to it.
/// </summary>
public class SpriteFlickerer : MonoBehaviour {
	public tk2dSprite spriteToFlickr;
	public Color[] colors;
	public bool smooth;
	public bool flickerOnEnable;
	public float freq;
	private Color targetColor;

	private void OnEnable(){
		if (flickerOnEnable) {
			Begin ();
		}
	}
	void OnDisable(){
		End ();
	}
	public void Begin(){
		// Starting by name lets End stop both loops by name; colors needs at least one entry, or
		// the indexing below throws.
		StartCoroutine ("flickr");
		if (smooth) {
			StartCoroutine ("smoothFlickr");
		}
	}
	public void End(){
		StopCoroutine ("flickr");
		StopCoroutine ("smoothFlickr");
	}
	private IEnumerator flickr(){
		while (true) {
			targetColor = colors [Random.Range (0, colors.Length)];
			if (!smooth) {
				spriteToFlickr.color = targetColor;
			}
			yield return new WaitForSeconds (freq);
		}
	}
	private IEnumerator smoothFlickr()
	{
		while (true) {
			// Moves 30% of the remaining way every 0.02 s, so the colour settles shortly after
			// each new pick.
			spriteToFlickr.color = Color.Lerp (spriteToFlickr.color, targetColor, 0.3f);
			yield return new WaitForSeconds (0.02f);
		}
	}
}
