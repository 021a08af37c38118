/*
 * Button handlers that forward to the Menu or Root singletons. When pressEffect is set, they then
 * briefly shrink the button's sprite as press feedback.
 */
using UnityEngine;

public class ButtonsHelper : MonoBehaviour
{
	public bool pressEffect;
    tk2dSprite spr;
    Vector3 initScale = Vector3.zero;
    Vector3 finScale = Vector3.zero;

    public void playVR()
    {
        // The VR choice is stored in player prefs before playGame runs, so anything reading
        // Pref_VRmode during startup sees the new value.
        PlayerPrefs.SetInt("Pref_VRmode", 1);
        Menu.ins.playGame();
        effects();
    }

    public void playNormal()
    {
        PlayerPrefs.SetInt("Pref_VRmode", 0);
        Menu.ins.playGame();
        effects();
    }

    public void reduceBrightness()
    {
        Menu.ins.reduceBrightness();
        effects();
    }
    public void increaseBrightness()
    {
        Menu.ins.increaseBrightness();
        effects();
    }
    public void quitGame()
    {
        Root.ins.buttons.exitGame();
        effects();
    }
    public void book()
    {
        Root.ins.buttons.switchBook();
        effects();
    }
    public void walk()
    {
        Root.ins.buttons.bigBox();
        effects();
    }

    public void gotoSMFdotCom()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ZenraRix");
    }

    public void aboutUs()
    {
        Root.ins.notifier.stick("hello! hello! hello!");
    }

    public void demoButton()
    {
    }

    void effects()
    {
        pressEff();
    }

    void pressEff()
    {
        if (!pressEffect)
            return;

        // Stopping the named coroutine first makes a rapid second press restart the effect instead
        // of running two at once.
        StopCoroutine("pressEff_c");
        StartCoroutine("pressEff_c");
    }

    System.Collections.IEnumerator pressEff_c()
    {
        try
        {
            spr = transform.GetComponent<tk2dSprite>();
        }
        catch
        {
        }
        if (spr != null)
        {
            // The unpressed scale is captured once, on the first press. A press that arrives
            // mid-shrink still restores the true size rather than the shrunk 90%.
            if (initScale == Vector3.zero)
                initScale = spr.scale;
            finScale = spr.scale * 0.9f;
            spr.scale = finScale;
            yield return new WaitForSeconds(0.1f);
            spr.scale = initScale;
        }
    }
}
