/*
 * Runs one collectible diamond whose unlocked and picked flags are stored in DataManager under
 * info.key. Start restores those flags and replays their effects. unlock() shows spinning rings
 * and the pick trigger, and pick() flies the gem to the character and counts it. grab() and drop()
 * let another object carry the gem and let it fall. The shared count gameC2.diamondsCollected ties
 * diamonds to the key: an unlock that finds it at 3 places the key on this gem, and the pick that
 * raises it to 4 collects the key.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class diamondC2 : MonoBehaviour
{
    [Serializable]
    public class Info
    {
        public string key;
        public bool unlocked;
        public bool picked;
    }

    public Info info;

    public Transform elements;
    public Transform realParent;
    public GameObject pickTrigger;

    public bool involvePhysics;
    public Rigidbody rbComp;
    public Collider colComp;

    public Transform ringsHolder;
    public Transform ring1;
    public Transform ring2;

    bool blockSave;

    void Start()
    {
        // When several saved entries share the key, the last one wins.
        for (int i = 0; i < DataManager.persistentData.diamondsInfo.Count; i++)
        {
            if (DataManager.persistentData.diamondsInfo[i].key == info.key)
            {
                info.unlocked = DataManager.persistentData.diamondsInfo[i].unlocked;
                info.picked = DataManager.persistentData.diamondsInfo[i].picked;
            }
        }

        if (info.picked)
        {
            // The pick runs first, so the count already includes this gem when unlockInternal
            // checks it for 3. ringAnim yields once before turning on ringsHolder, so stopping it
            // right after keeps the rings hidden.
            pickInternal();
            unlockInternal();
            // A collected gem shows no rings.
            StopCoroutine("ringAnim");
            return;
        }

        if (info.unlocked)
        {
            unlockInternal();
            enable();
        }
        else
        {
            enable();
        }
    }

    public void saveInfo()
    {
        if (blockSave)
        {
            return;
        }
        
        bool added = false;
        // Matching entries are updated in place. Only when none has this key is the info object
        // itself appended. The data is then saved.
        for (int i = 0; i < DataManager.persistentData.diamondsInfo.Count; i++)
        {
            if (DataManager.persistentData.diamondsInfo[i].key == info.key)
            {
                DataManager.persistentData.diamondsInfo[i].unlocked = info.unlocked;
                DataManager.persistentData.diamondsInfo[i].picked = info.picked;
                added = true;
            }
        }

        if (!added)
        {
            DataManager.persistentData.diamondsInfo.Add(info);
        }
        DataManager.save();
    }

    void enable()
    {
        // realParent is taken from the hierarchy here, so for an unpicked gem drop() and reset()
        // return it to where it sat at startup.
        realParent = elements.parent;
        StartCoroutine("glow");
        if(info.unlocked)
        {
            ringsHolder.gameObject.SetActive(true);
        }
        else
        {
            ringsHolder.gameObject.SetActive(false);
        }
    }

    IEnumerator glow()
    {
        togglePhysics(false);
        // Turns the gem a little every 0.02 s until glow is stopped by pick, grab or drop.
        while (true)
        {
            elements.Rotate(elements.up * -1f);
            yield return new WaitForSeconds(0.02f);
        }
    }
    public void unlock()
    {
        unlockInternal();
        saveInfo();
    }
    void unlockInternal()
    {
        info.unlocked = true;
        pickTrigger.SetActive(true);
        // Stopping before starting keeps a repeated unlock from running two ring loops at once.
        StopCoroutine("ringAnim");
        StartCoroutine("ringAnim");

        // An unlock that finds three gems counted parents the key to this gem's elements.
        if(Root.ins.gameC2.diamondsCollected == 3)
        {
            Root.ins.gameC2.key.unlock(elements);   
        }
    }

    IEnumerator ringAnim()
    {
        yield return null;
        ringsHolder.gameObject.SetActive(true);
        while (true)
        {
            ring1.eulerAngles += new Vector3(0f, 0f, 1f);
            ring2.eulerAngles += new Vector3(0f, 0f, -1f);
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void pick()
    {
        // The hint menu is notified even when the gem is already picked.
        Root.ins.gameC2.hintMenu.hintMayHaveBeenUsed();

        if(info.picked)
        {
            return;
        }

        print("picked");
        
        StopCoroutine("glow");
        pickInternal();
        saveInfo();
        Root.ins.audioController.playSfx(Root.ins.audioController.lib.diamondAlert);
        Root.ins.notifier.notify(Localizer.getString("DiamondCollected"), 2f);
        // The flight takes 31 steps of 0.02 s, about 0.6 s. deactiveElements, started by
        // pickInternal, hides the gem 1 s after the pick.
        StartCoroutine("pick_c");
    }

    void pickInternal()
    {
        ringsHolder.gameObject.SetActive(false);
        togglePhysics(false);
        info.picked = true;

        Root.ins.gameC2.diamondsCollected++;

        // key.collect() does nothing unless the key was unlocked earlier.
        if (Root.ins.gameC2.diamondsCollected == 4) {
            Root.ins.gameC2.key.collect();
        }
        StartCoroutine("deactiveElements");
    }

    IEnumerator deactiveElements()
    {
        yield return new WaitForSeconds(1f);
        elements.gameObject.SetActive(false);
    }

    IEnumerator pick_c()
    {
        float l = 30f;
        Vector3 ip = elements.position;

        for (int i = 0; i < l + 1f; i++)
        {
            elements.position = Vector3.Lerp(ip,
                Root.ins.character.transform.position,
                (i / l));

            if (i == (3f * l / 4f))
            {
                elements.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// A carried gem sits at the parent's origin with physics off, so the carrier moves it.
    /// </summary>
    public void grab(Transform parent)
    {
        ringsHolder.gameObject.SetActive(false);
        StopCoroutine("glow");
        elements.SetParent(parent);
        elements.localPosition = Vector3.zero;
        togglePhysics(false);
    }

    public void drop()
    {
        StopCoroutine("glow");
        elements.SetParent(realParent);
        // Turning physics on lets the gem fall. unlock() then saves it as unlocked and shows its
        // rings and pick trigger.
        togglePhysics(true);
        unlock();
    }


    public void reset()
    {
        togglePhysics(false);
        ringsHolder.gameObject.SetActive(false);
        elements.SetParent(realParent);
        elements.localPosition = Vector3.zero;
    }

    void togglePhysics(bool set)
    {
        if (!involvePhysics)
        {
            return;
        }

        // The collider's enabled state serves as the current physics state, so a repeat call with
        // the same value changes nothing.
        if(colComp.enabled == set)
        {
            return;
        }
        // Off means kinematic, no gravity and no collider.
        rbComp.isKinematic = !set;
        rbComp.useGravity = set;
        colComp.enabled = set;
    }
}
