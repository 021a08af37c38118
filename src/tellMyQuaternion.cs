/*
 * Prints this object's local or world rotation, as chosen by local, when tell runs;
 * RequireComponent adds a MessegeSender alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(MessegeSender))]
public class tellMyQuaternion : MonoBehaviour {

    public bool local = true;

	void tell()
    {
        if(local)
        {
            print("new Quaternion" + transform.localRotation);
        }
        else
        {
            print("new Quaternion" + transform.rotation);
        }        
    }
	
}
