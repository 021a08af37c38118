/*
 * Helper methods: test refreshes names through evs, testEditor prints a random integer from 0 to
 * 99, and doorThing switches every lever's AudioSource to linear rolloff.
 */
using UnityEngine;

public class dfgdgf : MonoBehaviour {

    public tk2dTextMesh msg;
    public UIEvents evs;
    public AudioClip clip;

    public void test()
    {
        evs.UpdateNames();
    }

    public void testEditor()
    {
        print(Random.Range(0, 100).ToString());
        
    }

    public void doorThing()
    {
        lever[] levs = FindObjectsOfType(typeof(lever)) as lever[];
        foreach (lever _lev in levs)
        {
            _lev.transform.GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
        }
    }


}
