/*
 * Slides a gate between heights min and max. A gate in state 0 rises at 50*speed units per second,
 * and one in state 1 falls at 5*speed, so closing is ten times slower. Motion starts startTime
 * seconds after Start or Reset when isTimer is set, or when StartGate is called directly. StopGate
 * halts it where it is, and the gate clamps to its limit on arrival.
 */
using UnityEngine;

public class Gate : MonoBehaviour {
	public bool isTimer = true;
	private bool start;
	public float startTime;
	public int gateState;//0：打开狀態，趴在地上，運動是向上移動，1：關閉狀態，相反
	public int max;
	public int min;
	public float speed = 1;
	
	public void Reset () {
		// Puts the gate back at its starting height before rescheduling, so Reset can be called
		// mid-move.
		if(gateState == 0){
			transform.localPosition =new Vector3(transform.localPosition.x, min ,transform.localPosition.z);
			}else{
			transform.localPosition =new Vector3(transform.localPosition.x, max ,transform.localPosition.z);
		}
		// Cancelling first keeps two pending starts from piling up on repeated resets.
		CancelInvoke("StartGate");
		start = false;
		if(isTimer)
			Invoke("StartGate",startTime);
	}
    // Use this for initialization
    void Start()
    {
		if(gateState == 0){
			transform.localPosition =new Vector3(transform.localPosition.x, min ,transform.localPosition.z);
			}else{
			transform.localPosition =new Vector3(transform.localPosition.x, max ,transform.localPosition.z);
		}
        if(isTimer)
            Invoke("StartGate",startTime);
	}

    public void StartGate()
    {
        start = true;
    }
	
	public void StopGate()
    {
    	CancelInvoke("StartGate");
    	start = false;
    }
    void Update()
    {
		if(start){
			if(gateState == 0){
				// With speed 1, min 0 and max 100, rising takes 2 seconds; falling back would take
				// 20.
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 50*Time.deltaTime*speed, transform.localPosition.z);
				if(transform.localPosition.y >= max){
		   		 transform.localPosition =new Vector3(transform.localPosition.x, max ,transform.localPosition.z);
				 start = false;
				}
				}else if(gateState == 1){
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 5*Time.deltaTime*speed, transform.localPosition.z);
				if(transform.localPosition.y <= min){
		   		 transform.localPosition =new Vector3(transform.localPosition.x, min ,transform.localPosition.z);
				 start = false;
				}
			}
		}
	}

}
