using UnityEngine;

public class order : MonoBehaviour {
	bool fuf=false;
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
		// fuf limits the Update message to the first frame only.
		if (!fuf)
		{
			print("Update");
			fuf=true;
		}
	}
}
