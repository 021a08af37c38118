/*
 * Runs the chapter-one session. Awake records the first launch in PlayerPrefs. Start fades in from
 * black, starts thunder and ambient audio, queries the in-app inventory and shows the intro
 * popups. SetUpHirarchy and SetUpForGVR reparent the head and switch GUI and input for the chosen
 * platform. Rounds gate the story events: getEventPermission allows only the current round's
 * events, and nxtRound advances once every required event is complete, stopping the old events and
 * setting up the new ones through SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

    #region generalPers

    /// <summary>
    /// gameSetup decides which branch SetUpHirarchy applies; SetUpForGVR forces it to GearVR.
    /// </summary>
    public enum GameSetup { Cardboard, GearVR}
    public GameSetup gameSetup = GameSetup.Cardboard;
    public Transform e_head;
    public Transform e_head_cb;
    public Transform e_head_gvr;
    public GameObject e_bigbox;
    public LayerMask e_layerMask;
    /// <summary>
    /// SetUpHirarchy assigns this mask as the main camera's culling mask.
    /// </summary>
    public LayerMask e_layerMaskNothing;

    public bool firstTime;

    public CorridorEventsManager corridorEvents;
    
    public Event_Exorcism ev_exo;
    public Event_Bathtub02 ev_br2;
    public rotator guiRotator;
    public GameObject VRGUI;
    public GameObject TouchGUI;

    public Transform VRHead;
    public Transform TouchHead;
    public Transform GearVRHead;

    public GameObject gazePointer;
    public GameObject goBox;

    public hintMenuChapter1 hintMenuC1;
    public torchMenuChapter1 torchesMenuC1;

    public Camera[] cams;

    #endregion

    #region gameStory & events
    public Transform blackCam;
    public Transform mainCam;

    public tk2dSprite blackSprite;

    /// <summary>
    /// fgl_b is set only by flickrGlobalLight and never cleared in this class, so once the flicker
    /// loop starts it runs for the object's lifetime.
    /// </summary>
    bool fgl_b;

    #endregion

    /// <summary>
    /// Forces the GearVR setup. It puts e_head under e_head_gvr and the character's head under
    /// e_head, hides e_bigbox, and turns off VR mode, tap-as-trigger and the alignment marker.
    /// </summary>
    void SetUpForGVR()
    {
        gameSetup = GameSetup.GearVR;

        e_head.SetParent(e_head_gvr);
        Root.ins.character.c1.head.transform.SetParent(e_head);

        e_bigbox.SetActive(false);
        Root.ins.CB.VRModeEnabled = false;


        Root.ins.character.c1.head.stored = GearVRHead;

        Root.ins.CB.TapIsTrigger = false;
        Root.ins.CB.EnableAlignmentMarker = false;


        gazePointer.SetActive(true);
        TouchGUI.SetActive(false);
        VRGUI.SetActive(true);

        Root.ins.character.c1.head.stored = Root.ins.CB.transform.GetChild(0);
        Root.ins.character.c1.head.rotatingHead = e_head;

        // SetParent keeps the world pose by default. Zeroing the local position and rotation
        // afterwards snaps e_head exactly onto its new parent.
        e_head.localPosition = Vector3.zero;
        e_head.localEulerAngles = Vector3.zero;

        print("modify characterHead");
    }

    /// <summary>
    /// Both branches reparent e_head and switch the GUI to the gaze pointer and VR GUI. Cardboard
    /// shows e_bigbox and turns tap-as-trigger on; GearVR hides e_bigbox and turns it off.
    /// </summary>
    void SetUpHirarchy()
    {
        if(gameSetup == GameSetup.Cardboard)
        {
            e_head.SetParent(e_head_cb);

            e_bigbox.SetActive(true);
            Root.ins.CB.VRModeEnabled = true;


            Root.ins.character.c1.head.stored = VRHead;
            Root.ins.CB.TapIsTrigger = true;

            Root.ins.CB.EnableAlignmentMarker = true;
            gazePointer.SetActive(true);
            TouchGUI.SetActive(false);
            VRGUI.SetActive(true);

            Root.ins.character.c1.head.stored = e_head;

            Root.ins.character.c1.head.rotatingHead = e_head;
        }
        if (gameSetup == GameSetup.GearVR)
        {
            e_head.SetParent(e_head_gvr);

            e_bigbox.SetActive(false);
            Root.ins.CB.VRModeEnabled = false;

            Root.ins.character.c1.head.stored = GearVRHead;

            Root.ins.CB.TapIsTrigger = false;
            Root.ins.CB.EnableAlignmentMarker = false;
            gazePointer.SetActive(true);
            TouchGUI.SetActive(false);
            VRGUI.SetActive(true);

            Root.ins.character.c1.head.stored = e_head;

            Root.ins.character.c1.head.rotatingHead = e_head;
        }

        e_head.localPosition = Vector3.zero;
        e_head.localEulerAngles = Vector3.zero;

        mainCam.GetComponent<Camera>().cullingMask = e_layerMaskNothing;
    }


    void Awake()
    {
        // Only the presence of the key matters. The first launch writes it, so every later launch
        // gets firstTime false. Awake runs before Start, so the flag is ready when Start picks the
        // popup.
        if (PlayerPrefs.HasKey("FirstTime")) { firstTime = false; }
        else
        {
            firstTime = true;
            PlayerPrefs.SetInt("FirstTime", 1);
        }
    }

    public void Start()
    {
        // A percentage of 100 gives a final alpha of 0, so the black overlay fades to fully
        // transparent.
        StartCoroutine(setBrightness(100));
        AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter1, AnalyticsBridge.ev_Chapter1begin, string.Empty, 1, AnalyticsBridge.Progression.Completed);

        // These checks avoid restarting thunder or audio that is already running.
        if (!Root.ins.thunder.eventRunning)
        {
            Root.ins.thunder.StartEvent();
        }
		// The bridge is looked up at runtime. If the scene has none, the inventory query is
		// skipped.
		Root.ins.inApp = GameObject.FindObjectOfType<InAppBridge>();
		if (Root.ins.inApp != null)
		{
			Root.ins.inApp.initialRestoreDone = false;
			Root.ins.inApp.queryInventory();	
		}

		if (!Root.ins.musicPlayer.ambientSounds.isPlaying)
		{
			Root.ins.musicPlayer.ambientSounds.Play();
		}

		if (!Root.ins.musicPlayer.randomBG.play)
		{
			Root.ins.musicPlayer.randomBG.begin(0);
		}

		if (Root.ins.musicPlayer.backgroundMusic.isPlaying) { Root.ins.musicPlayer.stopMusic(); }

        if (firstTime)
        {
            Popup.Text(Localizer.getString("introOneC1"));
        }

        // Any reported joystick name selects the gamepad popup; otherwise the second intro text is
        // shown.
        if (Input.GetJoystickNames().Length != 0)
        {
            Popup.Text(Localizer.getString("GamepadEnabled"));
        }
        else
        {
            Popup.Text(Localizer.getString("introTwoC1"));
        }
    }

    public void GoHome()
    {
        SceneManager.LoadScene("home");
    }

    IEnumerator startGearVR()
    {
        Root.ins.character.c1.head.stored = GearVRHead;
        yield return new WaitForSeconds(0.5f);
        mainCam.gameObject.SetActive(true);
        VRGUI.SetActive(true);

        Root.ins.notifier.stick("Press the button on your right to control the movement");
        Root.ins.notifier.stick("You're trapped in a haunted house, The only way to escape is by getting rid of the evil spirit. \nThere's a book of exorsicm hidden somewhere, find it!");
    }

    IEnumerator activateCamera()
    {
        Root.ins.gui.switchPanel(4);

        yield return new WaitForSeconds(1f);

        if (!Root.ins.thunder.eventRunning)
        {
            Root.ins.thunder.StartEvent();
        }

        if (!Root.ins.musicPlayer.randomBG.play)
        {
            Root.ins.musicPlayer.randomBG.begin(0);
        }

        if (Root.ins.musicPlayer.backgroundMusic.isPlaying) { Root.ins.musicPlayer.stopMusic(); }

        mainCam.gameObject.SetActive(true);
        Root.ins.notifier.stick("You're trapped in a haunted house, The only way to escape is by getting rid of the evil spirit. \nThere's a book of exorsicm hidden somewhere, find it!");
        Root.ins.notifier.stick("Move the trigger on your left to control the movement");
    }

    /// <summary>
    /// Fades blackSprite's alpha from 1 toward 1 - percentage/100 in 60 steps about 0.02 s apart.
    /// For 100 percent, step 30 gives alpha 0.5 and step 60 gives exactly 0. Because i starts at 1,
    /// the first frame is already below full black.
    /// </summary>
    IEnumerator setBrightness(int percentage)
    {
        float steps = 60f;

        float finAlpha = 1 - (percentage / 100f);

        for (int i = 1; i < steps + 1; i++)
        {
            float alpha = Mathf.Lerp(1f, finAlpha, i / steps);
            blackSprite.color = new Color(0, 0, 0, alpha);

            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// This differs from resetGame, which resets rounds. Here the character stops walking, VR input
    /// is turned off and the main camera is hidden before the GUI panel switches.
    /// </summary>
    public void ResetGame()
    {
        // A reset is allowed only from the corridor.
        if (Root.ins.character.c1.currentRoom != Root.roomName.corridor)
        {
            Root.ins.notifier.notify("you need to get out of the room first.", 4);
            return;
        }

        Root.ins.character.stopWalking();
        Root.ins.CB.VRModeEnabled = false;
        Root.ins.CB.TapIsTrigger = false;
        Root.ins.CB.EnableAlignmentMarker = false;

        mainCam.gameObject.SetActive(false);

        Root.ins.gui.switchPanel(1);
    }

    public void flickrGlobalLight()
    {
        // The guard keeps a second call from starting a second flicker coroutine.
        if (fgl_b) { return; }

        fgl_b = true;
        StartCoroutine("fgl_c");
    }

    IEnumerator fgl_c()
    {
        while (fgl_b)
        {
            // Each pass sets a grey ambient level between 0 and 0.3 and holds it for 0.1 to 0.3
            // seconds.
            float reduc = Random.Range(0, 0.3f);
            RenderSettings.ambientLight = new Color(reduc, reduc, reduc, 1);
            yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
        }

    }

    /// <summary>
    /// blackout makes this sprite opaque black and RecBlackout makes it fully transparent. It is
    /// separate from blackSprite, which the fade uses.
    /// </summary>
    public tk2dSprite blackoutSprite;

    public void blackout()
    {
        blackoutSprite.color = Color.black;
    }

    public void RecBlackout()
    {
        blackoutSprite.color = new Color(0, 0, 0, 0);
    }

    /// <summary>
    /// allowedEvents get SetupEvent when their round is entered, and they are the only events
    /// getEventPermission approves. requiredEvents must all be complete before nxtRound advances.
    /// toStopEvents get StopEvent when the round is left.
    /// </summary>
    [System.Serializable]
    public class round
    {
        public Transform[] allowedEvents;
        public EventHelper[] requiredEvents;
        public Transform[] toStopEvents;
    }

    public round[] rounds;

    public int currentRound = 0;

    public Transform[] se;

    /// <summary>
    /// Yielding null puts the change off to the next frame. Setting round - 1 and then taking the
    /// shortcut advance lands on the requested round: setRound(3) sets index 2, stops its
    /// toStopEvents, steps to 3 and sets up round 3's allowed events.
    /// </summary>
    IEnumerator setRound(int round)
    {
        yield return null;
        currentRound = round - 1;
        nxtRound(true);
    }

    /// <summary>
    /// For example, with currentRound 0 and all required events complete, round 0's toStopEvents
    /// are stopped, the index becomes 1 and round 1's allowed events are set up. On the last round
    /// the index stays put, so its allowed events receive SetupEvent again. The alert sound plays
    /// on every call, whether or not the round advanced.
    /// </summary>
    public void nxtRound(bool shortcut = false)
    {
        bool canAdvance = true;
        if (!shortcut)
        {
            foreach (EventHelper e in rounds[currentRound].requiredEvents)
            {
                if (!e.eventCompleted)
                {
                    canAdvance = false;
                }
            }
        }


        if (canAdvance)
        {
            foreach (Transform t in rounds[currentRound].toStopEvents)
            {
                // By default SendMessage logs an error when no component on the target has a
                // matching method, so every listed transform needs StopEvent, and every allowed
                // one needs SetupEvent.
                t.SendMessage("StopEvent");
            }

            if (currentRound < rounds.Length - 1)
            {
                currentRound++;
            }


            foreach (Transform t in rounds[currentRound].allowedEvents)
            {
                t.SendMessage("SetupEvent");
            }
        }

        Root.ins.musicPlayer.alert(Root.ins.sfxLib.looped);

    }

    /// <summary>
    /// Stops every event in se and clears its completion flag, then returns to round 0 without
    /// setting up that round's events.
    /// </summary>
    public void resetGame()
    {
        foreach (Transform t in se)
        {
            t.SendMessage("StopEvent");

            // GetComponent returns null on a transform without EventHelper, and the empty catch
            // swallows the resulting exception, so such entries are only stopped.
            try
            {
                t.GetComponent<EventHelper>().eventCompleted = false;
            }
            catch { }
        }

        currentRound = 0;
    }

    public bool getEventPermission(Transform eventTransform)
    {

        // The LINQ Contains call checks membership in the current round's allowedEvents array.
        if (rounds[currentRound].allowedEvents.Contains(eventTransform))
        {
            return true;
        }

        return false;
    }

}    
