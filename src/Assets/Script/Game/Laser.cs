using UnityEngine;

public class Laser : MonoBehaviour {
	public float speed = 1;
	private float size = 1;//光束外层调动比例
	public Transform laserOut;//靠近中心店，外面一圈可以旋转
	public Renderer laserIn;//中心点，不运动
	public Collider laserCollider;
	private bool isFire;//是否是开火状态
	private bool isLargen = true;//是否在变大
	/// <summary>
	/// Optional; called each time a beam pulse finishes shrinking.
	/// </summary>
	private Boo.Lang.ICallable callBack;
	
	// Use this for initialization
	void Start () {
		this.audio.volume = 0.5f;
	}
	//发射激光
	public void LaunchLaser(){
		// Reset deactivates the object and cancels any pending Fire, so a relaunch never inherits
		// an earlier shot.
		Reset();
		gameObject.SetActive(true);
		//一个2~3之间的数字进行延时开火
		Invoke("Fire", Random.Range(2.0f,3.0f));
		this.audio.Play();
	}
	
	//发射激光
	public void LaunchLaser(Boo.Lang.ICallable func){
		Reset();
		gameObject.SetActive(true);
		callBack = func;
		//一个2~3之间的数字进行延时开火
		Invoke("Fire", Random.Range(2.0f,3.0f));
		this.audio.Play();
	}
	
	//所有复位
	public void Reset(){
		gameObject.SetActive(false);
		laserCollider.enabled = false;
		laserIn.material.SetColor("_TintColor",new Color(0.235f,0.36f,0.729f,0.5f));
		laserOut.renderer.enabled = false;
		// The Z scale of 1500 stretches the beam; only X and Y pulse while firing.
		transform.localScale = new Vector3(1, 1, 1500);
		size = 1;//光束外层调动比例
		isFire = false;
		isLargen = true;
		CancelInvoke("Fire");
	}
	public void Fire(){
		isFire = true;
		//打开开火状态使用的组建
		laserCollider.enabled = true;
		laserOut.renderer.enabled = true;
		laserIn.material.SetColor("_TintColor",Color.red);
	
	}
	void Update()
	{
		//旋转
		laserOut.Rotate(new Vector3(0,10000*Time.deltaTime,0));
		if(isFire){
			//开火状态变大、缩小
			if(isLargen){
				// Lerp approaches 10 without reaching it, hence the switch at 9.9; shrinking
				// likewise stops below 0.1.
				size = Mathf.Lerp(size,10,Time.deltaTime*speed);
				if(size > 9.9f){
					isLargen = false;
				}
			}else{
				size = Mathf.Lerp(size,0,Time.deltaTime*speed);
				if(size < 0.1f){
					isLargen = true;
					if(callBack != null)
					callBack.Call(new object[0]);
					// One grow-and-shrink pulse per launch, then the object deactivates until
					// relaunched.
					gameObject.SetActive(false);
					
				}
			}
			transform.localScale = new Vector3(size, size, 1500);
		}
		}
		//激光的碰撞函数
		void OnTriggerEnter(Collider other){
			if(other.CompareTag("Warplane")){
				//令激光的碰撞区失效
					 other.transform.root.GetComponent<WarPlane>().warplaneProperty.BeHit(1,other.transform.position);
						   // Fire is the only place that re-enables the collider, so a plane is
						   // hit at most once per launch.
						   laserCollider.enabled = false;
				}
			}
		}
