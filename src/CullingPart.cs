/*
 * One cell of the CullingManager grid. When a collider whose tag equals the manager's charTag
 * enters its trigger, the cell passes its own index to cullMatrix. The manager then calls
 * SetActive on every cell, this one included, to show or hide its renderers and extra objects.
 */
using UnityEngine;

public class CullingPart : MonoBehaviour {

    /// <summary>
    /// Written by CullingManager.setIndexes at Start; x is the row and y is the column.
    /// </summary>
    public Vector2 index;

    public MeshRenderer[] meshes;
    public GameObject[] objectsToDeactive;

    public bool shown = true;

    void Start () {
	}
	
	void Cull () {
        // The Culling Manager will call culling of itself and other alive parts
        CullingManager.ins.cullMatrix(index);

    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag.Equals(CullingManager.ins.charTag))
        {
            
            Cull();
        }
    }

    /// <summary>
    /// The renderers in meshes are toggled in both branches; the objectsToDeactive GameObjects are
    /// switched as well when the array has entries.
    /// </summary>
    public void SetActive(bool active)
    {
        if (active == true)
        {
            if (objectsToDeactive.Length > 0)
            {
                foreach (MeshRenderer mr in meshes)
                {
                    mr.enabled = true;
                }
                foreach (GameObject obj in objectsToDeactive)
                {
                    obj.SetActive(true);
                }
            }
            else
            {
                foreach (MeshRenderer mr in meshes)
                {
                    mr.enabled = true;
                }
            }
        }
        else //false
        {
            if (objectsToDeactive.Length > 0)
            {

                foreach (MeshRenderer mr in meshes)
                {
                    mr.enabled = false;
                }
                foreach (GameObject obj in objectsToDeactive)
                {
                    obj.SetActive(false);
                }
            }
            else
            {
                {
                    foreach (MeshRenderer mr in meshes)
                    {
                        mr.enabled = false;
                    }
                }
            }
        }
        shown = active;
    }
}
