/*
 * Shows one modal popup at a time, holding either a text message or a borrowed GameObject, through
 * the static Text and Object calls on the single instance set in Awake. While a popup is up, new
 * requests are queued in pendingCalls, except a request that repeats what is already shown.
 * pop_ins animates the panel in and, one second later, hooks dismiss onto the controller's A
 * button. Dismissing unhooks it, animates the panel out and returns a borrowed object to its saved
 * parent, position, rotation and active state. It then shows the oldest pending request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup : MonoBehaviour
{
	public class PendingPopup
	{
		public GameObject game_object;
		public string msg;

		public PendingPopup(GameObject _game_object)
		{
			game_object = _game_object;
		}

		public PendingPopup(string _msg)
		{
			msg = _msg;
		}
	}
    
	/// <summary>
	/// Set in Awake; the static calls fail with a null reference if made before any Popup has
	/// woken.
	/// </summary>
	public static Popup instance;
	public Transform elements;
	public tk2dTextMesh msgTextMesh;
	public GameObject textElements;
	private GameObject goUp;
	private GameObject goUpOriginalParent;
	private Vector3 goUpOriginalPos,goUpOriginalRot;
	private bool goUpOriginallyActive;
	private bool popupUp;
	List<PendingPopup> pendingCalls = new List<PendingPopup>();
	void Awake()
	{
		instance = this;
	}

	public static void Text(string txt)
	{
		instance.Text_instance (txt);
	}

	public void Text_instance(string txt)
	{
		if (instance.popupUp)
		{
			// A repeat of the text already on screen is dropped rather than queued; the object
			// path below does the same for the object already shown.
			if (txt.Equals (instance.msgTextMesh.text))
			{
				return;
			}
			instance.pendingCalls.Add (new PendingPopup (txt));
			return;
		}
		instance.pop_ins (txt);
	}

	public static void Object(GameObject obj)
	{
		instance.Object_instance (obj);
	}
	
	public void Object_instance(GameObject obj)
	{
		if (instance.popupUp)
		{
			if (obj == instance.goUp)
			{
				return;
			}
			instance.pendingCalls.Add (new PendingPopup (obj));
			return;
		}
		instance.pop_ins (null, obj);
	}

    void pop_ins(string msg="", GameObject go=null)
    {

        popupUp = true;
        elements.gameObject.SetActive(true);
		if (!string.IsNullOrEmpty (msg))
		{
			textElements.SetActive (true);
			msgTextMesh.text = msg;
		}

		if (go != null)
		{
			goUp = go;
			try
			{
				// An object with no parent throws here, and the empty catch leaves
				// goUpOriginalParent as it was, which is null after any dismiss.
				goUpOriginalParent = goUp.transform.parent.gameObject;
			}
			catch{}

			goUpOriginalPos = goUp.transform.localPosition;
			goUpOriginalRot = goUp.transform.localEulerAngles;
			goUpOriginallyActive = goUp.activeSelf;
			goUp.SetActive (true);
			goUp.transform.SetParent (elements);
			goUp.transform.localPosition = Vector3.zero;
			goUp.transform.localEulerAngles = Vector3.zero;
		}


        AnimationsLibrary.ins.move(elements.transform, new Vector3(0, -0.05f, 0), Vector3.zero, 0.5f, true,
                                   AnimationsLibrary.ins.easeOut);
        AnimationsLibrary.ins.rotate(elements.transform, new Vector3(45, 0, 0), new Vector3(10, 0, 0), 1, true,
                                   AnimationsLibrary.ins.easeOut);
        StartCoroutine("subscribeToDismissBtn");
    }

    IEnumerator subscribeToDismissBtn()
    {
        // Waiting one second, the length of the rotate-in, means button presses during the opening
        // animation do not dismiss.
        yield return new WaitForSeconds(1);
        controller.btn_a += dismiss;
    }


    public void dismiss()
    {

        StartCoroutine("disniss_c");
    }

    IEnumerator disniss_c()
    {
        // Unsubscribed first, so further presses during the close do not start another close.
        controller.btn_a -= dismiss;
        AnimationsLibrary.ins.move(elements.transform, Vector3.zero, new Vector3(0f, -0.05f, 0), 0.2f,
                                   true, AnimationsLibrary.ins.easeIn);
        yield return new WaitForSeconds(0.2f);
		if (goUp != null)
		{
			try
			{

				// A null saved parent throws here, and the catch detaches the object to the scene
				// root instead.
				goUp.transform.SetParent (goUpOriginalParent.transform);
			}
			catch
			{
				// if parent went null, set parent to null
				goUp.transform.SetParent(null);
			}
			goUp.SetActive (goUpOriginallyActive);

			goUp.transform.localPosition = goUpOriginalPos;
			goUp.transform.localEulerAngles = goUpOriginalRot;
			goUp = null;
			goUpOriginalParent = null;
			goUpOriginallyActive = true;
		}

		textElements.SetActive (false);
        elements.gameObject.SetActive(false);
        // Cleared before processPendings, so the next pop_ins shows at once rather than being
        // queued.
        popupUp = false;
		processPendings ();
    }

	/// <summary>
	/// An entry with a message becomes a text popup; an entry with neither a message nor a live
	/// object (destroyed since it was queued) is discarded, and the next entry is tried
	/// recursively.
	/// </summary>
	void processPendings()
	{
		if (pendingCalls.Count > 0)
		{
			string tempString = pendingCalls[0].msg;
			if (!string.IsNullOrEmpty (tempString))
			{
				pendingCalls.RemoveAt (0);
				pop_ins (tempString);
				return;
			}

			GameObject tempGo = pendingCalls[0].game_object;
			pendingCalls.RemoveAt (0);
			if (tempGo != null)
			{
				pop_ins (null, tempGo);
			}
			else
			{
				processPendings ();
			}
		}
	}
}
