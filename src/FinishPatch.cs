/*
 * Puts the level into its post-ending state. On scene start it looks for a saved final event at
 * stage 1 and calls Patch. Patch hides the final passage and thrower, shows the home button, opens
 * the door and gate, then marks chapter 3 unlocked and saves.
 */
using UnityEngine;

public class FinishPatch : MonoBehaviour
{
    public event_final finalEvent;

    public VerticalDoor kingChamberEntryDoor;

    public GameObject finalPassage;

    public GameObject cleoThatThrows;

    public GameObject goHomeBtn;

    private void Start()
    {
        for (int i = 0; i < DataManager.persistentData.eventsInfo.Count; i++)
        {
            // Only a finished final event (stage 1, as the chest checks) is put back.
            if (DataManager.persistentData.eventsInfo[i].key.Equals("ev_final") && DataManager.persistentData.eventsInfo[i].stage == 1)
            {
                Patch();
            }
        }
    }

    public void Patch()
    {
        finalPassage.SetActive(false);
        cleoThatThrows.SetActive(false);

        goHomeBtn.SetActive(true);
        kingChamberEntryDoor.open();
        // Started by name on finalEvent, so the coroutine runs on that component and the name must
        // stay openGate there.
        finalEvent.StartCoroutine("openGate");

        // Runs every time Patch does, both on a finished-game load and after wrapUp, so the notice
        // and save repeat on each such scene start.
        Root.ins.notifier.notify("Chapter 3 is now available to play!", 2f);
        DataManager.persistentData.Chapter3Unlocked = true;
        DataManager.save();
    }
}
