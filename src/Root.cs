/*
 * Central registry: Awake publishes this component as the static Root.ins, through which other
 * classes reach the shared managers assigned in the inspector, such as the notifier, audio,
 * animations and game managers. Awake also derives nw from the frame rate fr. Start turns VR mode
 * on and finds the in-app bridge in the scene.
 */
using UnityEngine;
using UnityEngine.VR;






using System.Xml.Serialization;




using UnityEngine.Sprites;

public class Root : MonoBehaviour {
	public static Root ins;
	public Cardboard CB;
	public StereoController CB_SC;
	public touchLook TH;
	public InAppBridge inApp;

	// inro
	public Character character;
	public Buttons buttons;
	public bossGhost boss;

	public TheBook book;
    public GameManagerHome gameHome;
    public GameManager game;
	public GameManagerC2 gameC2;
	public GameManagerC3 gameC3;
	public GUIPanelManager gui;
    public MusicController musicPlayer;
    public ReleaseNotesManager releaseNotes;

	public TimeMachine timeMachine;
    public controller gameController;
	public AudioController audioController;
    public AudioLibrary sfxLib;
    public AnimationsLibrary animations;
    public Toolkit toolkit;
    public Notifier notifier;
	[HideInInspector]
	public float nw; // while delay

	


	public Event_Window thunder;
    public Transform blackHole;


	[HideInInspector]
	public float fr = 60f;

	public enum roomName
	{
		corridor,//0
		kids,//1
		hospital,//2
		room1,//3
		room2,//4
		bedroom,//5
		bathroom,//6
		store,//7
		exo//8
	};



    void Awake()
    {
        ins = GetComponent<Root>();
        // nw = 1 / fr, so with the default fr of 60 it is about 0.0167 s.
        nw = 1 / fr;
    }

    void Start()
    {
        CB.VRModeEnabled = true;
		// inapp
		inApp = FindObjectOfType<InAppBridge> ();

    }
}
