/*
 * Shows an equipment's target lock when it is visible and within 1000 units of the player. While
 * it is farther away, the distance is rechecked every 0.5 seconds. Going off screen hides the lock
 * and stops the checks.
 */
using UnityEngine;

public class EquipmentInvisibleOrVisible : MonoBehaviour {
	public Transform player;
	public TargetLock targetLock;
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player").transform;
	}
	//优化函数
	void OnBecameInvisible(){
		//当跳出当前屏幕
		targetLock.gameObject.SetActive(false);
		CancelInvoke("CheckDistance");
	}
	
	void OnBecameVisible(){
		if(!IsInvoking("CheckDistance")){
			CheckDistance();
		}
	}
	//自定义方法。扫描符合几个条件后还再出现在镜头里的目标，赋予活力光圈
	public void  CheckDistance() {
		//当被跳出镜头的物体在1000以内出镜头
		if(Vector3.Distance(player.position,transform.position) <= 1000){
			// Once near, the lock stays on and polling ends until the next time it becomes
			// visible.
			targetLock.gameObject.SetActive(true);
			CancelInvoke("CheckDistance");
			//如果被跳出镜头的物体超过1000米，用重复调用暴力扫描
			}else{
			if(!IsInvoking("CheckDistance")){
				InvokeRepeating("CheckDistance",0.5f,0.5f);
				}
				}
				}
}
