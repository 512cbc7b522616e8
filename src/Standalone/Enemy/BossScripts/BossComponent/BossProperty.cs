/*
 * Holds a boss's hit points. Start scales maxHp, and for some bosses Boss1's trigger threshold, by
 * boss number and mission number. BeHit subtracts damage and forwards the hp to Boss1 for trigger
 * checks. The first hit that reaches 0 or less runs destruction, scoring and the player's GameOver
 * coroutine once.
 */
using UnityEngine;

[System.Serializable]
public class BossProperty : MonoBehaviour {
	
	//boss编号
	public int bossNum;
	
	//boss类
	public Enemy enemy;
	public Boss1 boss1;
	
	//boss总血量
	public int maxHp;
	//boss当前血量
	private int hp;
	//布尔量，用于判定boss是否被摧毁，主要用于触发boss摧毁时事情
	private bool beDestroy;
	
	//初始化
	public void Start () {
		//根据不同boss，不同难度，设定不同血量
		switch(bossNum) {
			case 1:
				// For example boss 2 on mission 30 gets 20 hp and a trigger at 10. Above mission
				// 50, bosses 2 and 3 keep the inspector threshold, and boss 1 never sets one.
				if(PlayerInformation.missionNum>50)			maxHp = 15;
				else if(PlayerInformation.missionNum>25)	maxHp = 10;
				else if(PlayerInformation.missionNum>0)		maxHp = 7;
				break;
			case 2:
				if(PlayerInformation.missionNum>50)	{
					maxHp = 30;
				} else if(PlayerInformation.missionNum>25) {
					maxHp = 20;
					boss1.triggerConditionHp = 10;
				} else if(PlayerInformation.missionNum>0) {
					maxHp = 15;
					boss1.triggerConditionHp = 8;
				}
				break;
			case 3:
				if(PlayerInformation.missionNum>50)	{
					maxHp = 20;
				} else if(PlayerInformation.missionNum>25) {
					maxHp = 12;
					boss1.triggerConditionHp = 8;
				} else if(PlayerInformation.missionNum>0) {
					maxHp = 8;
					boss1.triggerConditionHp = 5;
				}
				break;
		}
		
		hp = maxHp;
	}
	
	//重置血量
	public void ResetHp() {
		// The beDestroy flag is left unchanged here.
		hp = maxHp;
	}
	
	//Boss受击
	public void BeHit(int damage) {
		hp -= damage;
		
		if(hp <= 0) {
			// The flag keeps further hits below zero from repeating the destruction sequence.
			if(!beDestroy) {
				beDestroy = true;
				boss1.BossBeDestroy();
				boss1.gameScore.DestroyBoss();
				StartCoroutine( boss1.player.GetComponent<WarPlane>().GameOver(boss1.transform,false) );
			}
		} else {
			enemy.targetLock.UpdateHp(maxHp,hp);
			boss1.TriggerCondition(hp);
		}
	}
}
