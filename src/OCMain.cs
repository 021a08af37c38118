/*
 * Swaps visibility from one OCBlock to the next as the character moves between trigger zones. cull
 * shifts curBlock into prevBlock, hides whatever the old block listed that the new one does not,
 * then shows everything the new block lists.
 */
using UnityEngine;

public class OCMain : MonoBehaviour {
    
    public OCBlock prevBlock;
    public OCBlock curBlock;
    public int ignoreLayer;
    public string characterTag = "character";

    [HideInInspector]
    public int totalRange = 0;
    [HideInInspector]
    public int perBlockRange = 0;

    [HideInInspector]
    public bool autoSetupShown;
    [HideInInspector]
    public bool excludeMeshShown;
    
    [HideInInspector]
    public Renderer meshToExclude;

    

    public void cull(OCBlock block)
    {
        // On the first call curBlock is null, so prevBlock keeps whatever it held; if that is null
        // too, nothing is hidden.
        if(curBlock != null)
        {
            prevBlock = curBlock;
        }

        curBlock = block;



        if(prevBlock != null)
        {
            // cull the mesh that is not showing in the current block
            for (int i = 0; i < prevBlock.meshes.Count; i++)
            {
                // With previous meshes {A, B} and current meshes {B, C}, only A is disabled; B
                // stays on and C is enabled below.
                if (!curBlock.meshes.Contains(prevBlock.meshes[i]))
                {
                    prevBlock.meshes[i].enabled = false;
                    
                }
            }

            // cull objectsToDeactive that are not showing as current block.objectsToDeactive
            for (int i = 0; i < prevBlock.objectsToDeactive.Count; i++)
            {
                if (!curBlock.objectsToDeactive.Contains(prevBlock.objectsToDeactive[i]))
                {
                    prevBlock.objectsToDeactive[i].SetActive(false);
                }
            }
        }

        for (int i = 0; i < curBlock.meshes.Count; i++)
        {
            curBlock.meshes[i].enabled = true;
        }
        for (int i = 0; i < curBlock.objectsToDeactive.Count; i++)
        {
            curBlock.objectsToDeactive[i].SetActive(true);
        }
    }

    /// <summary>
    /// Seeding both fields with the same block means the first cull hides nothing and only enables
    /// that block's contents.
    /// </summary>
    public void setUp(OCBlock block) {
        prevBlock = block;
        curBlock = block;
        cull(block);
    }
}
