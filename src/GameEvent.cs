using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A chamber as a row of stages. Moving forward runs the next stage's action; on load a saved
/// stage runs its setup instead. The stage reached is saved under info.key.
/// </summary>
public class GameEvent : MonoBehaviour {

	[System.Serializable]
	public class Info {
		public string key;
		/// <summary>
		/// Index of the stage reached; -1 before the chamber starts.
		/// </summary>
		public int stage = -1;
	}

	[System.Serializable]
	public class Stage {
		public UnityEvent setup = new UnityEvent();
		public UnityEvent action = new UnityEvent();
	}

	public Info info;
	public Stage[] stages;
	public GameObject[] triggers;
	/// <summary>
	/// The chamber's own reset, called by event_reset.
	/// </summary>
	public UnityEvent onReset = new UnityEvent();
	public bool completed;

	void Start() {
		for (int i = 0; i < DataManager.persistentData.eventsInfo.Count; i++) {
			if (DataManager.persistentData.eventsInfo[i].key == info.key) {
				info.stage = DataManager.persistentData.eventsInfo[i].stage;
			}
		}

		if (info.stage < 0) return;

		completed = info.stage == stages.Length - 1;
		// A chamber left unfinished is the current one again, so a death in it resets it.
		if (!completed) Root.ins.character.c2.currentEvent = this;
		stages[info.stage].setup.Invoke();
	}

	/// <summary>
	/// Reaching the last stage completes the chamber; later calls do nothing.
	/// </summary>
	public void event_forward() {
		if (completed) return;

		info.stage++;
		completed = info.stage == stages.Length - 1;
		Root.ins.character.c2.currentEvent = this;
		saveInfo();
		stages[info.stage].action.Invoke();
	}

	/// <summary>
	/// The chamber resets itself while its stage is still readable, then starts over from before
	/// stage 0.
	/// </summary>
	public void event_reset() {
		onReset.Invoke();
		info.stage = -1;
		completed = false;
		saveInfo();
	}

	/// <summary>
	/// Turns every trigger off, then turns on only the listed ones. Null leaves them all off.
	/// </summary>
	public void activeTriggers(int[] indexes = null) {
		foreach (GameObject t in triggers) {
			t.SetActive(false);
		}

		if (indexes == null) return;

		foreach (int i in indexes) {
			triggers[i].SetActive(true);
		}
	}

	void saveInfo() {
		bool found = false;
		for (int i = 0; i < DataManager.persistentData.eventsInfo.Count; i++) {
			if (DataManager.persistentData.eventsInfo[i].key == info.key) {
				DataManager.persistentData.eventsInfo[i].stage = info.stage;
				found = true;
			}
		}

		if (!found) {
			DataManager.persistentData.eventsInfo.Add(info);
		}
		DataManager.save();
	}
}
