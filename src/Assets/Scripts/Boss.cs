/*
 * Drives a boss that paces the player's plane, fires staged weapons and breaks apart over three
 * engine groups. Start finds the player from the scene and begins a once-a-second distance check
 * that sets targetSpeed, and Update eases speed toward it. Attack always fires missiles, then
 * either opens a laser phase on one side or activates the current engine group. A 60-second timer,
 * or the loss of a whole side, sets bossState to 1 and makes the boss flee. The side flags,
 * bossTurretState and the engine counters are shared by all these paths.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Boss : MonoBehaviour
{
	public GameScore gameScore;

	[HideInInspector]
	public Transform player;

	[HideInInspector]
	public Transform playerHitPoint;

	[HideInInspector]
	public Transform playerMissileHitPoint;

	[HideInInspector]
	public WarplaneControler playerWarplaneControler;

	/// <summary>
	/// Current forward speed, eased toward targetSpeed each frame; Update divides it by 3.6, so it
	/// is treated as km/h.
	/// </summary>
	public float speed = 600;

	public int targetSpeed = 500;

	/// <summary>
	/// 0 until Flee or Flee_Now sets it to 1, after which Attack switches to its engine-phase
	/// branch.
	/// </summary>
	[HideInInspector]
	public int bossState;

	public BossGAM[] bossGAM;
	public BossAAG[] bossAAG_Lefts;
	public BossAAG[] bossAAG_Rights;
	public BossLaser[] bossLaser_Lefts;
	public BossLaser[] bossLaser_Rights;

	/// <summary>
	/// Index of the active engine group, 0 to 2; EngineBeDestroy raises it, and a value above 2
	/// means the boss is destroyed.
	/// </summary>
	private int bossEngineGuidNum;

	public BossEngine[] bossEngineGuid00;
	public BossEngine[] bossEngineGuid01;
	public BossEngine[] bossEngineGuid02;

	/// <summary>
	/// Runtime lists built from the inspector arrays in Start; the Remove methods shrink these, and
	/// an empty list marks that side's weapons as gone.
	/// </summary>
	public UnityScript.Lang.Array bossAAG_LeftArray;

	public UnityScript.Lang.Array bossAAG_RightArray;

	public UnityScript.Lang.Array bossLaser_LeftArray;

	public UnityScript.Lang.Array bossLaser_RightArray;

	private bool bossLeftWeaponBeDestroy;

	private bool bossRightWeaponBeDestroy;

	/// <summary>
	/// Records which side was activated last: true after the right side, false after the left; Flee
	/// uses it to pick which lasers to stop.
	/// </summary>
	private bool bossTurretState;

	public Transform uavBornPoint;
	public Collider bossTrigger;

	public GameObject destroySmoke_Prefab;
	public GameObject explosion_Prefab;
	public GameObject missilePrefab;
	public GameObject flakPrefab;

	/// <summary>
	/// Engines lost in the current group; reset to 0 each time it reaches 2.
	/// </summary>
	private int beDestroyEngineCount;
	private int distance;

	public Transform[] explosionPoints;
	public GameObject[] smokePoints;

	public GameObject uav_Yellow;
	public GameObject uav_Red;
	public GameObject uav_Blue;

	public virtual void Start()
	{
		player = GameObject.FindWithTag("UICamera").GetComponent<SceneManager>().warPlane.transform;
		playerHitPoint = player.GetComponent<WarPlane>().hitPoint;
		playerMissileHitPoint = player.GetComponent<WarPlane>().missileHitPoint;
		playerWarplaneControler = player.GetComponent<WarplaneControler>();
		bossAAG_LeftArray = new UnityScript.Lang.Array((IEnumerable)bossAAG_Lefts);
		bossAAG_RightArray = new UnityScript.Lang.Array((IEnumerable)bossAAG_Rights);
		bossLaser_LeftArray = new UnityScript.Lang.Array((IEnumerable)bossLaser_Lefts);
		bossLaser_RightArray = new UnityScript.Lang.Array((IEnumerable)bossLaser_Rights);
		// First check after 1 second, then every second; SpeedUp cancels this repetition and
		// SpeedDown restarts it.
		InvokeRepeating("CheckDistance", 1, 1);
	}

	public virtual void Update()
	{	
		// Lerp by deltaTime closes about that fraction of the gap each frame, so speed approaches
		// targetSpeed smoothly instead of jumping.
		speed = Mathf.Lerp(speed, targetSpeed, Time.deltaTime);
		transform.Translate(new Vector3(0, 0, speed / 3.6f * Time.deltaTime));
	}

	/// <summary>
	/// Sets targetSpeed from the gap to the player: under 600 it runs 50 faster than the player,
	/// from 600 to 799 it matches the player, from 800 to 1500 it holds 500, and beyond 1500 it
	/// slows by the excess. For example, at 2000 with the player at 800 the target is 800 - 500 =
	/// 300, clamped to 0..3000.
	/// </summary>
	public virtual void CheckDistance()
	{
		distance = (int)Vector3.Distance(transform.position, player.position);

		if(distance < 600)
			targetSpeed = (int)(playerWarplaneControler.speed + 50);
		else if(distance < 800)
			targetSpeed = (int)playerWarplaneControler.speed;
		else if(distance > 1500)
			targetSpeed = (int)Mathf.Clamp((playerWarplaneControler.speed - (distance - 1500)), 0, 3000);
		else
			targetSpeed = 500;
	}

	/// <summary>
	/// Stops the distance check first so it cannot overwrite this burst target of player speed plus
	/// 2000.
	/// </summary>
	public virtual void SpeedUp()
	{
		CancelInvoke("CheckDistance");
		targetSpeed = (int)(playerWarplaneControler.speed + 2000);
	}

	/// <summary>
	/// Restarts distance tracking only when it is not already repeating, so repeated calls do not
	/// stack duplicate schedules.
	/// </summary>
	public virtual void SpeedDown()
	{
		if(!IsInvoking("CheckDistance"))
			InvokeRepeating("CheckDistance", 1, 1);
	}

	/// <summary>
	/// Missiles fire on every call. While bossState is 0 it opens a laser phase. Afterwards it
	/// resumes distance tracking; in the last engine group it still uses lasers while either side
	/// survives, and otherwise it activates engines.
	/// </summary>
	public virtual void Attack()
	{
		StartCoroutine_Auto(LaunchMissile());
		if (bossState == 0)
		{
			LaunchLaser();
		}
		else
		{
			SpeedDown();

			if (bossEngineGuidNum == 2)
			{
				if (!bossLeftWeaponBeDestroy || !bossRightWeaponBeDestroy)
					LaunchLaser();
				else
					ActiveEngines();
			}
			else
			{
				ActiveEngines();
			}
		}
	}

	/// <summary>
	/// Alternates sides through bossTurretState and falls back to the other side when the preferred
	/// one is gone; when both sides are gone it moves on to the engines.
	/// </summary>
	public virtual void LaunchFlak()
	{
		if (!bossLeftWeaponBeDestroy || !bossRightWeaponBeDestroy)
		{
			if (bossTurretState)
			{
				if (!bossLeftWeaponBeDestroy)
				{
					bossTurretState = false;
					StartCoroutine_Auto(ActiveAAGs(bossAAG_LeftArray));
					Invoke("LaunchFlak_Left", 10);
				}
				else
				{
					bossTurretState = true;
					StartCoroutine_Auto(ActiveAAGs(bossAAG_RightArray));
				}
			}
			else
			{
				if (!bossRightWeaponBeDestroy)
				{
					bossTurretState = true;
					StartCoroutine_Auto(ActiveAAGs(bossAAG_RightArray));
					Invoke("LaunchFlak_Right", 10);
				}
				else
				{
					bossTurretState = false;
					StartCoroutine_Auto(ActiveAAGs(bossAAG_LeftArray));
				}
			}
			// Forces a flee after 60 seconds unless Flee_Now cancels it first.
			Invoke("Flee", 60);
		}
		else
		{
			ActiveEngines();
		}
	}

	/// <summary>
	/// Uses the same side alternation as LaunchFlak, but activates the chosen side's lasers, which
	/// start random firing after 10 seconds. Yellow UAV pairs then spawn every 15 seconds, starting
	/// after 5.
	/// </summary>
	public virtual void LaunchLaser()
	{
		if (!bossLeftWeaponBeDestroy || !bossRightWeaponBeDestroy)
		{
			if (bossTurretState)
			{
				if (!bossLeftWeaponBeDestroy)
				{
					bossTurretState = false;
					StartCoroutine_Auto(ActiveLasers(bossLaser_LeftArray));
					Invoke("LaunchLaser_Left", 10);
				}
				else
				{
					Debug.Log("LaunchLaser(Right)");
					bossTurretState = true;
					StartCoroutine_Auto(ActiveLasers(bossLaser_RightArray));
					Invoke("LaunchLaser_Right", 10);
				}
			}
			else
			{
				if (!bossRightWeaponBeDestroy)
				{
					bossTurretState = true;
					StartCoroutine_Auto(ActiveLasers(bossLaser_RightArray));
					Invoke("LaunchLaser_Right", 10);
				}
				else
				{
					bossTurretState = false;
					StartCoroutine_Auto(ActiveLasers(bossLaser_LeftArray));
					Invoke("LaunchLaser_Left", 10);
				}
			}

			InvokeRepeating("LaunchYellowUAV", 5, 15);

			Invoke("Flee", 60);
		}
		else
		{
			ActiveEngines();
		}
	}

	/// <summary>
	/// Timed end of a laser phase: stops the yellow UAVs and the active side's firing loop, enables
	/// bossTrigger, and schedules SpeedUp 8 seconds later unless one is already pending.
	/// </summary>
	public virtual void Flee()
	{
		CancelInvoke("LaunchYellowUAV");
		bossState = 1;
		bossTrigger.enabled = true;

		if (bossTurretState)
		{
			CancelInvoke("LaunchLaser_Right");
			StartCoroutine_Auto(StopLasers(bossLaser_RightArray));
		}
		else
		{
			CancelInvoke("LaunchLaser_Left");
			StartCoroutine_Auto(StopLasers(bossLaser_LeftArray));
		}

		if (!IsInvoking("SpeedUp"))
			Invoke("SpeedUp", 8);
	}

	/// <summary>
	/// Immediate variant, called when a side loses its last weapon: it also cancels the pending
	/// 60-second Flee and speeds up at once.
	/// </summary>
	public virtual void Flee_Now()
	{
		CancelInvoke("LaunchYellowUAV");
		CancelInvoke("Flee");

		bossState = 1;
		bossTrigger.enabled = true;

		Debug.Log("Flee_Now");

		if (bossTurretState)
		{
			CancelInvoke("LaunchLaser_Right");
			StartCoroutine_Auto(StopLasers(bossLaser_RightArray));
		}
		else
		{
			CancelInvoke("LaunchLaser_Left");
			StartCoroutine_Auto(StopLasers(bossLaser_LeftArray));
		}

		// IsInvoking only detects a scheduled SpeedUp; if Flee has already queued one, that call
		// is left to run.
		if (!IsInvoking("SpeedUp"))
			SpeedUp();
	}

	/// <summary>
	/// Staggers activation by 0.5 seconds per turret, so with four turrets the last one activates
	/// 1.5 seconds after the first; the other three coroutines follow the same pattern.
	/// </summary>
	public virtual IEnumerator ActiveAAGs(UnityScript.Lang.Array bossAAGs)
	{
		foreach (BossAAG bossAAG in bossAAGs)
		{
			bossAAG.ActiveAAG(playerHitPoint, this);
			yield return new WaitForSeconds(0.5f);
		}
	}

	public virtual IEnumerator StopAAGs(UnityScript.Lang.Array bossAAGs)
	{
		foreach (BossAAG bossAAG in bossAAGs)
		{
			bossAAG.StopAAG();
			yield return new WaitForSeconds(0.5f);
		}
	}

	public virtual IEnumerator ActiveLasers(UnityScript.Lang.Array bossLasers)
	{
		foreach (BossLaser bossLaser in bossLasers)
		{
			bossLaser.ActiveLaser(player, this);
			yield return new WaitForSeconds(0.5f);
		}
	}

	public virtual IEnumerator StopLasers(UnityScript.Lang.Array bossLasers)
	{
		foreach (BossLaser bossLaser in bossLasers)
		{
			bossLaser.StopLaser();
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Starts blue UAV pairs every 15 seconds after a 5-second delay, and activates each engine in
	/// the group selected by bossEngineGuidNum.
	/// </summary>
	public virtual void ActiveEngines()
	{
		InvokeRepeating("LaunchBlueUAV", 5, 15);

		BossEngine[] bossEngines = null;

		switch (bossEngineGuidNum)
		{
			case 0:
				bossEngines = bossEngineGuid00;
				break;

			case 1:
				bossEngines = bossEngineGuid01;
				break;

			case 2:
				bossEngines = bossEngineGuid02;
				break;
		}

		foreach (BossEngine bossEngine in bossEngines)
			bossEngine.ActiveEngine(this);
	}

	/// <summary>
	/// Fires one missile per launcher, 0.2 seconds apart, each given the player and its missile hit
	/// point.
	/// </summary>
	public virtual IEnumerator LaunchMissile()
	{
		foreach (BossGAM gam in bossGAM)
		{
			StartCoroutine_Auto(((GameObject)Instantiate(missilePrefab, gam.firePoint.position, gam.firePoint.rotation)).GetComponent<Rocket>().Initialize_Boss(player, playerMissileHitPoint));
			yield return new WaitForSeconds(0.2f);
		}
	}

	public virtual void LaunchFlak_Left()
	{
		if (!bossLeftWeaponBeDestroy)
		{
			// Reschedules itself after 1, 2 or 3 seconds, because the integer Random.Range
			// excludes its upper bound; the loop stops once the side is destroyed.
			Invoke("LaunchFlak_Left", UnityEngine.Random.Range(1, 4));

			// Random.Range(0, length) always yields a valid index into the remaining turrets, so
			// removed turrets are never picked.
			BossAAG bossAAG = (BossAAG)bossAAG_LeftArray[UnityEngine.Random.Range(0, bossAAG_LeftArray.length)];

			((GameObject)Instantiate(flakPrefab, bossAAG.firePoint.position, bossAAG.firePoint.rotation)).GetComponent<Bullet_Flak>().Initialize(playerHitPoint);
		}
		else
			CancelInvoke("LaunchFlak_Left");
	}

	public virtual void LaunchFlak_Right()
	{
		if (!bossRightWeaponBeDestroy)
		{
			Invoke("LaunchFlak_Right", UnityEngine.Random.Range(1, 4));

			BossAAG bossAAG = (BossAAG)bossAAG_RightArray[UnityEngine.Random.Range(0, bossAAG_RightArray.length)];

			((GameObject)Instantiate(flakPrefab, bossAAG.firePoint.position, bossAAG.firePoint.rotation)).GetComponent<Bullet_Flak>().Initialize(playerHitPoint);
		}
		else
			CancelInvoke("LaunchFlak_Right");
	}

	public virtual void LaunchLaser_Left()
	{
		if (!bossLeftWeaponBeDestroy)
		{
			// Same random 1-to-3-second loop as the flak, firing one randomly chosen surviving
			// laser each time.
			Invoke("LaunchLaser_Left", UnityEngine.Random.Range(1, 4));

			BossLaser bossLaser = (BossLaser)bossLaser_LeftArray[UnityEngine.Random.Range(0, bossLaser_LeftArray.length)];

			bossLaser.Fire();
		}
		else
			CancelInvoke("LaunchLaser_Left");
	}

	public virtual void LaunchLaser_Right()
	{
		if (!bossRightWeaponBeDestroy)
		{
			Invoke("LaunchLaser_Right", UnityEngine.Random.Range(1, 4));

			BossLaser bossLaser = (BossLaser)bossLaser_RightArray[UnityEngine.Random.Range(0, bossLaser_RightArray.length)];

			bossLaser.Fire();
		}
		else
			CancelInvoke("LaunchLaser_Right");
	}

	/// <summary>
	/// Turret and laser losses share one flag per side, so emptying either list on a side marks the
	/// whole side as destroyed and triggers an immediate flee.
	/// </summary>
	public virtual void BossAAG_LeftArrayRemove(BossAAG bossAAG)
	{
		bossAAG_LeftArray.Remove(bossAAG);
		if (bossAAG_LeftArray.length == 0)
		{
			bossLeftWeaponBeDestroy = true;
			Flee_Now();
		}
	}

	public virtual void BossAAG_RightArrayRemove(BossAAG bossAAG)
	{
		bossAAG_RightArray.Remove(bossAAG);
		if (bossAAG_RightArray.length == 0)
		{
			bossRightWeaponBeDestroy = true;
			Flee_Now();
		}
	}


	public virtual void BossLaser_LeftArrayRemove(BossLaser bossLaser)
	{
		bossLaser_LeftArray.Remove(bossLaser);
		if (bossLaser_LeftArray.length == 0)
		{
			bossLeftWeaponBeDestroy = true;
			Flee_Now();
		}

	}

	public virtual void BossLaser_RightArrayRemove(BossLaser bossLaser)
	{
		bossLaser_RightArray.Remove(bossLaser);
		if (bossLaser_RightArray.length == 0)
		{
			bossRightWeaponBeDestroy = true;
			Flee_Now();
		}

	}

	/// <summary>
	/// Every second call advances to the next engine group; six calls in total push
	/// bossEngineGuidNum past 2 and destroy the boss. Earlier advances stop the blue UAVs and start
	/// a new laser phase.
	/// </summary>
	public virtual void EngineBeDestroy()
	{
		beDestroyEngineCount++;
		if (beDestroyEngineCount == 2)
		{
			beDestroyEngineCount = 0;
			bossEngineGuidNum++;
			if (bossEngineGuidNum > 2)
			{
				BossBeDestroy();
			}
			else
			{
				CancelInvoke("LaunchBlueUAV");
				LaunchLaser();
			}
		}
	}

	/// <summary>
	/// Cancelling the distance check keeps the target of 400 from being overwritten while the
	/// explosions and smoke play out.
	/// </summary>
	public virtual void BossBeDestroy()
	{
		CancelInvoke("CheckDistance");
		gameScore.DestroyBoss();
		StartCoroutine_Auto(player.GetComponent<WarPlane>().GameOver(transform, false));
		targetSpeed = 400;
		StartCoroutine_Auto(Explosion());
		StartCoroutine_Auto(Smoke());
	}

	/// <summary>
	/// Spawns an explosion at each point with a random 0.5-to-1.5-second gap; Smoke enables the
	/// smoke objects the same way.
	/// </summary>
	public virtual IEnumerator Explosion()
	{
		foreach (Transform explosionPoint in explosionPoints)
		{
			Instantiate(explosion_Prefab, explosionPoint.position, explosionPoint.rotation);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
		}
	}

	public virtual IEnumerator Smoke()
	{
		foreach (GameObject smokePoint in smokePoints)
		{
			smokePoint.SetActive(true);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
		}
	}

	/// <summary>
	/// Wrappers that let InvokeRepeating, which calls by method name, start the spawn coroutines.
	/// </summary>
	public virtual void LaunchYellowUAV()
	{
		StartCoroutine_Auto(LaunchYellowUAV2());
	}

	public virtual void LaunchBlueUAV()
	{
		StartCoroutine_Auto(LaunchBlueUAV2());
	}

	/// <summary>
	/// Spawns two UAVs one second apart at uavBornPoint and activates each one; LaunchBlueUAV2 does
	/// the same with the blue prefab.
	/// </summary>
	public virtual IEnumerator LaunchYellowUAV2()
	{
		for (int i = 0; i < 2; i++)
		{
			((GameObject)Instantiate(uav_Yellow, uavBornPoint.position, uavBornPoint.rotation)).GetComponentInChildren<UAV_Boss>().Active();
			yield return new WaitForSeconds(1);
		}
	}

	public virtual IEnumerator LaunchBlueUAV2()
	{
		for (int i = 0; i < 2; i++)
		{
			((GameObject)Instantiate(uav_Blue, uavBornPoint.position, uavBornPoint.rotation)).GetComponentInChildren<UAV_Boss>().Active();
			yield return new WaitForSeconds(1);
		}
	}
}
