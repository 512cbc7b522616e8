/*
 * Drives a boss drone that follows the scene's warplane and attacks in a mode chosen by uavColor.
 * In mode 0 it fires bullets at a predicted lead point, in mode 1 it spins and then launches
 * itself, and in mode 2 it fires a laser at a frozen position. Start finds the warplane controller
 * through the UICamera's SceneManager. Active places and shows the drone, and after that Update
 * moves, aims and schedules one attack while reloading is false.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UAV_Boss : MonoBehaviour
{
	public int uavColor;

	public BossInvisibleOrVisible bossInvisibleOrVisible;

	public Transform uavFather;

	public Transform turretNode;

	public Transform firePoint;

	public TargetLock targetLock;

	public GameObject bullet_Prefab;

	public float muzzleVelocity;

	public Transform target;

	public Transform moveTarget;

	public bool discoverEnemy;

	public bool reloading;

	private WarplaneControler warplaneControler;

	private int randomValue;

	public int moveSpeed;

	public Transform uavBody;

	public float rotateSpeed;

	public Laser laser;

	private bool lookAtPosition;

	private Vector3 pointPosition;

	public bool startMove;

	private float targetDistance;

	public virtual void Start()
	{
		warplaneControler = GameObject.FindWithTag("UICamera").GetComponent<SceneManager>().warPlane.warplaneControler;
		target = warplaneControler.transform;
		moveTarget = warplaneControler.warPlane.uavFollowPoint;
		if (uavColor == 1)
		{
			firePoint = transform;
		}
		else
		{
			// Only drones that don't launch themselves adjust their speed, once per second.
			InvokeRepeating("MoveSpeedControl", 1, 1);
		}
	}

	public virtual void Reset()
	{
		discoverEnemy = false;
		lookAtPosition = false;
		CancelInvoke("Reload");
		reloading = false;
		targetLock.Reset();
		CancelInvoke("RandomValue");
	}

	public virtual void Active()
	{
		// The integer Range excludes its upper bound, so each offset lies between -39 and 39.
		int offsetX = UnityEngine.Random.Range(-39, 40);
		Vector3 localPosition = transform.localPosition;
		localPosition.x = offsetX;
		transform.localPosition = localPosition;
		int offsetY = UnityEngine.Random.Range(-39, 40);
		localPosition = transform.localPosition;
		localPosition.y = offsetY;
		transform.localPosition = localPosition;
		startMove = true;
		discoverEnemy = true;
		bossInvisibleOrVisible.Show();
		InvokeRepeating("RandomValue", 0.1f, 0.1f);
	}

	public virtual void Stop()
	{
		discoverEnemy = false;
		CancelInvoke("RandomValue");
	}

	public virtual void Update()
	{
		if (!discoverEnemy)
		{
			return;
		}
		Move();
		AimAtTarget();
		// reloading stays true until Reload runs, so only one attack is pending at a time.
		// OpenFire schedules no Reload for uavColor 1, so its spin and launch are set up once.
		if (!reloading)
		{
			reloading = true;
			if (uavColor == 0)
			{
				Invoke("OpenFire", UnityEngine.Random.Range(3f, 4f));
			}
			else
			{
				if (uavColor == 1)
				{
					InvokeRepeating("BodyRotate", 0.02f, 0.02f);
					Invoke("OpenFire", UnityEngine.Random.Range(10f, 12f));
					return;
				}

				if (uavColor == 2)
				{
					// The target's current position is frozen here, so the turret keeps pointing
					// at it while the target moves on.
					pointPosition = target.position;
					lookAtPosition = true;
					Invoke("LaunchLaser", UnityEngine.Random.Range(3f, 4f));
				}
			}
		}
	}

	public virtual void AimAtTarget()
	{
		if (!lookAtPosition)
		{
			turretNode.rotation = Quaternion.LookRotation(target.position - turretNode.position);
		}
		else
		{
			turretNode.rotation = Quaternion.LookRotation(pointPosition - turretNode.position);
		}
	}

	public virtual void LaunchLaser()
	{
		firePoint.LookAt(target);
		laser.LaunchLaser();
		Invoke("Reload", 9);
	}

	public virtual void OpenFire()
	{
		Vector3 aimPoint = TrajectoryComputation();
		// A zero vector means no intercept exists, and the shot is retried every 0.1 s.
		if (aimPoint != Vector3.zero)
		{
			if (uavColor == 0)
			{
				GameObject bullet = (GameObject)Instantiate(bullet_Prefab, firePoint.position, firePoint.rotation);
				bullet.transform.LookAt(aimPoint);
				bullet.rigidbody.velocity = bullet.transform.TransformDirection(0, 0, muzzleVelocity);
				Invoke("Reload", 2);
			}
			else if (uavColor == 1)
			{
				startMove = false;
				transform.parent = null;
				rigidbody.isKinematic = false;
				transform.LookAt(aimPoint);
				rigidbody.velocity = transform.TransformDirection(0, 0, muzzleVelocity);
			}
		}
		else
		{
			Invoke("OpenFire", 0.1f);
		}
	}

	public virtual void Reload()
	{
		reloading = false;
		lookAtPosition = false;
	}

	public virtual void RandomValue()
	{
		randomValue = UnityEngine.Random.Range(-10, 11);
	}

	public virtual void Move()
	{
		if (startMove)
		{
			// Dividing speed by 3.6 converts km/h to m/s, so a speed of 360 with moveSpeed 0 moves
			// 100 units per second.
			uavFather.Translate(new Vector3(0, 0, (warplaneControler.speed + (float)moveSpeed) / 3.6f * Time.deltaTime));
			uavFather.rotation = Quaternion.Slerp(uavFather.rotation, Quaternion.LookRotation(moveTarget.position - uavFather.position), Time.deltaTime * 5);
		}
	}

	public virtual void MoveSpeedControl()
	{
		// Beyond 500 the drone goes 50 below the plane's speed, from 300 to 500 it matches it, and
		// under 300 it goes 50 above.
		targetDistance = Vector3.Distance(target.position, uavFather.position);
		if (targetDistance <= 500)
		{
			if (targetDistance >= 300)
			{
				moveSpeed = 0;
			}
			else
			{
				moveSpeed = 50;
			}
		}
		else
		{
			moveSpeed = -50;
		}
	}

	public virtual void BodyRotate()
	{
		uavBody.Rotate(new Vector3(0, Time.deltaTime * rotateSpeed, 0));
		rotateSpeed += 10 * Time.deltaTime;
	}

	/// <summary>
	/// Solves (1-k²)d² - 2m·cosθ·d + m² = 0 for a lead distance d along the target's forward axis,
	/// with k the bullet-to-target speed ratio, m the firePoint distance and θ the angle between
	/// them. For example, k=2, m=100 and θ=90° give d≈57.7, and the bullet's path of about 115.5 is
	/// twice that.
	/// </summary>
	public virtual Vector3 TrajectoryComputation()
	{
		Vector3 result = Vector3.zero;
		Vector3 targetToFirePoint = firePoint.position - target.position;
		Vector3 targetForward = target.TransformDirection(Vector3.forward);
		float angle = Vector3.Angle(targetToFirePoint, targetForward);
		float magnitude = targetToFirePoint.magnitude;
		float a = 1 - Mathf.Pow(muzzleVelocity / (warplaneControler.speed / 3.6f), 2);
		float b = -(2 * magnitude * Mathf.Cos(angle * ((float)Math.PI / 180)));
		float c = magnitude * magnitude;
		float discriminant = b * b - 4 * a * c;
		if (!(discriminant < 0))
		{
			float leadDistance = (0f - b - Mathf.Sqrt(b * b - 4 * a * c)) / (2 * a);
			result = target.position + targetForward * leadDistance;
		}
		return result;
	}

	public virtual void Main()
	{
	}
}
