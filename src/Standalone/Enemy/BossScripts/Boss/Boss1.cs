/*
 * Drives a boss that always flies forward, runs scripted attack and behaviour actions on a timed
 * loop, and steers according to its move mode. Start finds the player's plane, schedules the
 * looping CircleAction chain with Invoke, and calls MoveMode, which picks the Move delegate and
 * the repeating distance checks. Action turns each BossAction into a coroutine or a state change.
 * TriggerCondition, fed the current hp by BossProperty, interrupts the loop to play the trigger
 * actions once and then resumes it. The distance checks set targetSpeed, Update eases speed toward
 * it, and BossBeDestroy cancels the schedules and starts the explosion and smoke sequences.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Boss1 : MonoBehaviour {
	
	public Camera closeUpCamera;
	public int triggerConditionHp;
	
	public MoveMode bossMoveMode;
	
	public BossAction[] bossCircleActions;
	public BossAction[] bossTriggerActions;
	
	public GameScore gameScore;
	public BossProperty bossProperty;
	
	[HideInInspector]
	public Transform player;
	[HideInInspector]
	public Transform playerHitPoint;
	public Transform playerMissileHitPoint;
	[HideInInspector]
	public WarplaneControler playerWarplaneControler;
	
	public float speed = 600;
	public int targetSpeed = 600;
	
	public GameObject destroySmoke_Prefab;
	public GameObject explosion_Prefab;
	
	public GameObject missilePrefab;
	public GameObject flakPrefab;
	
	public GameObject uav_Red;
	public GameObject uav_Yellow;
	public GameObject uav_Blue;
	
	public Transform wingL;
	public Transform wingR;
	
	/// <summary>
	/// Position in bossCircleActions; it is not reset by a trigger interruption, so the loop
	/// resumes where it stopped.
	/// </summary>
	private int circleIndex;
	public int circleActionStartTime;
	private int circleActionTime;
	
	private int triggerIndex;
	private int triggerActionStartTime;
	private int triggerActionTime;
	
	public bool transformationSwitch;
	public int transformationState;
	
	/// <summary>
	/// Per-frame steering set by MoveMode; it stays null for Fixed and PathMove, so Update then
	/// only moves the boss forward.
	/// </summary>
	private System.Action Move;
	private int distance;
	
	public Transform bossBody;
	private Vector3 newPosition;
	private Vector3 oldPosition;
	private Vector3 newDirection;
	private Vector3 oldDirection;
	/// <summary>
	/// Signed horizontal turn measured by UpdateAngle every 0.5 s; LateUpdate banks the body from
	/// it.
	/// </summary>
	private float angle;
	
	private bool findPlayer;
	
	public Transform[] explosionPoints;
	public GameObject[] smokePoints;
	
	public void Start () {
		// Needs an object tagged "UICamera" that carries a SceneManager, otherwise Start throws
		// and nothing is scheduled.
		player = GameObject.FindWithTag("UICamera").GetComponent<SceneManager>().warPlane.transform;
		playerHitPoint = player.GetComponent<WarPlane>().hitPoint;
		playerMissileHitPoint = player.GetComponent<WarPlane>().missileHitPoint;
		playerWarplaneControler = player.GetComponent<WarplaneControler>();
		
		// The chain only starts when there is at least one circle action, so CircleAction never
		// indexes an empty array.
		if(bossCircleActions.Length>0)	Invoke("CircleAction",circleActionStartTime);
		
		MoveMode();
	}
	
	public void Update () {
		// Closes a fraction deltaTime of the gap each frame, so speed changes smoothly instead of
		// jumping to targetSpeed.
		speed = Mathf.Lerp(speed,targetSpeed,Time.deltaTime);
		// Moves along local z by speed divided by 3.6 per second; at 600 that is about 166.7 units
		// per second.
		transform.Translate(new Vector3(0,0,speed/3.6f*Time.deltaTime));
		
		//移动与方向
		if(Move != null)	Move();
	}
	
	//循环动作
	public void CircleAction() {
		BossAction bossAction = bossCircleActions[circleIndex];
		Action(bossAction);
		
		//告知何时执行动作
		Invoke("CircleAction",bossAction.nextActionWaitTime);
		
		//用于轮询方法
		circleIndex++;
		// Wraps around, so with three actions the order is 0, 1, 2, 0, …
		if(circleIndex>=bossCircleActions.Length)	circleIndex = 0;
	}
	
	//触发动作
	public void TriggerAction() {
		BossAction bossAction = bossTriggerActions[triggerIndex];
		Action(bossAction);
		
		//用于轮询方法
		triggerIndex++;
		// After the last trigger action the index resets, and the circle loop resumes after that
		// action's wait time.
		if(triggerIndex>=bossTriggerActions.Length) {
			triggerIndex = 0;
			
			if(bossCircleActions.Length>0)	Invoke("CircleAction",bossAction.nextActionWaitTime);
		} else {
			Invoke("TriggerAction",bossAction.nextActionWaitTime);
		}
	}
	
	//当boss生命值到达了某个阈值时，触发动作
	public void TriggerCondition(int nowHp) {
		// Fires only on an exact match, so a hit that jumps past the threshold (for example 11 to
		// 9 with a threshold of 10) does not trigger.
		if(nowHp == triggerConditionHp) {
			CancelInvoke("CircleAction");
			if(bossTriggerActions.Length > 0)	TriggerAction();
		}
	}
	
	//boss动作
	public void Action(BossAction actionGuid) {
		//依据于不同动作，生成不同子弹
		switch(actionGuid.action) {
			// Every attack coroutine fires its items one at a time, 0.2 s apart.
			case BossAction.Action.Attack_Bullet:	StartCoroutine( LaunchFlak(actionGuid.bossAAGs) );	break;
			case BossAction.Action.Attack_Missile:	StartCoroutine( LaunchMissile(actionGuid.bossGAMs) );	break;
			case BossAction.Action.Attack_UAV:	StartCoroutine( LaunchUAV(actionGuid.uavColor,actionGuid.uavBornPoints) );	break;
			case BossAction.Action.Attack_Laser:	StartCoroutine( LaunchLaser(actionGuid.bossLasers) );	break;
			case BossAction.Action.Attack_Cannon:	LaunchCannon();	break;
			case BossAction.Action.StartFlee:	StartFlee();	break;
			case BossAction.Action.StopFlee:	StopFlee();	break;
			// Transformation runs every 0.03 s until it snaps the wings into place and cancels
			// itself.
			case BossAction.Action.Transformation:	transformationSwitch = true; InvokeRepeating("Transformation",0.03f,0.03f);	break;
			case BossAction.Action.OpenShield:	OpenShield();	break;
			case BossAction.Action.CloseShield:	CloseShield();	break;
		}
	}
	
	//发射子弹
	public IEnumerator LaunchFlak(BossAAG[] bossAAGs) {
		foreach(BossAAG bossAAG in bossAAGs) {
			bossAAG.ActiveAAG(playerMissileHitPoint);
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	//发射导弹
	public IEnumerator LaunchMissile(BossGAM[] bossGAMs) {
		foreach(BossGAM bossGAM in bossGAMs) {
			// The missile's Initialize_Boss coroutine runs on this boss, so it stops if the boss
			// is disabled or destroyed.
			StartCoroutine( ((GameObject)Instantiate(missilePrefab,bossGAM.firePoint.position,bossGAM.firePoint.rotation)).GetComponent<Rocket>().Initialize_Boss(player,playerMissileHitPoint) );
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	//发射无人机
	public IEnumerator LaunchUAV(int uavColor,Transform[] uavBornPoints) {
		// 0 spawns yellow, 1 red and 2 blue; any other value spawns nothing.
		switch(uavColor) {
			case 0:
				foreach(Transform uavPosition in uavBornPoints) {
					((GameObject)Instantiate(uav_Yellow,uavPosition.position,uavPosition.rotation)).GetComponentInChildren<UAV_Boss>().Active();
					yield return new WaitForSeconds(0.2f);
				}
				break;
			case 1:
				foreach(Transform uavPosition in uavBornPoints) {
					((GameObject)Instantiate(uav_Red,uavPosition.position,uavPosition.rotation)).GetComponentInChildren<UAV_Boss>().Active();
					yield return new WaitForSeconds(0.2f);
				}
				break;
			case 2:
				foreach(Transform uavPosition in uavBornPoints) {
					((GameObject)Instantiate(uav_Blue,uavPosition.position,uavPosition.rotation)).GetComponentInChildren<UAV_Boss>().Active();
					yield return new WaitForSeconds(0.2f);
				}
				break;
		}
	}
	
	//发射激光
	public IEnumerator LaunchLaser(BossLaser[] bossLasers) {
		foreach(BossLaser bossLaser in bossLasers) {
			bossLaser.ActiveLaser(player);
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	//隔空输出
	public void LaunchCannon() {
		
	}
	
	//开始逃跑
	public void StartFlee() {
		switch(bossMoveMode) {
			// Cancelling the distance check stops it from overwriting the flee speed of 2000.
			case global::MoveMode.LineMove:	targetSpeed = 2000;	CancelInvoke("CheckDistance");	break;
			case global::MoveMode.RandomMove:	targetSpeed = 2000;	CancelInvoke("CheckDistance_RandomMove");	break;
			case global::MoveMode.Fixed:	break;
			case global::MoveMode.PathMove:	break;
		}
	}
	
	//停止逃跑
	public void StopFlee() {
		switch(bossMoveMode) {
			// The restarted check resets targetSpeed after one second.
			case global::MoveMode.LineMove:	InvokeRepeating("CheckDistance",1,1);	break;
			case global::MoveMode.RandomMove:	InvokeRepeating("CheckDistance_RandomMove",1,1);	break;
			case global::MoveMode.Fixed:	break;
			case global::MoveMode.PathMove:	break;
		}
	}
	
	//变形
	public void Transformation() {
		if(transformationSwitch)
			if(transformationState == 0) {
				// Each call turns the wings by 5 × the last frame's deltaTime degrees, so the
				// speed follows the frame rate, not the 0.03 s interval.
				Vector3 wingLAngles = wingL.localEulerAngles;
				wingLAngles.z -= Time.deltaTime*5;
				wingL.localEulerAngles = wingLAngles;
				Vector3 wingRAngles = wingR.localEulerAngles;
				wingRAngles.z += Time.deltaTime*5;
				wingR.localEulerAngles = wingRAngles;
				// The left wing starts near 0, and z reads back wrapped near 360, so it counts
				// down until it reaches 271. Both wings then snap to 270 and 90.
				if(wingL.localEulerAngles.z <= 271) {
					wingLAngles = wingL.localEulerAngles;
					wingLAngles.z = 270;
					wingL.localEulerAngles = wingLAngles;
					wingRAngles = wingR.localEulerAngles;
					wingRAngles.z = 90;
					wingR.localEulerAngles = wingRAngles;
					
					transformationSwitch = false;
					transformationState = 1;
					CancelInvoke("Transformation");
				}
			} else {
				Vector3 wingLAngles = wingL.localEulerAngles;
				wingLAngles.z += Time.deltaTime*5;
				wingL.localEulerAngles = wingLAngles;
				Vector3 wingRAngles = wingR.localEulerAngles;
				wingRAngles.z -= Time.deltaTime*5;
				wingR.localEulerAngles = wingRAngles;
				// Only the left wing is tested; the right wing is assumed to mirror it and is
				// snapped to 0 with it.
				if(wingL.localEulerAngles.z >= 359) {
					wingLAngles = wingL.localEulerAngles;
					wingLAngles.z = 0;
					wingL.localEulerAngles = wingLAngles;
					wingRAngles = wingR.localEulerAngles;
					wingRAngles.z = 0;
					wingR.localEulerAngles = wingRAngles;
					
					transformationSwitch = false;
					transformationState = 0;
					CancelInvoke("Transformation");
				}
			}
	}
	
	//开启盾牌
	public void OpenShield() {
		
	}
	
	//关闭盾牌
	public void CloseShield() {
		
	}
	
	//移动模式
	public void MoveMode() {
		// Inside this class the method named MoveMode hides the enum of the same name, so the enum
		// is reached through global::.
		switch(bossMoveMode) {
			case global::MoveMode.LineMove:	InvokeRepeating("CheckDistance",1,1);	Move = LineMove;	break;
			// Setting old and new to the current position makes the first UpdateAngle measure zero
			// displacement.
			case global::MoveMode.RandomMove:	newPosition  = transform.position;	oldPosition = newPosition;
					InvokeRepeating("UpdateAngle",0.03f,0.5f);	InvokeRepeating("CheckDistance_RandomMove",1,1);	Move = RandomMove;	break;
			case global::MoveMode.Fixed:	Fixed();	break;
			case global::MoveMode.PathMove:	PathMove();	break;
		}
	}
	//直线移动
	public void LineMove() {
		
	}
	
	//当玩家过近时，增速跑；距离拉开后，复原
	public void CheckDistance() {
		distance = (int)Vector3.Distance(transform.position,player.position);
		// Bands by whole-unit distance: under 800 outrun the player by 50, 800–899 match the
		// player, 900–1500 cruise at 600. Beyond 1500 it slows by the excess, clamped to 0–3000;
		// player speed 900 at distance 1700 gives 700.
		if(distance<800) 	targetSpeed = (int)(playerWarplaneControler.speed + 50);
		else if(distance<900)	targetSpeed = (int)playerWarplaneControler.speed;
		else if(distance>1500)	targetSpeed = (int)Mathf.Clamp(playerWarplaneControler.speed-(distance-1500),0f,3000f);
		else	targetSpeed = 600;
	}
	//随机移动
	public void RandomMove() {
		if(!findPlayer) {
			Vector3 eulerAngles = transform.eulerAngles;
			// LerpAngle takes the short way across 359/0; pitch and roll level out while yaw is
			// kept, so the boss flies straight ahead.
			eulerAngles.x = Mathf.LerpAngle(eulerAngles.x,0,Time.deltaTime);
			transform.eulerAngles = eulerAngles;
			eulerAngles = transform.eulerAngles;
			eulerAngles.z = Mathf.LerpAngle(eulerAngles.z,0,Time.deltaTime);
			transform.eulerAngles = eulerAngles;
		} else {
			FindPlayer();
		}
	}
	//寻找玩家
	public void FindPlayer() {
		// Turns toward the player by only deltaTime × 0.3 of the remaining rotation each frame.
		transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.LookRotation(player.position-transform.position),Time.deltaTime*0.3f);
		
		// Below y = 0 the pitch is also eased toward level, which works against the turn toward a
		// low player.
		if(transform.position.y<0) {
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.x = Mathf.LerpAngle(eulerAngles.x,0,Time.deltaTime);
			transform.eulerAngles = eulerAngles;
		}
	}
	//当玩家远离时，主动寻找玩家；当玩家靠近时，停止寻找玩家
	public void CheckDistance_RandomMove() {
		distance = (int)Vector3.Distance(transform.position,player.position);
		// Under 300 it outruns the player and from 300 to 499 it matches the player; in both bands
		// findPlayer keeps its last value. From 500 to 1000 it stops seeking and cruises at 600,
		// and beyond 1000 it seeks at 300.
		if(distance<300) 	targetSpeed = (int)(playerWarplaneControler.speed + 50);
		else if(distance<500)	targetSpeed = (int)playerWarplaneControler.speed;
		else if(distance>1000) {
			findPlayer = true;
			targetSpeed = 300;
		} else {
			findPlayer = false;
			targetSpeed = 600;
		}
	}
	//计算angle增量
	public void UpdateAngle() {
		newPosition  = transform.position;
		// Horizontal displacement over the last 0.5 s; the Vector2 result is stored with z set to
		// 0.
		newDirection = new Vector2(newPosition.x,newPosition.z) - new Vector2(oldPosition.x,oldPosition.z);
		// Vector2.Angle is unsigned, from 0 to 180, and an exact 90 is replaced by 0.
		angle = Vector2.Angle(newDirection,oldDirection);
		angle = (angle!=90) ? angle : 0;
		// The sign comes from the side of the boss that the old position lies on.
		if(transform.InverseTransformPoint(oldPosition).x>0)	angle *= -1;
		oldPosition = newPosition;
		oldDirection = newDirection;
	}
	//让飞机有一个微微的弯曲感觉
	public void LateUpdate() {
		Vector3 bodyAngles = bossBody.localEulerAngles;
		// The roll target is twice the measured turn, so a 10° turn gives ±20°. In other move
		// modes angle stays 0 and the body eases back level.
		bodyAngles.z = Mathf.LerpAngle(bodyAngles.z,angle*2,Time.deltaTime*2);
		bossBody.localEulerAngles = bodyAngles;
	}
	//固定
	public void Fixed() {
		
	}
	//路线移动
	public void PathMove() {
		
	}
	
	//当boss被摧毁时
	public void BossBeDestroy() {
		// All action and distance schedules are cancelled so that targetSpeed stays at 400.
		// UpdateAngle and any running Transformation keep going.
		CancelInvoke("CircleAction");
		CancelInvoke("TriggerAction");
		CancelInvoke("CheckDistance");
		CancelInvoke("CheckDistance_RandomMove");
		// Clearing the flag lets RandomMove level the boss instead of steering at the player.
		findPlayer = false;
		targetSpeed = 400;
		
		StartCoroutine( Explosion() );
		StartCoroutine( Smoke() );
	}
	
	//爆炸
	public IEnumerator Explosion() {
		if(explosionPoints.Length>0) {
			foreach(Transform point in explosionPoints) {
				Instantiate(explosion_Prefab,point.position,point.rotation);
				// Explosions spread over random 0.5–1.5 s gaps, one per point, while Smoke runs
				// alongside.
				yield return new WaitForSeconds(Random.Range(0.5f,1.5f));
			}
		}
	}
	
	//冒烟
	public IEnumerator Smoke() {
		if(smokePoints.Length>0)
			foreach(GameObject smokePoint in smokePoints) {
				// Smoke points are objects that already exist and are switched on, not
				// instantiated.
				smokePoint.SetActive(true);
				yield return new WaitForSeconds(Random.Range(0.5f,1.5f));
			}
	}
}
