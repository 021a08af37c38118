/*
 * Holds the menu's screen brightness setting. Start makes sure both preferences exist with
 * defaults, then loads and shows the saved brightness. The buttons step brightness by 10 within
 * 10..100, and each change updates the label, darkens an overlay sprite and saves the value at
 * once.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {
    public static Menu ins;
    private float lProgress;
    public tk2dSprite brightnessSprite;
    public tk2dTextMesh brightnessStatus;
    /// <summary>
    /// Stays 100 only until Start loads the saved preference.
    /// </summary>
    int demoBrightness = 100;
    void Start () {
        ins = this;
        if (!PlayerPrefs.HasKey("Pref_ScreenBrightness")) {
            PlayerPrefs.SetInt("Pref_ScreenBrightness", 100);    
        }
        if (!PlayerPrefs.HasKey("Pref_VRmode")) {
            PlayerPrefs.SetInt("Pref_VRmode", 1);    
        }
        demoBrightness = PlayerPrefs.GetInt("Pref_ScreenBrightness");
        previewBrightness();
    }
    private IEnumerator loading_c() {
        AsyncOperation loadingOp = Application.LoadLevelAsync("Main");
        // With activation off, progress stops at 0.9 and isDone stays false until activation is
        // allowed, so the wait ends at 0.9.
        loadingOp.allowSceneActivation = false;
        // Progress is copied each frame while waiting.
        while (loadingOp.progress < 0.9f) {
            lProgress = loadingOp.progress;
            yield return null;
        }
        Debug.Log("Loading complete");
        loadingOp.allowSceneActivation = true;
        print(Application.loadedLevelName);
    }
    public void playGame() {
    }
    public void reduceBrightness() {
        // For example, 20 goes to 10, and 10 stays at 10.
        demoBrightness -= 10;
        if (demoBrightness <= 10) {
            demoBrightness = 10;
        }
        previewBrightness();
    }
    public void increaseBrightness() {
        // For example, 90 goes to 100, and 100 stays at 100.
        demoBrightness += 10;
        if (demoBrightness >= 100) {
            demoBrightness = 100;
        }
        previewBrightness();
    }
    /// <summary>
    /// The overlay alpha is the dimmed fraction: 70 gives alpha 0.3, and 100 leaves the overlay
    /// clear.
    /// </summary>
    public void previewBrightness() {
        brightnessStatus.text = demoBrightness.ToString();
        brightnessSprite.color = new Color(0,0,0,1 - (demoBrightness/100f));
        PlayerPrefs.SetInt("Pref_ScreenBrightness", demoBrightness);
    }
}
