/*
 * Holds chapter 2 session state and the flow around failing. At start it sets up ocMain, puts the
 * character at the last saved spawn point (or records the current position as one) and plays a
 * one-time intro. failed() stops and jams the character, resets an unfinished current event, moves
 * the character back to the saved spawn, restores health and shows the game-over box with replay
 * as its callback. saveSpawnPoint writes the position into DataManager's persistent data, which
 * failed() later reads back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameManagerC2 : MonoBehaviour {
    
    public Root root;
    public hintMenuChapter2 hintMenu;
    public Pool commonPool;
    public OCMain ocMain;
    public GameOverMsg gameOverMsg;
    public keyC2 key;
    public chamberBookmark currentChamber;
    public chamberBookmark corridorRef;
    public Transform hintMenuDefPos;
    public Transform hintMeneGoPos;
    public Transform hintMenuObj;

    public int diamondsCollected=0;

    public bool anubisDiamondCollected=false;

	void Awake(){
    }

	// Use this for initialization
	void Start () {
        ocMain.setUp(ocMain.curBlock);
        // A saved X of exactly 0 counts as no saved spawn; in that case the current position
        // becomes the spawn.
        if (DataManager.persistentData.lastSavedPosX != 0)
        {
            // Y is raised 0.1 above the saved value when placing the character.
            root.character.transform.position = new Vector3(DataManager.persistentData.lastSavedPosX, DataManager.persistentData.lastSavedPosY + .1f, DataManager.persistentData.lastSavedPosZ);
        }
        else
        {
            this.saveSpawnPoint(root.character.transform.position);
        }
        StartCoroutine("intro");
		AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter2,AnalyticsBridge.ev_Chapter2begin, string.Empty, 1L, AnalyticsBridge.Progression.Completed);
    }

	public void GoHome(){
		SceneManager.LoadScene("home");
	}

    public void preBuildCall(){
        RenderSettings.ambientLight = new Color(0,0,0,0.2f);
    }

	public void preFinalBuildCall(){
		root.CB.StereoScreenScale = 0.7f;
        GoogleAnalyticsV3.instance.dryRun = false;
	}

    private IEnumerator intro(){
        // The FirstTimeC2 key is written before the waits, so the intro is marked as seen even if
        // the scene is left during the two-second delay.
        if(!PlayerPrefs.HasKey("FirstTimeC2")){
            PlayerPrefs.SetInt("FirstTimeC2",1);
            yield return new WaitForSeconds(2f);
            root.notifier.stick(Localizer.getString("IntroOne"));
            yield return new WaitForSeconds(0.1f);
            root.notifier.stick(Localizer.getString("IntroTwo"));
        }
    }

   /// <summary>
   /// failedIn picks the chamber the hint menu is opened for; Key.none closes and hides the menu
   /// instead.
   /// </summary>
   public void failed(string _titleTxt = "You Died!", string _msgTxt = "", string _actTxt = "Try Again?",chamberBookmark.Key failedIn=0)
    {
        root.character.stopWalking();
        // legsJammed stays true until replay() clears it, which happens when the game-over box is
        // dismissed and runs its callback.
        root.character.legsJammed = true;
        print("You failed!!!!");
		// An event that has already completed is left alone; only one still in progress is reset.
		if(this.root.character.c2.currentEvent!=null && !this.root.character.c2.currentEvent.completed){
			this.root.character.c2.currentEvent.event_reset();
		}
        root.character.transform.position = new Vector3(DataManager.persistentData.lastSavedPosX, DataManager.persistentData.lastSavedPosY + .1f, DataManager.persistentData.lastSavedPosZ);
        this.root.character.setHealth(100);
        // replay is handed over as the callback that GameOverMsg.dismiss invokes.
        gameOverMsg.show(_titleTxt, _msgTxt, _actTxt, replay);

        // The hint menu object is moved to hintMeneGoPos, shown, and told which chamber was
        // failed.
        if(failedIn!=chamberBookmark.Key.none){
            Root.ins.gameC2.hintMenu.requestedChamberKey = failedIn;
            hintMenuObj.position = hintMeneGoPos.position;
            hintMenuObj.rotation = hintMeneGoPos.rotation;
            hintMenuObj.gameObject.SetActive(true);
            print (hintMenuObj.gameObject.activeSelf);
        }else{
            Root.ins.gameC2.hintMenu.close();
            hintMenuObj.gameObject.SetActive(false);
        }
    }

    public void replay(){
        root.character.legsJammed=false;
        Root.ins.gameC2.hintMenu.close();
        hintMenuObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Start also calls this when no spawn has been saved yet.
    /// </summary>
    public void saveSpawnPoint(Vector3 pos)
    {
        DataManager.persistentData.lastSavedPosX = pos.x;
        DataManager.persistentData.lastSavedPosY = pos.y;
        DataManager.persistentData.lastSavedPosZ = pos.z;
        DataManager.save();
    }

}
