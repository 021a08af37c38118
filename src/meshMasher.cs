/*
 * Audits scene renderers. getRenderers collects every active Renderer and filters it by layer and
 * tag. pointOut lists the renderers whose local scale is not one and those with meshes over 299
 * vertices in badScale and badMesh; with act set, it resets the scale or deactivates the object.
 * Start, separately, turns each child off and back on in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class meshMasher : MonoBehaviour {

    [HideInInspector]
    public string badScale;
    [HideInInspector]
    public string badMesh;

	[HideInInspector]
	public bool act = false;

    public List<Renderer> allRenderers = new List<Renderer>();

    public List<string> filterTags = new List<string>();
    public List<int> filterLayers = new List<int>();

    public List<Renderer> filteredrenderers = new List<Renderer>();

    /// <summary>
    /// Children are handled one after another, each off for one second, so five children take about
    /// five seconds.
    /// </summary>
    IEnumerator Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
            yield return new WaitForSeconds(1f);
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void getRenderers()
    {
        filteredrenderers.Clear();
        allRenderers.Clear();
        // FindObjectsOfType returns only active, loaded objects, so renderers on inactive
        // GameObjects are not audited.
        allRenderers.AddRange( Object.FindObjectsOfType(typeof(Renderer)) as Renderer[]);
        

        for(int i = 0; i < allRenderers.Count; i++)
        {
            // A renderer matching both a listed layer and a listed tag is added twice and appears
            // twice in the reports. With both lists empty, every renderer is kept.
            if(filterLayers.Count!=0 && filterLayers.Contains(allRenderers[i].gameObject.layer)){
                filteredrenderers.Add(allRenderers[i]);
            }
            if (filterTags.Count != 0 && filterTags.Contains(allRenderers[i].gameObject.tag))
            {
                filteredrenderers.Add(allRenderers[i]);
            }
            if(filterLayers.Count == 0 && filterTags.Count == 0){
                filteredrenderers.Add(allRenderers[i]);
            }
        }
    }

    public void pointOut()
    {
        badScale = "";
        badMesh = "";
        getRenderers();

        for(int i = 0; i < filteredrenderers.Count; i++)
        {
            // Unity's Vector3 inequality uses a small tolerance, so scales within about 1e-5 of
            // one are not reported.
            if(filteredrenderers[i].transform.localScale != Vector3.one)
            {
				if (act) 
				{ 
					filteredrenderers[i].transform.localScale = Vector3.one; 
				}
                // Each entry reads parent/name, or /name for a root object, and ends with a
                // newline.
                string s = filteredrenderers[i].transform.parent != null ? filteredrenderers[i].transform.parent.name : "";
                badScale += (s + "/" + filteredrenderers[i].transform.name + "\n");
            }
            try
            {
                // Meshes with 300 or more vertices are reported with their count appended, as in
                // parent/child 512. The empty catch skips renderers without a MeshFilter or mesh.
                // With act set, an object's scale may be reset before it is also deactivated here.
                if(filteredrenderers[i].transform.GetComponent<MeshFilter>().sharedMesh.vertices.Length > 299)
                {
                    if (act) { filteredrenderers[i].gameObject.SetActive(false); }
                    string s = filteredrenderers[i].transform.parent != null ? filteredrenderers[i].transform.parent.name : "";
                    s = s + "/" + filteredrenderers[i].transform.name + " " + filteredrenderers[i].transform.GetComponent<MeshFilter>().sharedMesh.vertices.Length.ToString();
                    badMesh += (s + "\n");
                }
            }
            catch { }
        }

        // An empty report becomes none. Only badScale is printed; badMesh stays in its hidden
        // field.
        if(string.IsNullOrEmpty(badMesh)) { badMesh = "none"; }
        if(string.IsNullOrEmpty(badScale)) { badScale = "none"; }

        print(badScale);

    }
}
