/*
 * Handles a hit on an enemy. Ordinary enemies explode, add one to the destroyed count, notify
 * their completion point and remove themselves. Enemies with a bossProperty only pass one point of
 * damage to it.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public BossProperty bossProperty;
    private GameScore gameScore;
	public TargetLock targetLock;
	public EnemyCompletionPoint enemyCompletionPoint;
	public GameObject explosion_Prefab;

	// Use this for initialization
	void Start () {
		// The GameScore is looked up on the UICamera-tagged object.
		gameScore = GameObject.FindWithTag("UICamera").GetComponent<GameScore>();
	}
	
	public void TargetLockTurnRed(){
		targetLock.TurnRed();
	}
	public void TargetLockTurnGreen(){
		targetLock.TurnGreen();
	}
	public void BeHit(){
		if(!bossProperty){
			Instantiate(explosion_Prefab,transform.position,transform.rotation);
			//取得摧毁飞机数量，用在计算金额
			gameScore.SetDestroyEnemyCount(1);
			if(enemyCompletionPoint)
				enemyCompletionPoint.BeDestroy();
				//删除自身
				Destroy(gameObject);
				}else{
				bossProperty.BeHit(1);
			}
			

	}
}
