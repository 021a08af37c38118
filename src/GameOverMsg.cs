/*
 * Shows a three-line game-over box and keeps a callback that dismiss() runs after hiding it. While
 * isUp is set, another show() only reactivates the box and keeps the first texts and callback;
 * dismiss() invokes the stored callback, so show() has to run before it.
 */
using UnityEngine;

public class GameOverMsg : MonoBehaviour {

    public tk2dTextMesh titleTextMesh;
    public tk2dTextMesh msgTextMesh;
    public tk2dTextMesh actionTextMesh;

    private System.Action callback;

    public bool isUp;

    public GameObject boxGameObject;
    public void show(string _title, string _msg, string _act, System.Action _callback) {
        boxGameObject.SetActive(true);
        if (isUp) return;
        isUp = true;

        titleTextMesh.text = _title;
        msgTextMesh.text = _msg;
        actionTextMesh.text = _act;

        callback = _callback;
    }

    public void dismiss()
    {
        boxGameObject.SetActive(false);
        isUp = false;
        callback();
    }
}
