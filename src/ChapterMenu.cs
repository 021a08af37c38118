/*
 * Gates chapter loading behind unlock flags in the persistent data and offers a purchase prompt
 * for locked chapters. RequestChapter either loads a chapter after a fade to black or fills in the
 * buy menu and shows it for 15 seconds. PurchaseRequestedChapter then buys the product for the
 * chapter last requested. Purchase and restore callbacks are subscribed only while the menu is
 * enabled; they set the matching unlock flag and save.
 */
using UnityEngine;
using System.Collections;

public class ChapterMenu : MonoBehaviour {

	public GameObject buyMenu;
	public tk2dTextMesh buyMenuTextMesh;
	public int requestedChapter;

	public Transform loadingScreen;

	void OnEnable () {
		InAppBridge.productPurchased += chapterMayHaveBeenPurchased;
		InAppBridge.productPurchaseRestored += chapterMayHaveBeenRestored;
	}
	
	void OnDisable () {
		InAppBridge.productPurchased -= chapterMayHaveBeenPurchased;
		InAppBridge.productPurchaseRestored -= chapterMayHaveBeenRestored;
	}

	void Start(){
		// Chapter 3 is also unlocked by the chapter-two chest flag or by any stored event whose
		// key is ev_final, and each match saves again.
		if(!DataManager.persistentData.Chapter3Unlocked){
			if(DataManager.persistentData.c2ChestCollected){
				UnlockChapter(3);
			}
			for( int i = 0; i < DataManager.persistentData.eventsInfo.Count; i++ ){
				if(DataManager.persistentData.eventsInfo[i].key.Equals("ev_final")){
					UnlockChapter(3);
				}
			}
		}
	}
	
	public void RequestChapter(int i){
		requestedChapter = i;
		// Chapter 1 needs no unlock, and any number outside 1–3 only writes an error into the buy
		// menu text without showing the menu.
		switch(requestedChapter){
		case 1:
			StartCoroutine(LoadChapter(1));
			break;
		case 2:
			if(DataManager.persistentData.Chapter2Unlocked){
				StartCoroutine(LoadChapter(2));
			}else{
				StartCoroutine("openBuyMenu");
			}
			break;
		case 3:
			if(DataManager.persistentData.Chapter3Unlocked){
				StartCoroutine(LoadChapter(3));
			}else{
				StartCoroutine("openBuyMenu");
			}
			break;
		default:
			buyMenuTextMesh.text = "Failed to load!";
			break;
		}
	}

	IEnumerator openBuyMenu(){
		switch(requestedChapter){
		case 2:
			buyMenuTextMesh.text = "Either complete 'Horror House' to unlock Or directly purchase from below button";
			break;
		case 3:
			buyMenuTextMesh.text = "Kill the Anubis from The Pyramid to unlock Or directly purchase to play now!";
			break;
		default:
			buyMenuTextMesh.text = "Something went wrong!";
			break;
		}
		buyMenu.SetActive(true);
		yield return new WaitForSeconds(15);
		buyMenu.SetActive(false);
	}
	
	IEnumerator closeBuyMenu(){
		yield return new WaitForSeconds(1.0f);
		buyMenu.SetActive(false);
	}

	public void PurchaseRequestedChapter(){
		switch(requestedChapter){
		case 2:
			Root.ins.inApp.purchase("Chapter2");
			break;
		case 3:
			Root.ins.inApp.purchase("Chapter3");
			break;
		default:
			break;
		}
	}

	void UnlockChapter(int index){
		switch(index){
		case 2:
			DataManager.persistentData.Chapter2Unlocked = true;
			break;
		case 3:
			DataManager.persistentData.Chapter3Unlocked = true;
			break;
		default:
			break;
		}
		DataManager.save();
	}
	
	public IEnumerator LoadChapter(int index){
		
		// The fade runs alongside this wait, taking 11 steps of 0.02 s (about 0.22 s), well inside
		// the 2 s before the scene loads; an index of 3 loads the scene chapter3.
		StartCoroutine("showLoadingScreen");
		yield return new WaitForSeconds(2);
		string levelname = "chapter"+index;
		UnityEngine.SceneManagement.SceneManager.LoadScene(levelname);
	}
	
	IEnumerator showLoadingScreen(){
		loadingScreen.gameObject.SetActive(true);
		tk2dSprite sp = loadingScreen.GetChild(0).GetComponent<tk2dSprite>();
		Color endColor = new Color(0,0,0,1);
		Color startColor = new Color(0,0,0,0);
		for(int i = 0; i < 11; i++){
			// Alpha goes 0, 0.1, … 1.0, so the sprite is fully black before the second child is
			// shown.
			sp.color = Color.Lerp(startColor, endColor, i/10f); 
			yield return new WaitForSeconds(0.02f);
		}
		loadingScreen.GetChild(1).gameObject.SetActive(true);
	}
	
	public void chapterMayHaveBeenPurchased(InAppBridge.product product){
		if(product.key == "Chapter2") {
			UnlockChapter(2);
		}
		if(product.key == "Chapter3") {
			UnlockChapter(3);
		}
		// The buy menu closes after 1 s on any purchase, even one of another product, while
		// restores leave it open.
		StartCoroutine("closeBuyMenu");
	}
	
	public void chapterMayHaveBeenRestored(InAppBridge.product product){
		if(product.key == "Chapter2") {
			UnlockChapter(2);
		}
		if(product.key == "Chapter3") {
			UnlockChapter(3);
		}
	}
}
