/*
 * Shows a hint prompt that either spends a stored hint or starts a purchase of the c1Hint product.
 * The stored-hint state lives in PlayerPrefs under hintUnusedSavedKey, where 1 means a hint is
 * available. A purchase callback sets that flag and consumes the product, and open reads it to
 * choose the prompt text. giveHint picks the hint string from requestedChamberKey first, then from
 * the door state in the persistent data, then from the current chamber.
 */
using UnityEngine;
using System.Collections;

public class hintMenuChapter2 : MonoBehaviour {

	public GameObject elements;
	public tk2dTextMesh actionTextMesh;
	public tk2dTextMesh descriptionTextMesh;

	public int hintUnused;
	public int hintRead;
	public chamberBookmark.Key requestedChamberKey;
	public string hintReadSavedKey = "C1HR";
	public string hintUnusedSavedKey = "C1HU";

	void OnEnable () {
		InAppBridge.productPurchased += hintMayHaveBeenPurchased;
		InAppBridge.productPurchaseRestored += hintMayHaveBeenRestored;
	}
	
	void OnDisable () {
		InAppBridge.productPurchased -= hintMayHaveBeenPurchased;
		InAppBridge.productPurchaseRestored -= hintMayHaveBeenRestored;
	}

	public void open(){
		elements.SetActive(true);
		// Missing keys read as 0, so with nothing saved the menu offers to buy.
		hintUnused = PlayerPrefs.GetInt(hintUnusedSavedKey);
		if(hintUnused == 1){
			actionTextMesh.text = Localizer.getString ("UseHint");
			descriptionTextMesh.text = Localizer.getString ("UseHintDesc");
		}else{
			actionTextMesh.text = Localizer.getString ("GetHint");
			descriptionTextMesh.text = Localizer.getString ("GetHintDesc");
		}
		// Started by name, so the timer of an earlier open can be stopped by name. It closes the
		// prompt after 10 seconds if nothing is chosen.
		StopCoroutine("autoClose");
		StartCoroutine("autoClose");
	}

	IEnumerator autoClose(){
		yield return new WaitForSeconds(10);
		close();
	}

	public void close(){
		elements.SetActive(false);
	}

	public void action(){
		// Uses the value read by the last open, not a fresh PlayerPrefs read.
		if(hintUnused == 1){
			PlayerPrefs.SetInt( hintReadSavedKey, 0 );
			giveHint();
		}else{
			Root.ins.inApp.purchase("c1Hint");
		}
		close();
	}

	public void giveHint(){
		// A requested chamber other than the enum's zero value takes priority over the game state;
		// a key not listed here shows nothing but still returns.
		if (requestedChamberKey != default(chamberBookmark.Key)) {
			if (requestedChamberKey == chamberBookmark.Key.spider) { 
				Root.ins.notifier.stick(Localizer.getString ("SpiderChamberHint") ); 
			}else if (requestedChamberKey == chamberBookmark.Key.bat) { 
				Root.ins.notifier.stick(Localizer.getString ("BatChamberHint") ); 
			}else if (requestedChamberKey == chamberBookmark.Key.reptile) { 
				Root.ins.notifier.stick(Localizer.getString ("ReptileChamberHint") ); 
			}else if (requestedChamberKey == chamberBookmark.Key.snake) { 
				Root.ins.notifier.stick(Localizer.getString ("SnakeChamberHint") ); 
			}else if (requestedChamberKey == chamberBookmark.Key.valley) { 
				Root.ins.notifier.stick(Localizer.getString ("ValleyChamberHint") ); 
			}else if (requestedChamberKey == chamberBookmark.Key.anubis) { 
				Root.ins.notifier.stick(Localizer.getString ("AnubisChamberHint") ); 
			}else if (requestedChamberKey == chamberBookmark.Key.king) { 
				Root.ins.notifier.stick(Localizer.getString ("KingChamberHint") ); 
			}
			return;
		}
		// The door hint applies while the key is unlocked but not yet collected.
		if (!DataManager.persistentData.keyC2Collected && DataManager.persistentData.keyC2Unlocked) {
			Root.ins.notifier.stick(Localizer.getString ("DoorsChamberHint") );
			return;
		}
		// In the corridor no hint is shown.
		if (Root.ins.gameC2.currentChamber.key == chamberBookmark.Key.corridor) { 
		}else if (Root.ins.gameC2.currentChamber.key== chamberBookmark.Key.spider) { 
			Root.ins.notifier.stick(Localizer.getString ("SpiderChamberHint") ); 
		}else if (Root.ins.gameC2.currentChamber.key== chamberBookmark.Key.bat) { 
			Root.ins.notifier.stick(Localizer.getString ("BatChamberHint") ); 
		}else if (Root.ins.gameC2.currentChamber.key== chamberBookmark.Key.reptile) { 
			Root.ins.notifier.stick(Localizer.getString ("ReptileChamberHint") ); 
		}else if (Root.ins.gameC2.currentChamber.key== chamberBookmark.Key.snake) { 
			Root.ins.notifier.stick(Localizer.getString ("SnakeChamberHint") ); 
		}else if (Root.ins.gameC2.currentChamber.key== chamberBookmark.Key.valley) { 
			Root.ins.notifier.stick(Localizer.getString ("ValleyChamberHint") ); 
		}else if (Root.ins.gameC2.currentChamber.key== chamberBookmark.Key.anubis) { 
			Root.ins.notifier.stick(Localizer.getString ("AnubisChamberHint") ); 
		}else if (Root.ins.gameC2.currentChamber.key== chamberBookmark.Key.king) { 
			Root.ins.notifier.stick(Localizer.getString ("KingChamberHint") ); 
		}
	}

	public void hintMayHaveBeenPurchased(InAppBridge.product productPurchased){
		if( productPurchased.key == "c1Hint") {
			Root.ins.notifier.stick(Localizer.getString ("HintAdded"));
			PlayerPrefs.SetInt( hintUnusedSavedKey, 1 );
			// The flag is set to 1, not incremented, so buying twice still leaves only one stored
			// hint.
			Root.ins.inApp.consume("c1Hint");
		}
	}

	public void hintMayHaveBeenRestored(InAppBridge.product productRestored){
		if(productRestored.key == "c1Hint") {
			// Re-grants only if the flag read under the hintMenuC1 key is already 1; otherwise it
			// posts a notice and stops.
			if( PlayerPrefs.GetInt( Root.ins.game.hintMenuC1.hintUnusedSavedKey) != 1){
				Root.ins.notifier.notify("Something went wrong, Please try again after some time.", 5);
				return;
			}
			Root.ins.notifier.stick(Localizer.getString ("HintAdded"));
			PlayerPrefs.SetInt( hintUnusedSavedKey, 1 );
			Root.ins.inApp.consume("c1Hint");
		}
	}

	public void hintMayHaveBeenUsed(){
		// Clears a stored hint: when the unused flag is 1 it is set to 0, and hintRead, which only
		// holds the value read, ends at 0.
		hintRead = PlayerPrefs.GetInt( hintUnusedSavedKey);
		if(hintRead == 1){
			PlayerPrefs.SetInt( hintUnusedSavedKey, 0 );
			hintRead = 0;
		}
	}
}
