/*
 * Go opens the url field through Application.OpenURL, skipping null or empty values.
 */
using UnityEngine;

public class GoToURL : MonoBehaviour {

	public string url;

	public void Go(){
		if(!string.IsNullOrEmpty(url)){
			Application.OpenURL(url);
		}
	}
}
