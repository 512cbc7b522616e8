/*
 * Tracks targets inside this object's trigger collider and keeps their transforms in enemys for
 * other code to read. On entry, a recognised tag turns that target's lock marker red, adds it to
 * the list and plays the radar lock sound through the linked warplane's audio. On exit, the marker
 * turns green and the same transform is removed. GetTarget and GetFristTarget drop entries that
 * test false before handing targets out.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;

[Serializable]
public class RadarSystem : MonoBehaviour
{
	/// <summary>
	/// Enemy, Equipment and Warplane colliders add their own transform, while the three boss-part
	/// tags add the parent, and OnTriggerExit removes the same choice.
	/// </summary>
	public Array enemys;

	public WarPlane warPlane;

	public RadarSystem()
	{
		enemys = new Array();
	}

	/// <summary>
	/// In scene type 4, the parent's local z scale is set to 2, which also scales this child
	/// trigger along that axis.
	/// </summary>
	public virtual void Start()
	{
		if (PlayerInformation.sceneType == 4)
		{
			Vector3 localScale = transform.parent.localScale;
			localScale.z = 2;
			transform.parent.localScale = localScale;
		}
	}

	public virtual void Reset()
	{
		enemys.Clear();
	}

	/// <summary>
	/// The tags are checked in order and at most one branch runs, so a collider with any other tag
	/// is ignored. A Warplane-tagged collider takes its Enemy component from the hierarchy root
	/// instead of the parent.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Enemy"))
		{
			other.transform.parent.GetComponent<Enemy>().TargetLockTurnRed();
			enemys.Add(other.transform);
			StartCoroutine(warPlane.warplaneAudio.PlayRadarLockedTarget());
		}
		else if (other.CompareTag("BossAAG"))
		{
			other.transform.parent.GetComponent<BossAAG>().TargetLockTurnRed();
			enemys.Add(other.transform.parent);
			StartCoroutine(warPlane.warplaneAudio.PlayRadarLockedTarget());
		}
		else if (other.CompareTag("BossLaser"))
		{
			other.transform.parent.GetComponent<BossLaser>().TargetLockTurnRed();
			enemys.Add(other.transform.parent);
			StartCoroutine(warPlane.warplaneAudio.PlayRadarLockedTarget());
		}
		else if (other.CompareTag("BossEngine"))
		{
			other.transform.parent.GetComponent<BossEngine>().TargetLockTurnRed();
			enemys.Add(other.transform.parent);
			StartCoroutine(warPlane.warplaneAudio.PlayRadarLockedTarget());
		}
		else if (other.CompareTag("Equipment"))
		{
			other.transform.parent.GetComponent<Equipment>().TargetLockTurnRed();
			enemys.Add(other.transform);
			StartCoroutine(warPlane.warplaneAudio.PlayRadarLockedTarget());
		}
		else if (other.CompareTag("Warplane"))
		{
			other.transform.root.GetComponent<Enemy>().TargetLockTurnRed();
			enemys.Add(other.transform);
			StartCoroutine(warPlane.warplaneAudio.PlayRadarLockedTarget());
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Enemy"))
		{
			other.transform.parent.GetComponent<Enemy>().TargetLockTurnGreen();
			enemys.Remove(other.transform);
		}
		else if (other.CompareTag("BossAAG"))
		{
			other.transform.parent.GetComponent<BossAAG>().TargetLockTurnGreen();
			enemys.Remove(other.transform.parent);
		}
		else if (other.CompareTag("BossLaser"))
		{
			other.transform.parent.GetComponent<BossLaser>().TargetLockTurnGreen();
			enemys.Remove(other.transform.parent);
		}
		else if (other.CompareTag("BossEngine"))
		{
			other.transform.parent.GetComponent<BossEngine>().TargetLockTurnGreen();
			enemys.Remove(other.transform.parent);
		}
		else if (other.CompareTag("Equipment"))
		{
			other.transform.parent.GetComponent<Equipment>().TargetLockTurnGreen();
			enemys.Remove(other.transform);
		}
		else if (other.CompareTag("Warplane"))
		{
			other.transform.root.GetComponent<Enemy>().TargetLockTurnGreen();
			enemys.Remove(other.transform);
		}
	}

	public virtual Transform[] GetTarget()
	{
		ClearNull();
		return (Transform[])enemys.ToBuiltin(typeof(Transform));
	}

	/// <summary>
	/// Discards leading entries that test false, one at a time, and returns the first live one, or
	/// null once the list is empty. Dead entries further back stay.
	/// </summary>
	public virtual object GetFristTarget()
	{
		if (enemys.length > 0)
		{
			while (!RuntimeServices.ToBool(enemys[0]))
			{
				enemys.RemoveAt(0);
				if (enemys.length == 0)
				{
					return null;
				}
			}
			return enemys[0];
		}
		return null;
	}

	/// <summary>
	/// Counts the entries that test false after coercion to Transform, then calls Remove(null) once
	/// per counted entry.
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
