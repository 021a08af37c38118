/*
 * Keeps the first holder alive across scene loads and gives it one instance of the prefab unless
 * it already has children; any later holder destroys its whole GameObject.
 */
using UnityEngine;

public class GameSingletonsHolder : MonoBehaviour
{
    static GameSingletonsHolder instance;
    public Transform pefab;
    
    bool objectsInstantiated = false;

	// Use this for initialization
	void Awake ()
    {

        if (transform.childCount > 0)
        {
            objectsInstantiated = true;
        }

	    if (instance == null)
        {
            DontDestroyOnLoad(this);
            if (!objectsInstantiated)
            {
                Transform prefabInstance = Instantiate(pefab);
                prefabInstance.SetParent(this.transform);
            }
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
	}
	

}
