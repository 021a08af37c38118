/*
 * Shows or hides a set of objects depending on whether a ray from this object toward the camera
 * first hits something tagged "character". While the component is enabled, a loop re-tests every
 * 0.02 s, and elements are toggled only when the result changes.
 */
using UnityEngine;
using System.Collections;

public class CustomFlare : MonoBehaviour {

    public Transform cameraTransform;

    public GameObject[] elements;

    public LayerMask mask;

    Ray ray;
    RaycastHit hit;

    bool stateActive = true;

    void OnEnable()
    {
        StartCoroutine("behaviour");
    }

    void OnDisable()
    {
        StopCoroutine("behaviour");
    }

    IEnumerator behaviour()
    {
        while(true)
        {
            refresh();
            yield return new WaitForSeconds(0.02f);
        }        
    }

    void refresh()
    {        
        ray = new Ray(transform.position, Vector3.Normalize(cameraTransform.position - transform.position));

        if(Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
        {
            Debug.DrawLine(ray.origin, hit.point);
            if(hit.collider.gameObject.tag.Equals("character"))
            {
                switchElements(true);
                return;
            }
        }

        switchElements(false);
    }

    void switchElements(bool _stateActive)
    {
        // stateActive starts true, so elements that begin inactive stay inactive until a hidden
        // result is followed by a visible one.
        if(_stateActive == stateActive)
        {
            return;
        }
        stateActive = _stateActive;
        for(int i = 0; i < elements.Length; i++)
        {
            elements[i].SetActive(stateActive);
        }        
    }

}
