/*
 * On wake, creates one inactive instance of each assigned prefab at this object's position and
 * rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class PrefabInstantiate : MonoBehaviour
{
	public GameObject[] prefabs;

	public virtual void Awake()
	{
		var transform = base.transform;
		foreach (var prefab in prefabs)
		{
			// Null slots in the array are skipped instead of failing Instantiate.
			if (prefab)
			{
				var instance = (GameObject) Instantiate(prefab, transform.position, transform.rotation);
				instance.SetActive(false);
			}
		}
	}

	public virtual void Main()
	{
	}
}
