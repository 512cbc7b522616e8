/*
 * Forwards lock colour and reset calls to its targetLock, and on a hit stops its gate or destroys
 * itself.
 */
using UnityEngine;

public class Equipment : MonoBehaviour {
	public TargetLock targetLock;
	public Gate gate;
	public void Reset(){
		targetLock.Reset();
		
	}
	public void TargetLockTurnRed(){
		targetLock.TurnRed();
	}
	public void TargetLockTurnGreen(){
		targetLock.TurnGreen();
	}
	public void BeHit(){
		if(gate){
		gate.StopGate();
		}else{
		Destroy(gameObject);
		}
	}
}
