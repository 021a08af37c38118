/*
 * Caches its own Transform and GameObject so the pool can use them directly; Awake fills either
 * reference if it is unset, and AssignVariables overwrites both.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour 
{
	public Transform selfTransform;
	public GameObject selfGameObject;
	
	public void AssignVariables()
	{
		selfTransform = transform;
		selfGameObject = gameObject;
	}

	void Awake()
	{
		if (selfTransform == null)
		{
			selfTransform = transform;
		}

		if (selfGameObject == null) {
			selfGameObject = gameObject;
		}
	}
	
	public void Shout(string what)
	{
		Debug.Log (what, this);
	}
}
