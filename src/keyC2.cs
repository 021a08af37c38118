/*
 * Holds the chamber key. Diamonds place it with unlock() and take it with collect().
 * unlockedAction() fires its event only once the key is collected, and otherwise shows a "key
 * required" notice. The collected flag persists through DataManager.
 */
using UnityEngine;

public class keyC2 : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent actionUnlocked;
    public bool collected;
    public bool unlocked;
    public GameObject keyObject;
    public AudioSource audComp;

    void Start()
    {
        if (DataManager.persistentData.keyC2Collected)
        {
            collectInternal();
        }
    }

    public void unlock(Transform where)
    {
        unlocked = true;
        DataManager.persistentData.keyC2Unlocked = true;
        keyObject.SetActive(true);
        keyObject.transform.position = where.position;
        // Parenting makes the key follow the gem it appears on.
        keyObject.transform.SetParent(where);
    }

    public void collect()
    {
        if (!unlocked)
        {
            return;
        }
        collectInternal();
        // Calls in the first 2 s after level load only hide the key, without saving or notifying.
        // This includes a diamond restoring its saved pick in Start.
        if (Time.timeSinceLevelLoad < 2f)
        {
            return;
        }
        DataManager.persistentData.keyC2Collected = true;
        DataManager.save();
        Root.ins.notifier.stick(Localizer.getString("KeyCollected"));
        print("KeyCollected");
    }

    void collectInternal()
    {
        collected = true;
        keyObject.SetActive(false);
    }

    public void unlockedAction()
    {
        if (collected)
        {
            Root.ins.gameC2.hintMenu.hintMayHaveBeenUsed();
            audComp.Play();
            actionUnlocked.Invoke();
        }
        else
        {
            Root.ins.notifier.notify(Localizer.getString("KeyRequired"), 2f);
        }
    }
}
