/*
 * Keeps an AI plane's list of Enemy-tagged colliders inside its trigger and lets a path-following
 * AI react to incoming missiles. A Missile-tagged collider counts only when the Missile component
 * three levels above it targets warplaneTrigger. The path AI, if assigned, then launches chaff.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;

[Serializable]
public class RadarSystem_AI : MonoBehaviour
{
	public WarplaneControler_PathAI warplaneControler_PathAI;

	public WarplaneControler_AI warplaneControler_AI;

	/// <summary>
	/// Holds the collider's own transform, and entry and exit use that same object so the pairs
	/// match.
	/// </summary>
	public Array enemys;

	public Transform warplanes;

	public Transform radarRoot;

	public Transform point0;

	public Transform point1;

	public float angleY;

	public Transform warplaneTrigger;

	public RadarSystem_AI()
	{
		enemys = new Array();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Enemy"))
		{
			enemys.Add(other.transform);
			return;
		}

		if (other.CompareTag("Missile") && other.transform.parent.parent.parent.GetComponent<Missile>().target == warplaneTrigger)
		{
			if ((bool)warplaneControler_PathAI)
			{
				warplaneControler_PathAI.LaunchCChaff();
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Enemy"))
		{
			enemys.Remove(other.transform);
		}
	}

	public virtual Transform[] GetTarget()
	{
		ClearNull();
		return (Transform[])enemys.ToBuiltin(typeof(Transform));
	}

	/// <summary>
	/// Counts the entries that test false and calls Remove(null) once per count, before GetTarget
	/// converts the list to a Transform array.
	/// </summary>
	public virtual void ClearNull()
	{
		int nullCount = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(enemys);
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			if (!(obj is Transform))
			{
				obj = RuntimeServices.Coerce(obj, typeof(Transform));
			}
			Transform transform=(Transform)obj;
			if ((bool)transform)
			{
				continue;
			}
			nullCount++;
		}
		while (nullCount > 0)
		{
			enemys.Remove(null);
			nullCount--;
		}
	}

	public virtual void Main()
	{
	}
}
