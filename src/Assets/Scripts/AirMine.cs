/*
 * Spawns airMine_Prefab at this object's position and rotation whenever a collider tagged Warplane
 * enters its trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class AirMine : MonoBehaviour
{
	public GameObject airMine_Prefab;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Warplane")) OpenFire();
	}

	public virtual void OpenFire()
	{
		Instantiate(airMine_Prefab, base.transform.position, base.transform.rotation);
	}

	public virtual void Main()
	{
	}
}
