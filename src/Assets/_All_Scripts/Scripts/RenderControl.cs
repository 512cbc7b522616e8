/*
 * Waits one second after Start, then turns off shadow casting and receiving on this object's
 * renderer.
 */
using UnityEngine;
using System.Collections;

public class RenderControl : MonoBehaviour
{
	public IEnumerator Start ()
	{
		yield return new WaitForSeconds(1f);

		renderer.receiveShadows = false;
		renderer.castShadows = false;
	}
}
