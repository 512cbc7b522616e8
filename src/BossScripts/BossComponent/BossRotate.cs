/*
 * Spins the object about its local up axis at speed degrees per second; reverse flips the
 * direction once in Start.
 */
using UnityEngine;

[System.Serializable]
public class BossRotate : MonoBehaviour {
	
	public int speed;
	public bool reverse;
	
	public void Start () {
		if(reverse)	speed *= -1;
	}
	
	public void Update () {
		transform.Rotate(Vector3.up*Time.deltaTime*speed);
	}
}
