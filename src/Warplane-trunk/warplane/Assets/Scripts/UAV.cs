/*
 * Enemy drone with three variants chosen by uavColor: 0 fires bullets, 1 spins and then hurls
 * itself at the player, 2 fires a laser. Active, started by UAVTrigger, plays the entry animation
 * and starts path following, and turret aiming begins two seconds later. While discoverEnemy is
 * set, Update moves uavFather along the Path and uses the reloading flag to keep only one attack
 * scheduled at a time. Reset cancels every scheduled call and restores the start position.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class UAV : MonoBehaviour
{
	public int uavColor;
	public Animation uav_Animation;
	public BossInvisibleOrVisible bossInvisibleOrVisible;
	public Transform uavFather;
	public Transform turretNode;
	public Transform firePoint;
	public TargetLock targetLock;
	public GameObject bullet_Prefab;
	public float muzzleVelocity;
	public Transform target;
	public bool discoverEnemy;
	public bool aimEnemy;
	public bool reloading;
	private WarplaneControler warplaneControler;
	public Vector3 endLocalPosition;
	public Vector3 startLocalPosition;
	private bool isStop;
	private int randomValue;
	/// <summary>
	/// This is an offset added to the player's speed before Move divides by 3.6, set by
	/// MoveSpeedControl to -50, 0 or 50.
	/// </summary>
	private int moveSpeed;
	public Transform uavBody;
	public float rotateSpeed;
	public Laser laser;
	private bool lookAtPosition;
	private Vector3 pointPosition;
	private bool isInitialize;
	private bool startMove;
	public int pathIndex;
	public int pathIndexCopy;
	public Path path;
	public int pathLength;
	private float targetDistance;

	public virtual void Start ()
	{
		isInitialize = true;
		warplaneControler = GameObject.FindWithTag("Player").GetComponent<WarplaneControler>();
		target = warplaneControler.transform;
		startLocalPosition = uavFather.localPosition;
		// The starting node index is kept so Reset can restore it.
		pathIndexCopy = pathIndex;
		pathLength = path.pathNode.Length;
		// Variant 1 fires from its own transform because the drone itself becomes the projectile;
		// the others adjust their speed every second.
		if (uavColor == 1) {
			firePoint = transform;
		} else {
			InvokeRepeating("MoveSpeedControl", 1, 1);
		}
	}

	public virtual void Reset ()
	{
		discoverEnemy = false;
		aimEnemy = false;
		isStop = false;
		lookAtPosition = false;
		// Reset can run before Start, and isInitialize prevents restoring pathIndex from an
		// unrecorded copy.
		if (isInitialize) {
			pathIndex = pathIndexCopy;
		}
		CancelInvoke("Reload");
		CancelInvoke("OpenFire");
		CancelInvoke("LaunchLaser");
		reloading = false;
		targetLock.Reset();
		uavFather.localPosition = startLocalPosition;
		uavFather.gameObject.SetActive(false);
		CancelInvoke("RandomValue");
		if (uavColor == 1) {
			// A launched variant 1 drone (no longer kinematic) is destroyed; one that has not
			// launched only stops spinning.
			if (!rigidbody.isKinematic) {
				UnityEngine.Object.Destroy(gameObject);
			} else {
				CancelInvoke("BodyRotate");
				CancelInvoke("OpenFire");
				rotateSpeed = 0;
			}
		} else if (uavColor == 2) {
			laser.Reset();
		}
	}
	
	public virtual IEnumerator Active ()
	{
		UAVBeginAnimation();
		startMove = true;
		discoverEnemy = true;
		uavFather.gameObject.SetActive(true);
		bossInvisibleOrVisible.Show();
		InvokeRepeating("RandomValue", 0.1f, 0.1f);
		yield return new WaitForSeconds(2);
		aimEnemy = true;
	}

	public virtual void UAVBeginAnimation ()
	{
		if (!uav_Animation) {
			uav_Animation = transform.parent.animation;
		}
		uav_Animation.Play("UAV_UpToDown(In)");
	}

	public virtual void UAVEndAnimation ()
	{
		uav_Animation.Play("UAV_UpToDown(Out)");
	}

	public virtual IEnumerator Stop ()
	{
		discoverEnemy = false;
		isStop = true;
		UAVEndAnimation();
		CancelInvoke("RandomValue");
		yield return new WaitForSeconds(3);
		uavFather.gameObject.SetActive(false);
	}
	
	public virtual void Update ()
	{
		if (discoverEnemy) {
			Move();
			if (aimEnemy) {
				AimAtTarget();
			}
			// The flag is cleared by Reload: for variant 0, 2 s after a shot; for variant 2, 9 s
			// after the laser. Variant 1 never schedules Reload, so it attacks once.
			if (!reloading) {
				reloading = true;
				if (uavColor == 0) {
					Invoke("OpenFire", UnityEngine.Random.Range(3f, 4f));
				} else if (uavColor == 1) {
					InvokeRepeating("BodyRotate", 0.02f, 0.02f);
					Invoke("OpenFire", UnityEngine.Random.Range(10f, 12f));
				} else if (uavColor == 2) {
					// The player's position is snapshotted so the turret holds that point until
					// Reload clears lookAtPosition.
					pointPosition = target.position;
					lookAtPosition = true;
					Invoke("LaunchLaser", UnityEngine.Random.Range(3f, 4f));
				}
			}
		}
	}

	public virtual void AimAtTarget ()
	{
		if (!lookAtPosition) {
			turretNode.rotation = Quaternion.LookRotation(target.position - turretNode.position);
		} else {
			turretNode.rotation = Quaternion.LookRotation(pointPosition - turretNode.position);
		}
	}

	public virtual void LaunchLaser ()
	{
		firePoint.LookAt(target);
		laser.LaunchLaser();
		Invoke("Reload", 9);
	}
	
	public virtual void OpenFire ()
	{
		Vector3 aimPoint = TrajectoryComputation();
		// A zero vector means no intercept was found, so the shot is retried after 0.1 s.
		if (aimPoint != Vector3.zero) {
			if (uavColor == 0) {
				GameObject bullet = (GameObject)Instantiate(bullet_Prefab, firePoint.position, firePoint.rotation);
				bullet.transform.LookAt(aimPoint);
				bullet.rigidbody.velocity = bullet.transform.TransformDirection(0, 0, muzzleVelocity);
				Invoke("Reload", 2);
			} else if (uavColor == 1) {
				// The drone leaves its path and parent, becomes a physics body and flies at
				// muzzleVelocity toward the intercept point.
				startMove = false;
				transform.parent = null;
				rigidbody.isKinematic = false;
				transform.LookAt(aimPoint);
				rigidbody.velocity = transform.TransformDirection(0, 0, muzzleVelocity);
			}
		} else {
			Invoke("OpenFire", 0.1f);
		}
	}

	public virtual void Reload ()
	{
		reloading = false;
		lookAtPosition = false;
	}

	public virtual void RandomValue ()
	{
		randomValue = UnityEngine.Random.Range(-10, 11);
	}

	public virtual void Move ()
	{
		if (startMove) {
			// Dividing by 3.6 converts a km/h-style speed to units per second.
			uavFather.Translate(new Vector3(0, 0, (warplaneControler.speed + moveSpeed) / 3.6f * Time.deltaTime));
			uavFather.LookAt(path.pathNode [pathIndex].position);
			// Within 10 units the drone moves to the next node, and path following ends after the
			// last one.
			if ((path.pathNode [pathIndex].position - uavFather.position).sqrMagnitude <= 100) {
				pathIndex ++;
				if (pathIndex == pathLength) {
					startMove = false;
				}
			}
		}
	}

	public virtual void MoveSpeedControl ()
	{
		targetDistance = (target.position - transform.position).sqrMagnitude;
		// These are squared distances: beyond about 283 units the drone slows by 50, and within
		// about 173 it speeds up by 50.
		if (targetDistance > 80000) {
			moveSpeed = -50;
		} else if (targetDistance < 30000) {
			moveSpeed = 50;
		} else {
			moveSpeed = 0;
		}
	}

	public virtual void BodyRotate ()
	{
		// BodyRotate runs every 0.02 s and raises rotateSpeed on each call, so the spin
		// accelerates until OpenFire launches the drone.
		uavBody.Rotate(new Vector3(0, Time.deltaTime * rotateSpeed, 0));
		rotateSpeed += 10 * Time.deltaTime;
	}

	/// <summary>
	/// Finds the distance x the player travels along its forward direction before a shot meets it.
	/// With k = muzzleVelocity / (speed / 3.6), the law of cosines gives (1 - k²)x² -
	/// 2c·cos(angle)·x + c² = 0, and the method takes one root. Example: k 2, c 100, angle 90°
	/// gives a -3, b 0, x ≈ 57.7, and a shot distance of 115.5 matching √(100² + 57.7²). A negative
	/// discriminant returns Vector3.zero.
	/// </summary>
	public Vector3 TrajectoryComputation() {
	
		Vector3 point = Vector3.zero;
		//算边在三角形中的关系
		Vector3 d = firePoint.position - target.position;
		Vector3 v1 = target.TransformDirection(Vector3.forward);
		float angle = Vector3.Angle(d, v1);
		float c = d.magnitude;
		float a = 1 - Mathf.Pow(muzzleVelocity / (warplaneControler.speed / 3.6f), 2);
		float b = -(2 * c * Mathf.Cos(angle * Mathf.Deg2Rad));
		float cc = c * c;
		float d_01 = b * b - 4 * a * cc;
		if (d_01 >= 0) {
			float t1 = (-b - Mathf.Sqrt((b * b) - 4 * a * cc)) / (2 * a);
			point = target.position + (v1 * t1);
		}
		return point;
	}

	public UAV() {

	}
} 
