/*
 * Plays the release notes once per version. show compares the version saved in PlayerPrefs with
 * currentVersion and either raises rNotesOver at once or steps through notes and raises it
 * afterwards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class ReleaseNotesManager : MonoBehaviour
{
	private string VersionPpKey = "VersionPpKey";
	private string currentVersion = "v14b5";

	public static event Action rNotesOver;

	[Serializable]
	public class Note
	{
		public string description;
		public float notificationTime = 2f;
		public float additionalTime;
		public UnityEvent function;
	}

	public Note[] notes;

	public void show()
	{
		if (PlayerPrefs.HasKey (VersionPpKey) && PlayerPrefs.GetString (VersionPpKey).Equals (currentVersion))
		{
			if (rNotesOver != null)
				rNotesOver ();
			return;
		}
		StartCoroutine ("show_c");
	}

	private IEnumerator show_c()
	{
		// The version is saved before the notes play, so leaving partway still marks them as seen.
		PlayerPrefs.SetString (VersionPpKey, currentVersion);
		for (int i = 0; i < notes.Length; i ++)
		{
			if (!string.IsNullOrEmpty (notes[i].description))
			{
				Root.ins.notifier.notify (notes [i].description, notes [i].notificationTime);
			}
			if (notes[i].function != null)
				notes[i].function.Invoke ();
			// Each note waits its notification time plus additionalTime, for example 2 + 1 = 3 s,
			// before the next; a note with no description only invokes its function and waits.
			float waitTime = notes[i].notificationTime + notes [i].additionalTime;
			yield return new WaitForSeconds (waitTime);
		}
		if (rNotesOver != null)
			rNotesOver ();
	}
}
