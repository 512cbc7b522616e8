/*
 * A simpler drone. Active shows uavFather and picks a new randomValue every 0.1 s. While
 * discoverEnemy is set, Update eases uavFather's local x and y toward zero with z jittered by
 * randomValue, moves it forward at the player's speed and turns the turret's yaw toward the
 * player. After Stop, x and y ease toward endLocalPosition with z kept. The reloading flag cycles
 * on timers: OpenFire runs 2 s after the flag is set, and Reload clears it 2 s after that.
 */
using System;
using UnityEngine;

[Serializable]
public class UAV_Beifen : MonoBehaviour
{
	public BossInvisibleOrVisible bossInvisibleOrVisible;
	public Transform uavFather;
	public Transform turretNode;
	public TargetLock targetLock;
	public GameObject bullet_Prefab;
	public Transform target;
	public bool discoverEnemy;
	public bool reloading;
	private WarplaneControler warplaneControler;
	public Vector3 endLocalPosition;
	public Vector3 startLocalPosition;
	private bool isStop;
	private int randomValue;

	public virtual void Start ()
	{
		warplaneControler = GameObject.FindWithTag("Player").GetComponent<WarplaneControler>();
		target = warplaneControler.transform;
		startLocalPosition = uavFather.localPosition;
	}

	public virtual void Reset ()
	{
		discoverEnemy = false;
		isStop = false;
		CancelInvoke("Reload");
		reloading = false;
		targetLock.Reset();
		uavFather.localPosition = startLocalPosition;
		uavFather.gameObject.SetActive(false);
		CancelInvoke("RandomValue");
	}

	public virtual void Active ()
	{
		discoverEnemy = true;
		uavFather.gameObject.SetActive(true);
		bossInvisibleOrVisible.Show();
		InvokeRepeating("RandomValue", 0.1f, 0.1f);
	}

	public virtual void Stop ()
	{
		discoverEnemy = false;
		isStop = true;
		CancelInvoke("RandomValue");
	}

	public virtual void Update ()
	{
		if (discoverEnemy) {
			// randomValue is an int from -20 to 20, since int Random.Range excludes its maximum.
			uavFather.localPosition = Vector3.Lerp(uavFather.localPosition, new Vector3(0, 0, (uavFather.localPosition.z + randomValue)), Time.deltaTime * 2);
			uavFather.Translate((Vector3.forward) * warplaneControler.speed / 3.6f * Time.deltaTime);
			AimAtTarget();
			if (!reloading) {
				reloading = true;
				Invoke("OpenFire", 2);
			}
		}
		if (isStop) {
			// isStop stays set until Reset, so this easing continues every frame.
			uavFather.localPosition = Vector3.Lerp(uavFather.localPosition, new Vector3(endLocalPosition.x, endLocalPosition.y, uavFather.localPosition.z), Time.deltaTime * 2);
		}
	}

	public virtual void AimAtTarget ()
	{
		// Only the yaw is copied, so the turret turns horizontally and keeps its pitch and roll.
		float aimYaw = Quaternion.LookRotation(target.position - turretNode.position).eulerAngles.y;
		var turretAngles = turretNode.eulerAngles;
		turretAngles.y = aimYaw;
		turretNode.eulerAngles = turretAngles;
	}

	public virtual void OpenFire ()
	{
		Invoke("Reload", 2);
	}

	public virtual void Reload ()
	{
		reloading = false;
	}

	public virtual void RandomValue ()
	{
		randomValue = UnityEngine.Random.Range(-20, 21);
	}

	public UAV_Beifen ()
	{}
} 
