/*
 * Sets up the home scene. It listens to splash screen events to record that the logo was shown and
 * to show release notes when the splash finishes. loadChapter fades in a loading screen and then
 * loads the scene named "chapter" followed by the index.
 */
using UnityEngine;
using System.Collections;

public class GameManagerHome : MonoBehaviour {

    public Transform loadingScreen;
    /// <summary>
    /// Static, so it keeps its value across scene loads.
    /// </summary>
    public static bool splashScreenShown;

    /// <summary>
    /// The handlers are added to static events and removed when this manager is destroyed, so
    /// each load of this scene holds one pair.
    /// </summary>
    void Start() {
        Load();

        SplashScreen.smfLogo += new System.Action(dalnorelLogoAppeared);
        SplashScreen.finished += new System.Action(startgame);
    }
    void OnDestroy() {
        // Removing a fresh delegate works because delegates for the same method on the same
        // instance compare equal.
        SplashScreen.smfLogo -= new System.Action(dalnorelLogoAppeared);
        SplashScreen.finished -= new System.Action(startgame);
    }
    void Load() {

    }
    void dalnorelLogoAppeared() {
        splashScreenShown = true;    
    }
    void startgame() {
        Root.ins.releaseNotes.show();
    }


    /// <summary>
    /// A coroutine, so callers must start it. The fade runs alongside and takes about 0.2 s, and
    /// the 2 s wait covers it. For example, index 3 loads chapter3.
    /// </summary>
    public IEnumerator loadChapter(int index) {
        StartCoroutine("showLoadingScreen");
        yield return new WaitForSeconds(2);
        string levelname = "chapter" + index;
        UnityEngine.SceneManagement.SceneManager.LoadScene(levelname);
    }
    IEnumerator showLoadingScreen() {
        loadingScreen.gameObject.SetActive(true);
        tk2dSprite sp = loadingScreen.GetChild(0).GetComponent<tk2dSprite>();
        Color black = new Color(0,0,0,1);
        Color trans = new Color(0,0,0,0);
        int l = 10;
        // Eleven steps of 0.02 s from clear to black, after which the second child is shown.
        for (int i=0; i<(l+1); i++) {
            sp.color = Color.Lerp(trans, black, (i/(l*1.0f)));
            yield return new WaitForSeconds(0.02f);
        }
        loadingScreen.GetChild(1).gameObject.SetActive(true);
        
    }
}
