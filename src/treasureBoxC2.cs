/*
 * Opens the chapter 2 chest once the final event is saved at stage 1, unless it was already
 * collected. pick records the collection, unlocks chapter 3 and saves.
 */
using UnityEngine;
using System.Collections;

public class treasureBoxC2 : MonoBehaviour
{
    public Transform dhakkan;
    public GameObject pickTrigger;

    IEnumerator Start()
    {
        // Waits one frame before reading saved data.
        yield return 0;

        for (int i = 0; i < DataManager.persistentData.eventsInfo.Count; i++)
        {
            if (DataManager.persistentData.eventsInfo[i].key.Equals("ev_final") && DataManager.persistentData.eventsInfo[i].stage == 1)
            {
                unlock();
            }
        }
    }

    public void unlock()
    {
        // Checked on each call, so a collected chest never gets its pick trigger back on later
        // loads.
        if (DataManager.persistentData.c2ChestCollected)
        {
            return;
        }

        pickTrigger.SetActive(true);
        dhakkan.rotation = new Quaternion(0, -0.6f, 0, 0.8f);
    }

    public void pick()
    {
        pickTrigger.SetActive(false);

        DataManager.persistentData.c2ChestCollected = true;
        DataManager.persistentData.Chapter3Unlocked = true;
        DataManager.save();
    }

}
