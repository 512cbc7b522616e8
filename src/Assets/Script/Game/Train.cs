/*
 * Hides the train message off screen and shows it again on screen only while it is active.
 */
using UnityEngine;

public class TrainInvisibleOrVisible : MonoBehaviour {
	public TrainsMassage trainsMassage;
	void OnBecameInvisible(){
		//当跳出当前屏幕
		trainsMassage.gameObject.SetActive(false);
	}
	
	void OnBecameVisible(){
		if(trainsMassage.isActive){
			trainsMassage.gameObject.SetActive(true);
		}
	}
}
