/*
 * Handles the player's buttons and input. Escape must be pressed twice within two seconds to quit.
 * The info panel, hint menu and torches menu are mutually exclusive, and each one closes itself
 * after ten seconds. The A button, subscribed to controller.btn_a while this component is enabled,
 * either dismisses a sticky notification or toggles walking. The remaining handlers toggle VR mode
 * and the book, and hand game reset to the game manager.
 */
using UnityEngine;
using System.Collections;

public class Buttons : MonoBehaviour
{

    #region buildInFucs
    public Buttons() { }

    #region engage

    public tk2dSprite walkSprite;

    int bbht;

    #endregion

    #region a_buttonMechanic

    public GameObject infoWarn;

    #endregion

    #endregion

    #region registerBtnA_f

    /// <summary>
    /// bigBox is added to the shared btn_a event only while enabled; OnDisable removes it, so a
    /// disabled object gets no presses.
    /// </summary>
    public void OnEnable()
    {
        controller.btn_a += bigBox;
        
    }

    public void OnDisable()
    {
        controller.btn_a -= bigBox;
    }

    #endregion

    bool readyToQuit;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            backBtn();
        }
    }

    /// <summary>
    /// The first press arms readyToQuit and shows a notice. A second press before quitDil clears
    /// the flag two seconds later quits the application.
    /// </summary>
    void backBtn()
    {
        if (readyToQuit)
        {
            Application.Quit();
            Debug.Log("quit");
            return;
        }

        readyToQuit = true;
        Root.ins.notifier.notify("Press the button again to quit the game.", 2);

        StartCoroutine("quitDil"); 
    }

    IEnumerator quitDil ()
    {
        yield return new WaitForSeconds(2);
        readyToQuit = false;
    }

    #region bottombarFunc

    bool infoUp;

    /// <summary>
    /// Any other open panel is closed first. If info is already up, the method returns without
    /// restarting its ten-second timer.
    /// </summary>
    public void infoBtn()
    {
        if (hintMenuUp)
        {
            Root.ins.game.hintMenuC1.close();
            hintMenuUp = false;
        }

        if (torchesMenuUp)
        {
            Root.ins.game.torchesMenuC1.close();
            torchesMenuUp = false;
        }

        if (infoUp) { return; }
        
        infoUp = true;
        infoWarn.SetActive(true);
        // hintBtn and torchesBtn hide the info panel without stopping its timer, so an older timer
        // may still be pending. Stopping it first keeps that timer from closing the reopened panel
        // early.
        StopCoroutine("infoBtn_c");
        StartCoroutine("infoBtn_c");        
    }

    IEnumerator infoBtn_c()
    {
        yield return new WaitForSeconds(10);
        infoWarn.SetActive(false);
        infoUp = false;
    }

    bool hintMenuUp;

    public void hintBtn()
    {
        if (infoUp)
        {
            infoWarn.SetActive(false);
            infoUp = false;
        }

        if (torchesMenuUp)
        {
            Root.ins.game.torchesMenuC1.close();
            torchesMenuUp = false;
        }

        if (hintMenuUp) { return; }

        hintMenuUp = true;
        Root.ins.game.hintMenuC1.open();
        // This stop has the same purpose as for the info panel: infoBtn and torchesBtn close the
        // hint menu without stopping hintBtn_c.
        StopCoroutine("hintBtn_c");
        StartCoroutine("hintBtn_c");
    }

    IEnumerator hintBtn_c()
    {
        yield return new WaitForSeconds(10);
        Root.ins.game.hintMenuC1.close();
        hintMenuUp = false;
    }

    bool torchesMenuUp;

    public void torchesBtn()
    {
        if (infoUp)
        {
            infoWarn.SetActive(false);
            infoUp = false;
        }

        if (hintMenuUp)
        {
            Root.ins.game.hintMenuC1.close();
            hintMenuUp = false;
        }

        if (torchesMenuUp) { return; }
        
        torchesMenuUp = true;
        Root.ins.game.torchesMenuC1.open();
        // This stop keeps a torches timer left pending by infoBtn or hintBtn from closing the
        // freshly opened menu.
        StopCoroutine("torchesBtn_c");
        StartCoroutine("torchesBtn_c");
    }

    IEnumerator torchesBtn_c()
    {
        yield return new WaitForSeconds(10);
        Root.ins.game.torchesMenuC1.close();
        torchesMenuUp = false;
    }

    #endregion

    #region enableVR& walkTogle_f

    public void switchVR()
    {
        Root.ins.CB.VRModeEnabled = !Root.ins.CB.VRModeEnabled;
    }

    public void switchDistortion()
    {
        // this method is not supported anymore
    }
    public void resetPosition()
    {
        // this method is not supported anymore
    }

    /// <summary>
    /// Dismissing a sticky notification takes precedence and uses up the press. Otherwise walking
    /// is toggled, but only while the character is manually controlled and its legs are not jammed.
    /// </summary>
    public void bigBox()
    {
        if (Root.ins.notifier.stickyUp)
        {
            Root.ins.notifier.dismissSticky();
            return;
        }

        if (Root.ins.character.manuallyControlled && !Root.ins.character.legsJammed)
        {
            if (Root.ins.character.isWalking)
            {
                Root.ins.character.stopWalking();
            }
            else
            {
                Root.ins.character.walk();
            }
        }
    }

    public void switchBookVR()
    {
        // GameManager sets TapIsTrigger true only in the Cardboard setup, so in the GearVR setup
        // this handler does nothing.
        if (!Root.ins.CB.TapIsTrigger) { return; }
        switchBook();
    }

    public void switchBook()
    {
        TheBook book = Root.ins.book;
        if (!book.isOpened)
        {
            
            book.openBook();
        }
        else
        {
            book.closeBook();
        }
    }

    #endregion

    public void exitGame()
    {
        // GameManager.ResetGame refuses with a notice unless the character is in the corridor.
        Root.ins.game.ResetGame();
    }

    public void ffff()
    {
        // Passes the c1Hint item id to the in-app bridge's consume call.
        Root.ins.inApp.consume("c1Hint");
    }

}
