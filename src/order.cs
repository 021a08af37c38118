using UnityEngine;

public class order : MonoBehaviour {
	bool updatePrinted=false;
	void Awake()
	{
		print("Awake");
	}
	// Use this for initialization
	void Start () {
		print("Start");
	}
	
	void OnEnable()
	{
		print("OnEnable");
	}
	// Update is called once per frame
	void Update () {
		// updatePrinted limits the Update message to the first frame only.
		if (!updatePrinted)
		{
			print("Update");
			updatePrinted=true;
		}
	}
}
