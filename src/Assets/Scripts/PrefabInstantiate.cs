using System;
using UnityEngine;

[Serializable]
public class PrefabInstantiate : MonoBehaviour
{
	public GameObject[] prefabs;

	public virtual void Awake()
	{
		var transform = base.transform;
		foreach (var gameObject in prefabs)
		{
			if (gameObject)
			{
				var gameObject2 = (GameObject) Instantiate(gameObject, transform.position, transform.rotation);
				gameObject2.SetActive(false);
			}
		}
	}

	public virtual void Main()
	{
	}
}
