/*
 * Damages a war plane once, on the first trigger contact; the beDestroy flag then blocks any later
 * hits.
 */
using UnityEngine;

public class ExplosionWithDamage : MonoBehaviour {
	public bool beDestroy;
	void OnTriggerEnter(Collider other){
		if(!beDestroy){
			if(other.CompareTag("Warplane"))
			{
				beDestroy = true;
                other.transform.root.GetComponent<WarPlane>().warplaneProperty.BeHit(1,transform.position);
			}
		}
	}	
}
