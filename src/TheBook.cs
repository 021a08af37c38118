using UnityEngine;

/// <summary>
/// The book of exorcism and its pieces. nextPieceAt starts as the room of the book and then names
/// the room of each piece in piecesAt, in the order they are found.
/// </summary>
public class TheBook : MonoBehaviour {

	public bool isOpened;
	public bool hasBook;
	public bool allPiecesFound;
	public string nextPieceAt;
	public string[] piecesAt;
	public tk2dTextMesh triggerText;
	public GameObject mesh;

	private int piecesFound;

	/// <summary>
	/// Called by the scene event where the book lies: the book goes to the player's bookTarget,
	/// closed. A hint read for it is spent.
	/// </summary>
	public void bookFound() {
		Root.ins.game.hintMenuC1.hintMayHaveBeenUsed();
		hasBook = true;
		transform.SetParent(Root.ins.character.c1.bookTarget);
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		triggerText.gameObject.SetActive(false);
		mesh.SetActive(false);
		nextPieceAt = piecesAt[0];
		AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter1, AnalyticsBridge.ev_Chapter1BookFound, string.Empty, 1L, AnalyticsBridge.Progression.Completed);
	}

	/// <summary>
	/// Called by the scene event of a piece, which is then hidden. The last piece completes the
	/// book. A hint read for it is spent.
	/// </summary>
	public void pieceFound(GameObject piece) {
		Root.ins.game.hintMenuC1.hintMayHaveBeenUsed();
		piece.SetActive(false);
		piecesFound++;
		if (piecesFound < piecesAt.Length) {
			nextPieceAt = piecesAt[piecesFound];
			return;
		}
		allPiecesFound = true;
		AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter1, AnalyticsBridge.ev_Chapter1BookCompleted, string.Empty, 1L, AnalyticsBridge.Progression.Completed);
	}

	/// <summary>
	/// Only a held book opens and closes; once placed on the exorcism table it stays there.
	/// </summary>
	public void openBook() {
		if (!hasBook) return;
		isOpened = true;
		mesh.SetActive(true);
		Root.ins.character.c1.head.look("book");
	}

	public void closeBook() {
		if (!hasBook) return;
		isOpened = false;
		mesh.SetActive(false);
	}
}
