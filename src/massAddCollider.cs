/*
 * add hides every active Renderer whose GameObject is on layer 16 by disabling it; the objects
 * themselves stay active.
 */
using UnityEngine;

public class massAddCollider : MonoBehaviour {

    public void add()
    {
        
        Renderer[] renderers = FindObjectsOfType(typeof(Renderer)) as Renderer[];
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].gameObject.layer == 16)
            {
				renderers[i].enabled = false;
            }
            
        }
    }
}
