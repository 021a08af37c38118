using UnityEngine;

public class massAddCollider : MonoBehaviour {

    public void add()
    {
        
        Renderer[] objs = FindObjectsOfType(typeof(Renderer)) as Renderer[];
        for (int i = 0; i < objs.Length; i++)
        {
            // Hides every renderer on layer 16; the objects and their colliders stay active.
            if (objs[i].gameObject.layer == 16)
            {
				objs[i].enabled = false;
            }
            
        }
    }
}
