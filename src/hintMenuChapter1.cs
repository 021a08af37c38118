/*
 * Chapter 1 hint menu backed by the c1Hint in-app product. open() reads from PlayerPrefs whether
 * an unused hint is stored and shows a use or a buy prompt; action() then either marks the hint
 * read and shows it, or starts the purchase, and closes the menu. A purchase event stores an
 * unused hint and consumes the product. giveHint builds a localized message from the book's
 * nextPieceAt location and whether the book is already held, and hintMayHaveBeenUsed clears the
 * stored hint only after one was shown.
 */
using UnityEngine;

public class hintMenuChapter1 : MonoBehaviour {

    public GameObject elements;
    public tk2dTextMesh actionTextMesh;
    public tk2dTextMesh descriptionTextMesh;

    /// <summary>
    /// Mirrors the PlayerPrefs value read by open(); 1 means a hint is available.
    /// </summary>
    public int hintUnused=0;
	/// <summary>
	/// Set when a hint is shown, so hintMayHaveBeenUsed knows to clear the stored hint.
	/// </summary>
	public int hintRead = 0;
    public string hintReadSavedKey="C1HR";
    public string hintUnusedSavedKey = "C1HU";

    /// <summary>
    /// Localizer keys for the room names used in hint messages.
    /// </summary>
    private string inKidsroom="KidsRoom";
    private string inHospital = "Hospital";
    private string inStore = "StoreRoom";
    private string inBedroom = "BedRoom";
    private string inPianoroom = "PianoRoom";
    private string inWashroom = "Washroom";
    private string inStairs = "StairsArea";
    private string inUpStairs = "inUpStairs";


    /// <summary>
    /// The purchase handlers are subscribed only while this component is enabled.
    /// </summary>
    private void OnEnable()
    {
        InAppBridge.productPurchased += hintMayHaveBeenPurchased;
        InAppBridge.productPurchaseRestored += hintMayHaveBeenRestored;
    }

    private void OnDisable()
    {
        InAppBridge.productPurchased -= hintMayHaveBeenPurchased;
        InAppBridge.productPurchaseRestored -= hintMayHaveBeenRestored;
    }

    public void open()
    {
        elements.SetActive(true);
        // GetInt returns 0 when the key is absent, so with no saved value the buy prompt is shown.
        hintUnused=PlayerPrefs.GetInt(hintUnusedSavedKey);
        if (hintUnused == 1)
        {
            this.actionTextMesh.text = Localizer.getString("UseHint");
            this.descriptionTextMesh.text = Localizer.getString("UseHintDesc");
        }
        else
        {
            this.actionTextMesh.text = Localizer.getString("GetHint");
            this.descriptionTextMesh.text = Localizer.getString("GetHintDesc");
        }
    }

    public void close(){
        elements.SetActive(false);
    }

    public void action()
    {
        // Uses hintUnused from the last open() rather than reading PlayerPrefs again.
        if(hintUnused==1)
        {
			hintRead=1;
			// Showing the hint does not clear it; the stored value stays until hintMayHaveBeenUsed
			// runs.
			giveHint();
        }
        else
        {
            
            Root.ins.inApp.purchase("c1Hint");
        }

        close();
    }

    public void giveHint(){
		string pieceAt = Root.ins.book.nextPieceAt;
		print (pieceAt);
      
        // Each known location shows one popup; a value matching none of them shows nothing.
        if(pieceAt.Equals("washRoom")){
            Popup.Text(hintMsg(inWashroom));
        }

        if (pieceAt.Equals("kidsRoom")){
            Popup.Text(hintMsg(inKidsroom));
        }

        if (pieceAt.Equals("hospital")){
            Popup.Text(hintMsg(inHospital));
        }

        if (pieceAt.Equals("bedRoom")){
            Popup.Text(hintMsg(inBedroom));
        }
      
        if (pieceAt.Equals("store")){
            Popup.Text(hintMsg(inStore));
        }

        if (pieceAt.Equals("stairs"))
        {
            Popup.Text(hintMsg(inStairs));
        }

        if (pieceAt.Equals("pianoRoom")){
            Popup.Text(hintMsg(inPianoroom));
        }
        if (pieceAt.Equals("upStairs"))
        {
            // upStairs uses its own localized message instead of the hintMsg template.
            Popup.Text(Localizer.getString(inUpStairs));
        }
    }

	private string hintMsg(string where){
		// Without the book the result is, in localized form, HintBaseOneC1, Book, a comma,
		// HintBaseTwoC1, then the room, laid out as "{0} {1}, {2} {3}".
		string what = Root.ins.book.hasBook ? "PieceOfPaper" : "Book";
		string msg = string.Empty;
		msg = string.Format ("{0} {1}, {2} {3}", 
            Localizer.getString("HintBaseOneC1"),
            Localizer.getString(what),
            Localizer.getString("HintBaseTwoC1"),
            Localizer.getString(where)
            );
	
		return msg;
	}

    public void hintMayHaveBeenPurchased(InAppBridge.product productPurchased)
    {
        // The product is consumed after the hint is stored, so it can be bought again.
        if (productPurchased.key == "c1Hint")
        {
            Popup.Text(Localizer.getString("HintAdded"));
            PlayerPrefs.SetInt(hintUnusedSavedKey, 1);
            Root.ins.inApp.consume("c1Hint");
        }
    }

    public void hintMayHaveBeenRestored(InAppBridge.product productRestored)
    {
        if (productRestored.key == "c1Hint")
        {
            // A restore goes on only when the saved key, read through Root.ins.game.hintMenuC1,
            // already holds 1; otherwise a notice is shown and nothing changes.
            if (PlayerPrefs.GetInt(Root.ins.game.hintMenuC1.hintUnusedSavedKey) != 1)
            {
                Root.ins.notifier.notify("Something went wrong, Please try again after some time.", 5f);
                return;
            }
            Popup.Text(Localizer.getString("HintAdded"));
            PlayerPrefs.SetInt(hintUnusedSavedKey, 1);
            Root.ins.inApp.consume("c1Hint");
        }
    }

    public void hintMayHaveBeenUsed()
    {
        if(hintRead==1)
        {
            PlayerPrefs.SetInt(hintUnusedSavedKey, 0);
            hintRead = 0;
        }
    }

}
