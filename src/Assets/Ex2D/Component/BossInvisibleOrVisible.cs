/*
 * Lights a boss's target lock only after Show has armed it, hiding the lock off screen and
 * re-showing it when visible.
 */
using UnityEngine;
using System.Collections;

public class BossInvisibleOrVisible : MonoBehaviour {
	public TargetLock targetLock;
	public bool isActive;
	
	void OnBecameInvisible(){
		if(isActive && targetLock){
			targetLock.gameObject.SetActive(false);
		}
	}
	void OnBecameVisible(){
		if(isActive && targetLock){
			
			targetLock.gameObject.SetActive(true);
			// Also turns the lock off and on again one frame later through OnOff.
			StartCoroutine(OnOff());
		}
	}
	
	/// <summary>
	/// Arming needs a targetLock; without one isActive stays false, so the visibility callbacks do
	/// nothing.
	/// </summary>
	public void  Show() {
		if(targetLock){
			isActive = true;
		}
	}
	
	public IEnumerator OnOff(){
		yield return null;
		// 强制刷新一次
		targetLock.gameObject.SetActive(false);
		targetLock.gameObject.SetActive(true);
	}
}
