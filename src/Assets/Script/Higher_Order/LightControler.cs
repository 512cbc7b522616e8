/*
 * Sweeps a light's yaw back and forth at speed degrees per second. Left lights swing between 45
 * and 135 degrees, right lights between 225 and 315. isReverse flips the direction at each end. At
 * speed 30, each 90-degree swing takes 3 seconds.
 */
using UnityEngine;

public class LightControler : MonoBehaviour {
	public Transform target;
	public bool isLeft;
	public bool isReverse;
	public int speed;
	
		// Update is called once per frame
		void  Update () {
			//如果光是在开始灯的左方
			if(isLeft){
				if(!isReverse){
					// The check reads localEulerAngles, which come back in 0 to 360, so the light
					// needs to start within its range for the sweep to hold.
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y + Time.deltaTime*speed,transform.localEulerAngles.z);	
					if(transform.localEulerAngles.y >= 135)
						isReverse = true;
					}else{
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y - Time.deltaTime*speed,transform.localEulerAngles.z);	
					if(transform.localEulerAngles.y <= 45)
						isReverse = false;
					}
				}else if(!isLeft){
				//如果光是在开始灯的右方
				if(!isReverse){
					// Right lights start by turning down toward 225, the mirror image of left
					// lights.
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y - Time.deltaTime*speed,transform.localEulerAngles.z);	
					if(transform.localEulerAngles.y <= 225)
						isReverse = true;
					}else{
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y + Time.deltaTime*speed,transform.localEulerAngles.z);	
					if(transform.localEulerAngles.y >= 315)
						isReverse = false;
					}
					}
					}
}
