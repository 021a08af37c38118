using UnityEngine;

/// <summary>
/// Chapter-three intro: the splash act runs first, and the Isabelle intro runs only while
/// firstTimeKey is absent; playing it sets the key.
/// </summary>
public class C3Intro : MonoBehaviour {

	public GameAct smfIntroAct;
	public GameAct isabelleIntroAct;
	public GameAct loadAct;

	public string firstTimeKey = "FirstTimeC3";

	public void Start(){
		smfIntroAct.StartAct();
	}
	public void SMFIntroOver(){
		// Only whether the key exists is checked, never its value.
		if(PlayerPrefs.HasKey(firstTimeKey)){
			loadAct.StartAct();
		}else{
			PlayerPrefs.SetInt(firstTimeKey, 1);
			isabelleIntroAct.StartAct();
		}
	}
	public void IsabelleIntroOver(){
		loadAct.StartAct();
	}
	public void LoadGameScene(){
		UnityEngine.SceneManagement.SceneManager.LoadScene ("chapter3");
	}
}
