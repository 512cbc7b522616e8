using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectPool
{
	GameObject prefab;
	/// <summary>
	/// Holds pooled, inactive objects; 'all' holds every object this pool instantiated, so their
	/// count difference is the number currently out.
	/// </summary>
	Stack available;
	ArrayList all;
	System.Action<GameObject> initializationFunction;
	bool setActiveRecursively;

	// Constructor
	public GameObjectPool (GameObject prefab, int initialCapacity, System.Action<GameObject> initializationFunction, bool setActiveRecursively)
	{
		this.prefab = prefab;
		// Stack and ArrayList throw on a negative capacity, so zero or less falls back to their
		// default sizes.
		if (initialCapacity > 0) {
			this.available = new Stack (initialCapacity);
			this.all = new ArrayList (initialCapacity);
		} else {
			this.available = new Stack ();
			this.all = new ArrayList ();
		}
		this.initializationFunction = initializationFunction;
		this.setActiveRecursively = setActiveRecursively;
	}

	// Returns an Object from the pool and sets its active state to true.
	public virtual GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		GameObject preObj = null;
		
		// The initialization function runs once per instance, at creation only, never when a
		// pooled object is reused.
		if (available.Count == 0) {
			preObj = Object.Instantiate (prefab,position,rotation) as GameObject;
			if (initializationFunction != null) 
				initializationFunction(preObj);
			all.Add (preObj);
		} else {
			preObj = available.Pop() as GameObject;
			// The pose is set before activation so scripts that run on activation see the new
			// position and rotation.
			preObj.transform.position = position;
			preObj.transform.rotation = rotation;
			SetActive(preObj, true);
		}
		return preObj;
	}

	// Hides the Object and returns it to the pool.
	public virtual bool Unspawn (GameObject obj)
	{
		// Returning an object that is already pooled returns false and pushes nothing, so it can
		// never be handed out twice.
		if (!available.Contains(obj))
		{
			available.Push (obj);
			SetActive (obj, false);
			
			return true;
		}
		
		return false;
	}

	// Pools the prescribed number of Objects to go.
	public virtual void PrePopulate (int count)
	{
		// Spawns consume pooled objects first, so only the shortfall is instantiated: with 3
		// available, PrePopulate(5) creates 2 new objects and leaves 5 available.
		GameObject[] objs = new GameObject[count];
		for( int i = 0; i < count; i++ )
		{
			objs[i] = Spawn (Vector3.zero, Quaternion.identity);
			SetActive(objs[i], false);
		}
		for( int i = 0; i < count; i++ )
		{
			Unspawn( objs[i]);
		}
	}
	
	public virtual void UnspawnAll ()
	{
		for (int i = 0; i < all.Count; i++) {
			GameObject obj = all [i] as GameObject;
		}
	}

	// Removes all Objects from the pool.
	public virtual void Clear ()
	{
		UnspawnAll ();
		available.Clear ();
		all.Clear ();
	}

	// Returns the number of objects that have been spawned and not returned to the pool.
	public virtual int GetActiveCount ()
	{
		// For example, 10 instantiated with 4 pooled gives 6 active.
		return all.Count - available.Count;
	}

	// Returns the number of objects available to spawn.
	public virtual int GetAvailableCount ()
	{
		return available.Count;
	}

	// Returns the prefab that this pool was initialized with.
	public virtual GameObject GetPrefab ()
	{
		return prefab;
	}

	// Calls function for each spawned object, or only for the active ones if activeOnly is set.
	public virtual void ForEach (System.Action<GameObject> func, bool activeOnly)
	{
		for (int i = 0; i < all.Count; i++) 
		{
			GameObject obj = all [i] as GameObject;
			
			// activeOnly filters on the object's own active flag.
			if (!activeOnly || obj.active)
				func(obj);
		}
	}
	
	void SetActive(GameObject obj, bool val)
	{
		// The recursive form also sets the active flag of every child.
		if (setActiveRecursively)
			obj.SetActiveRecursively(val);
		else
			obj.SetActive(val);
	}
}
