/*
 * A trigger zone for OCMain that lists the renderers and objects to show while the character
 * stands in it; when a collider tagged with ocMain.characterTag enters, it hands itself to
 * ocMain.cull.
 */
using UnityEngine;
using System.Collections.Generic;

public class OCBlock : MonoBehaviour {

    public OCMain ocMain;

    public Transform pivot;

    public List<Renderer> meshes = new List<Renderer>();
    public List<GameObject> objectsToDeactive = new List<GameObject>();

    public List<Renderer> manuallyAddedMeshes = new List<Renderer>();
    public List<GameObject> manuallyAddedObjectsToDeactive = new List<GameObject>();

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals(ocMain.characterTag))
        {
            ocMain.cull(this);
        }
    }
}
