/*
 * Serializable record of one boss step: the Action to take, the weapons, UAV colour and spawn
 * points it uses, and the wait before the next step.
 */
using UnityEngine;

[System.Serializable]
public class BossAction {

	[System.Serializable]
	public enum Action{
		Attack_Bullet,
		Attack_Missile,
		Attack_UAV,
		Attack_Laser,
		Attack_Cannon,
		StartFlee,
		StopFlee,
		Transformation,
		OpenShield,
		CloseShield,
	}

	public Action action;

	public int weaponGuidIndex = 0;

	public int uavColor = 0;

	public int nextActionWaitTime;

	public BossAAG[] bossAAGs;
	public BossGAM[] bossGAMs;
	public BossLaser[] bossLasers;
	public Transform[] uavBornPoints;
}
