/*
 * Spawns the missile prefab once at start and destroys it after one second.
 */
using UnityEngine;

public class InstantiatePrefabPrewarming : MonoBehaviour {
	
	void Start(){
		Prewarm();
	}
	
	public void Prewarm(){
		Destroy((GameObject)Instantiate(missile,transform.position,transform.rotation),1);
	}
	
	public GameObject missile;
}
