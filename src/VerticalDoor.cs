/*
 * Slides a door's rods between closePos and openPos and keeps its open state in DataManager's
 * persisted doorsInfo list, matched by Info.key. Start opens a door whose saved entry is open.
 * open() and close() each cancel the opposite coroutine and start their own, and the coroutine
 * sets info.open and saves only after its full slide.
 */
using UnityEngine;
using System.Collections;

public class VerticalDoor : MonoBehaviour {

    public Info info;

    public Animation animComp;
    public AudioSource audSource;
    public Transform rods;
    public Vector3 closePos;
    public Vector3 openPos;

	private bool blockSave=false;

    void Start()
    {
        // Doors with no saved entry keep the state set in the scene.
        for (int i = 0; i < DataManager.persistentData.doorsInfo.Count; i++)
        {
            if (DataManager.persistentData.doorsInfo[i].key == info.key && DataManager.persistentData.doorsInfo[i].open)
            {
                open();
            }
        }
    }

    public void saveInfo()
    {
		if(blockSave){
			return;
		}
		// If several entries share the key, every one of them is updated.
		bool keyFound=false;
        for (int i = 0; i < DataManager.persistentData.doorsInfo.Count; i++)
        {
            if (DataManager.persistentData.doorsInfo[i].key == info.key)
            {
                DataManager.persistentData.doorsInfo[i].open = info.open;
				keyFound=true;
            }
        }
		// A door's first save adds this door's own Info instance to the list.
		if(!keyFound){
			DataManager.persistentData.doorsInfo.Add(info);
		}

		DataManager.save();
    }

    public void toggleDoor()
    {
        if (info.open)
        {
            close();
        }
        else
        {
            open();
        }
    }

    public void open()
    {

		// info.open flips only when a slide completes, so during a slide the guard still sees the
		// previous state.
		if (info.open)
			return;

        this.StopCoroutine("close_c");
        this.StartCoroutine("open_c");
    }

	private IEnumerator open_c(){
        this.audSource.Play();
		float until = 60;
		// Steps i = 1..60, 0.02 s apart, so t runs from 1/60 to exactly 1 and the slide lasts
		// about 1.2 seconds.
		for (int i = 1; i < until + 1; i++) {
            rods.localPosition = Vector3.Lerp(closePos, openPos, i / until);
            yield return new WaitForSeconds(0.02f);
		}
		this.info.open = true;
        this.audSource.Stop();
        this.saveInfo();
	}

    public void close()
    {
        if (!info.open)
            return;

        this.StopCoroutine("open_c");
        this.StartCoroutine("close_c");
    }

    private IEnumerator close_c()
    {
        this.audSource.Play();
        float until = 60;
        for (int i = 1; i < until + 1; i++)
        {
            rods.localPosition = Vector3.Lerp(openPos, closePos, i / until);
            yield return new WaitForSeconds(0.02f);
        }
        this.info.open = false;
        this.audSource.Stop();
        this.saveInfo();
    }

    [System.Serializable]
    public class Info{

        public string key;

        public bool open;

    }
}
