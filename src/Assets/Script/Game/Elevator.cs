/*
 * Moves a platform in one of two looping patterns chosen by mode. Mode 0 drops to -heightLimit,
 * then rises to a random fraction of that depth, then slides along z until |z| reaches 31 and
 * snaps back. Mode 1 moves straight down, or up when isReverse is set, and snaps back at its
 * limit. STATE is used only by mode 0.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {
	public Vector3 originPosition;
	public int widthLimit;
	public int heightLimit;
	public int speed;
	/// <summary>
	/// In mode 0, 0 means falling, 1 rising, and 2 sliding along z.
	/// </summary>
	public int STATE;
	/// <summary>
	/// Sign of the z slide; 1 moves toward +31, any other value is checked against -31.
	/// </summary>
	public int isRightMove = 1;
	public bool isReverse;
	public float randomHeight;
	public int mode;
	
	// Use this for initialization
	void Start () {
		if(mode == 0){
			// With heightLimit 20 and randomHeight 0.5, the platform drops to -20 and rises back
			// to -10.
			randomHeight = Random.Range(0.3f,0.7f);
			// The reset point keeps the starting x and z but uses height 0.
			originPosition = new Vector3(transform.localPosition.x , 0, transform.localPosition.z);
		}else if(mode==1){
			if(isReverse)
				originPosition = new Vector3(transform.localPosition.x , -36, transform.localPosition.z);
				else
				originPosition = new Vector3(transform.localPosition.x , 0, transform.localPosition.z);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(mode == 0){
			switch(STATE){
			case 0:
			transform.Translate(new Vector3(0, -speed*Time.deltaTime,0));
			if(transform.localPosition.y <= -heightLimit){
			STATE = 1;
			}
			break;
			
			case 1:
			transform.Translate(new Vector3(0, speed*Time.deltaTime,0));
			if(transform.localPosition.y >= -heightLimit*randomHeight){
			STATE = 2;
			}
			break;
			
			case 2:
			transform.Translate(new Vector3(0,0,speed*isRightMove*Time.deltaTime));
      		if(isRightMove == 1){
			if(transform.localPosition.z >= 31){
			ResetEleavtor_Mode00();
			}
			}else if(transform.localPosition.z <= -31){
			ResetEleavtor_Mode00();
			}
			break;
			}
			}else if(mode == 1){
			if(!isReverse){
			transform.Translate(new Vector3(0, -speed*Time.deltaTime,0));
			// Sinks 6 units past heightLimit before looping back to height 0.
			if(transform.localPosition.y <= -heightLimit-6){
			ResetEleavtor_Mode01();
			}
			}else{
			transform.Translate(new Vector3(0, speed*Time.deltaTime,0));
			if(transform.localPosition.y >= 0){
			ResetEleavtor_Mode01();
			}
			}
			}
			}

			// 跳床的重置
			public void ResetEleavtor_Mode00(){
			// A new fraction is drawn each cycle, so the rise height varies from lap to lap.
			randomHeight = Random.Range(0.3f,0.7f);
			transform.localPosition = originPosition;
			STATE = 0;
			
			}
			
			// 石柱的重置
			public void ResetEleavtor_Mode01(){
			transform.localPosition = originPosition;
			STATE = 0;
			}
}
