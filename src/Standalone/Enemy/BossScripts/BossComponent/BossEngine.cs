/*
 * Models one destructible boss engine with a small hit count scaled by mission number.
 * ActiveEngine must run first: it stores the owning Boss, enables the colliders and shows the lock
 * marker. Each BeHit removes one point. Reaching 0 disables the engine, spawns smoke that follows
 * the boss, and reports to the Boss.
 */
using UnityEngine;

[System.Serializable]
public class BossEngine : MonoBehaviour {
	
	private Boss boss;
	
	public BossInvisibleOrVisible bossInvisibleOrVisible;
	
	public int maxHp;
	private int nowHp;
	
	public EngineAnimation engineAnimation;
	
	public TargetLock targetLock;
	
	public Collider engineTrigger;
	public Collider engineCollider;
	
	public void Start () {
		// Mission 30 gives 3. A mission number of 0 or less keeps the inspector value.
		if(PlayerInformation.missionNum>50)			maxHp = 4;
		else if(PlayerInformation.missionNum>25)	maxHp = 3;
		else if(PlayerInformation.missionNum>0)		maxHp = 2;
		nowHp = maxHp;
	}
	
	//激活引擎
	public void ActiveEngine(Boss boss) {
		this.boss = boss;
		
		engineTrigger.enabled = true;
		engineCollider.enabled = true;
		targetLock.gameObject.SetActive(true);
		
		bossInvisibleOrVisible.Show();
		bossInvisibleOrVisible.isActive = true;
	}
	
	//引擎被击中
	public void BeHit() {
		nowHp--;
		targetLock.UpdateHp(maxHp,nowHp);
		
		// Only the hit that reaches exactly 0 runs BeDestroy.
		if(nowHp == 0)
			BeDestroy();
	}
	
	//引擎被摧毁
	public void BeDestroy() {
		engineAnimation.StopEngineAnimation();
		Vector3 triggerPosition = engineTrigger.transform.localPosition;
		// The trigger is moved far out of reach rather than disabled.
		triggerPosition.y = 10000;
		engineTrigger.transform.localPosition = triggerPosition;
		engineCollider.enabled = false;
		
		targetLock.gameObject.SetActive(false);
		targetLock.Reset();
		
		Transform smoke = ((GameObject)Instantiate(boss.destroySmoke_Prefab,transform.position,transform.rotation)).transform;
		// Parenting to the engine and zeroing the local pose aligns the smoke with the engine.
		// Reparenting to the boss keeps that world pose and makes the smoke follow the boss.
		smoke.parent = transform;
		smoke.localPosition = Vector3.zero;
		smoke.localEulerAngles = Vector3.zero;
		smoke.parent = boss.transform;
		
		Destroy(targetLock.gameObject);
		
		boss.EngineBeDestroy();
	}
	
	//targetLock变红
	public void TargetLockTurnRed() {
		targetLock.TurnRed();
	}
	
	//targetLock变绿
	public void TargetLockTurnGreen() {
		targetLock.TurnGreen();
	}
}
