/*
 * Places an enemy marker on a minimap bar from -10 at the end point to 0 at the start point, based
 * on the enemy's distance to the end. The marker is created as a child of the CheckPoints object
 * in Start. For moving planes, the distance is sampled every second and the marker eases toward it
 * every 0.03 seconds. BeDestroy converts the marker and stops both updates.
 */
using UnityEngine;

public class EnemyCompletionPoint : MonoBehaviour {
	public bool isPlane;//是否為平面飛機，將決定小地圖座標更新方式
	public GameObject miniCheckPoint_Prefab;
	//小地圖 Sprite 的 Pivot 在中心，產生的座標會在圓心
	public float height;//調整小地圖 Sprite 在地圖上的高度（相對圓心）
	private Transform checkPointsFather;
	private Transform startPoint;
	private Transform endPoint;
	private MiniCheckPointState miniCheckPoint;
	private float totalDistance;
	private float distance;//剩餘距離
	/// <summary>
	/// Only ever shrinks, so the marker never moves back toward the start.
	/// </summary>
	private float oldDistance;//飛機前進即更新，保持小地圖敵機不後退
	// Use this for initialization
	void Start () {
		checkPointsFather = GameObject.FindWithTag("CheckPoints").transform;
		startPoint = GameObject.FindWithTag("StartPoint").transform;
		endPoint = GameObject.FindWithTag("EndPoint").transform;
		miniCheckPoint = ((GameObject)Instantiate(miniCheckPoint_Prefab)).GetComponent<MiniCheckPointState>();
		miniCheckPoint.transform.parent = checkPointsFather;
		totalDistance = Vector3.Distance(startPoint.position, endPoint.position);
		distance = Vector3.Distance(transform.position, endPoint.position);
		oldDistance = distance;
		// 10/total*distance - 10 maps distance to the bar; with total 1000 and distance 500 the
		// marker sits at -5.
		miniCheckPoint.transform.localPosition = new Vector3(10/totalDistance*distance-10, 0+height, 0);
		if(isPlane){
			//排程各種天敵的更新
			InvokeRepeating("UpdatePosition",1,1);
			InvokeRepeating("UpdatePosition2",0.03f,0.03f);
		}
		}
		public void UpdatePosition(){
		distance = Vector3.Distance(transform.position, endPoint.position);
		// Larger samples are ignored, so an enemy moving away from the end leaves the marker where
		// it is.
		if(distance < oldDistance)
			oldDistance = distance;
		}
		public void UpdatePosition2(){
		//座標插值更新
		float x = Mathf.Lerp(miniCheckPoint.transform.localPosition.x,Mathf.Clamp(10/totalDistance*oldDistance-10,-10f,0),Time.deltaTime*2);
		miniCheckPoint.transform.localPosition = new Vector3(x, miniCheckPoint.transform.localPosition.y, miniCheckPoint.transform.localPosition.z);
	}
	public void BeDestroy(){
		miniCheckPoint.Convert();
		if(isPlane){
		CancelInvoke("UpdatePosition");
		CancelInvoke("UpdatePosition2");
		}
	}
}
