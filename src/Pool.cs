/*
 * Keeps reusable instances of configured prefabs so objects can be spawned and despawned without
 * creating new ones each time. For each entry, Awake builds a holder with three children in a
 * fixed order: Ready to spawn (child 0), Spawned (child 1) and Quarantined (child 2). It also
 * indexes the entries by prefab name. Start then pre-creates amount inactive copies under child 0.
 * spawn moves an instance from the ready list to the spawned list, or creates one when none is
 * ready; despawn reverses that, finding the entry from the instance's name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Pool : MonoBehaviour
{
	[Serializable]
	public class objectDetails
	{
		[HideInInspector]
		public string name;
		public PoolObject m_object;
		[HideInInspector]
		public Transform holder;
		public int amount = 1;
		public List<PoolObject> readyToSpawnObjects = new List<PoolObject>();
		public List<PoolObject> spawnedObjects = new List<PoolObject>();
	}

	public objectDetails[] objects;
	public Dictionary<string, objectDetails>
		objectsDictionary = new Dictionary<string, objectDetails>();

	void Awake()
	{
		foreach (objectDetails obj in objects)
		{
			// The key is the prefab's GameObject name; two entries with the same prefab name make
			// the dictionary Add below throw.
			obj.name = obj.m_object.gameObject.name;

			GameObject holderObject = new GameObject(obj.name);;
			holderObject.transform.SetParent(transform);

			GameObject readyToSpawnHolder = new GameObject("Ready to spawn");
			readyToSpawnHolder.transform.SetParent(holderObject.transform);

			GameObject spawnedHolder = new GameObject("Spawned");
			spawnedHolder.transform.SetParent(holderObject.transform);

			GameObject quarantinedHolder = new GameObject("Quarantined");
			quarantinedHolder.transform.SetParent(holderObject.transform);

			obj.holder = holderObject.transform;
		}

		foreach (objectDetails obj in objects)
		{
			objectsDictionary.Add (obj.name, obj);
		}
	}

	void Start()
	{
		foreach (KeyValuePair< string, objectDetails > kvp in objectsDictionary)
		{
			// With amount 3, three copies are made; an amount of 0 or less creates none, and the
			// first spawn then instantiates on demand.
			for (int i = 0; i < kvp.Value.amount; i ++)
			{
				Transform temp = _instantiate (kvp.Value.m_object.selfTransform);
				temp.SetParent (kvp.Value.holder.GetChild(0));
				kvp.Value.readyToSpawnObjects.Add (temp.GetComponent<PoolObject>());
				temp.gameObject.SetActive (false);
			}
		}
	}

	Transform _instantiate (Transform _object)
	{
		Transform temp = Instantiate (_object);
		// The distant position keeps fresh copies out of view until spawn places them.
		temp.localPosition = new Vector3 (1000, 1000, 1000);
		return temp;
	}

	public PoolObject spawn (string _name, Vector3 _position, Transform _parent = null, bool _local=true,
	                         Vector3 _rotation = default(Vector3),Action _execute=null)
	{
		PoolObject temp = null;

		// An unknown _name throws KeyNotFoundException from the dictionary lookup.
		if (objectsDictionary[_name].readyToSpawnObjects.Count > 0)
		{
			// active stuff
			temp = objectsDictionary[_name].readyToSpawnObjects[0];
			objectsDictionary[_name].readyToSpawnObjects.Remove (temp);
			objectsDictionary[_name].spawnedObjects.Add (temp);
		}
		else
		{
			// With an empty ready list the pool grows by one; the new instance joins the spawned
			// list and goes to the ready list on despawn.
			temp = _instantiate (objectsDictionary[_name].m_object.selfTransform).GetComponent<PoolObject>();
			objectsDictionary[_name].spawnedObjects.Add (temp);
		}

		if (_parent != null)
		{
			temp.selfTransform.SetParent (_parent);
		}
		else
		{
			temp.selfTransform.SetParent (objectsDictionary[_name].holder.GetChild (1));
		}

		if (_local)
		{
			temp.selfTransform.localPosition = _position;
		}
		else
		{
			temp.selfTransform.position = _position;
		}

		if (_local)
		{
			temp.selfTransform.localEulerAngles = _rotation;
		}
		else
		{
			temp.selfTransform.eulerAngles = _rotation;
		}

		// The layer is read before activation and written back afterwards, so the object keeps the
		// layer it had before SetActive.
		int layer = temp.selfGameObject.layer;
		temp.selfGameObject.SetActive (true);
		temp.selfGameObject.layer = layer;

		if (_execute != null)
		{
			// _execute runs after the object is placed and active; it receives no reference to the
			// object.
			_execute();
		}
		return temp;
	}

	public void despawn(Transform _object)
	{
		PoolObject temp = _object.GetComponent <PoolObject> ();
		// Instantiated copies are named like Bullet(Clone), so splitting at '(' gives Bullet, the
		// pool key.
		string _name = _object.gameObject.name.Split ('(') [0];

		// Despawning an object twice only logs through Shout; both lists stay unchanged.
		if (objectsDictionary[_name].readyToSpawnObjects.Contains (temp)) 
		{
			temp.Shout ("already despawned");
			return;
		}

		_object.SetParent (objectsDictionary[_name].holder.GetChild (0));
		objectsDictionary[_name].readyToSpawnObjects.Add (temp);
		objectsDictionary[_name].spawnedObjects.Remove (temp);
		_object.gameObject.SetActive (false);
	}

	void quarantine(Transform _object)
	{
		string _name = _object.gameObject.name.Split ('(') [0];
		_object.SetParent (objectsDictionary[_name].holder.GetChild (2));
	}
}
