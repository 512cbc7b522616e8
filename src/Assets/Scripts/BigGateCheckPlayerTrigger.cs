using System;
using UnityEngine;

[Serializable]
public class BigGateCheckPlayerTrigger : MonoBehaviour
{
	public Gate[] gates;

	/// <summary>
	/// Any collider starts every gate, again on each entry, since there is no tag check.
	/// </summary>
	public virtual void OnTriggerEnter()
	{
		foreach (var gate in gates) gate.StartGate();
	}
	
	public virtual void Main()
	{
	}
}
