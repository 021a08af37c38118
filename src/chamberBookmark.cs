/*
 * Marks a chamber region. When a collider tagged "character" enters, the chamber becomes the game
 * controller's current one, its name banner flashes, and the hint menu is shown or hidden. When
 * the character leaves, the corridor becomes current again, but only while the hint menu has no
 * requested chamber key.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class chamberBookmark : MonoBehaviour
{
    public enum Key { none, corridor, doors, spider, bat, reptile, snake, cat, valley, anubis, king };
    public Key key;
    public string spriteName;
    public tk2dSprite bg;
    public tk2dTextMesh tm;
    public bool hasHint;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("character"))
        {
            entered();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("character"))
        {
            left();
        }
    }

    public void entered()
    {
        if (!String.IsNullOrEmpty(spriteName))
        {
            // The banner sprite name is spriteName with a "chn_" prefix. An empty spriteName skips
            // both the sprite and its fade.
            bg.SetSprite("chn_" + spriteName);
            StartCoroutine("showUp");
        }

        Root.ins.gameC2.currentChamber = this;

        if (hasHint)
        {
            // Clearing the request here lets a later left() fall back to the corridor.
            Root.ins.gameC2.hintMenu.requestedChamberKey = Key.none;
            Root.ins.gameC2.hintMenuObj.position = Root.ins.gameC2.hintMenuDefPos.position;
            Root.ins.gameC2.hintMenuObj.rotation = Root.ins.gameC2.hintMenuDefPos.rotation;
            Root.ins.gameC2.hintMenuObj.gameObject.SetActive(true);
        }
        else
        {
            Root.ins.gameC2.hintMenu.close();
            Root.ins.gameC2.hintMenuObj.gameObject.SetActive(false);
        }

        print("entered in " + key.ToString() + "chamber");
    }

    /// <summary>
    /// Fades the banner in over 11 steps of 0.02 s, with alpha going i/10 from 0 to 1. It holds for
    /// 2 s, then fades out the same way.
    /// </summary>
    IEnumerator showUp()
    {
        float l = 10f;

        for (int i = 0; i < l + 1f; i++)
        {
            bg.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), Color.white, i / l);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(2f);

        for (int i = 0; i < l + 1f; i++)
        {
            bg.color = Color.Lerp(Color.white, new Color(0f, 0f, 0f, 0f), i / l);
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void left()
    {
        // While a chamber key is requested, leaving keeps the current chamber and the hint menu as
        // they are.
        if (Root.ins.gameC2.hintMenu.requestedChamberKey == chamberBookmark.Key.none)
        {
            Root.ins.gameC2.currentChamber = Root.ins.gameC2.corridorRef;
            Root.ins.gameC2.hintMenu.close();
            Root.ins.gameC2.hintMenuObj.gameObject.SetActive(false);
        }
    }
}
