/*
 * Drives one boss-mounted laser turret through a slide-out, aim and retract cycle, or in
 * simpleMode just aims firePoint and launches the laser when activated. ActiveLaser stores the
 * target and shows the turret. Update opens it and pitches toward the target until StopLaser
 * clears isActive, then rotates it home, slides it shut and deactivates it. Fire sets rotationLock
 * so aiming halts while a laser runs. BeHit counts down the hit points that Start sets, then
 * BeDestroy notifies the Boss.
 */
using UnityEngine;

[System.Serializable]
public partial class BossLaser : MonoBehaviour {
    public bool simpleMode;
    public bool dontAim;
    public int maxHp;
    private int nowHp;
    public BossInvisibleOrVisible bossInvisibleOrVisible;
    public bool isActive;
    public bool isLeft;
    public Transform turretNode;
    public Transform gunBarrel;
    public Transform firePoint;
    public Transform restorationPoint;
    public TargetLock targetLock;
    public Transform target;
    private Boss boss;
    public int rotateSpeed = 30;
    public int state;
    public Collider aagTrigger;
    public Collider aagCollider;
    private Vector3 normalize;
    private int angles;
    public Laser laser;
    public bool rotationLock;

    public virtual void Start() {
		// Mission number sets durability: above 50 gives 16, 26 to 50 gives 8, 1 to 50 gives 2,
		// and 0 or less keeps the inspector value.
		if (PlayerInformation.missionNum > 50)
			maxHp = 16;
		else if (PlayerInformation.missionNum > 25)
			maxHp = 8;
		else if (PlayerInformation.missionNum > 0)
			maxHp = 2;

        nowHp = maxHp;
    }

    public virtual void Update() {
        // State 0 with no lock means aiming, and any other state while active keeps calling Open.
        // While inactive, Restoration runs until state 1, then Close runs until the object turns
        // off.
        if (!simpleMode) {
            if (isActive) {
                if (state == 0) {
                    if (!rotationLock)
                        AimAtTarget();
                } else
                    Open();
            } else {
                if (state != 1)
                    Restoration();
                else
                    Close();
            }                    
        } else if (isActive && !dontAim){
            AimAtTarget_Simple();
        }
    }

    /// <summary>
    /// Also records the Boss used by BeDestroy; in simpleMode it fires immediately.
    /// </summary>
    public virtual void ActiveLaser(Transform target, Boss boss) {
        this.target = target;
        this.boss = boss;
        isActive = true;
        this.gameObject.SetActive(true);

        if (!simpleMode)
            bossInvisibleOrVisible.Show();
        else
            Fire();
    }

    public virtual void ActiveLaser(Transform target) {
        this.target = target;
        isActive = true;
        this.gameObject.SetActive(true);

        if (!simpleMode)
            bossInvisibleOrVisible.Show();
        else
            Fire();
    }

    /// <summary>
    /// Only clears flags; Update carries out the retraction afterward.
    /// </summary>
    public virtual void StopLaser() {
        isActive = false;
        if (!simpleMode)
            bossInvisibleOrVisible.isActive = false;
    }

    public virtual void RotationLock() {
        rotationLock = true;
    }

    public virtual void RotationUnlock() {
        rotationLock = false;
    }

    public virtual void Fire() {
        if (!simpleMode) {
            // Locks aiming before launching and passes RotationUnlock to LaunchLaser; while
            // locked, further calls do nothing.
            if (!rotationLock) {
                RotationLock();

                laser.LaunchLaser(new CompilerGenerated.di(RotationUnlock));
            }
        } else {
            if(!dontAim)
                firePoint.LookAt(target);

            laser.LaunchLaser();
        }
    }

    public virtual void Open() {
        // Each frame closes a deltaTime fraction of the gap to local x 0, for example 0.8 units
        // from -40 at 0.02 s per frame.
        turretNode.localPosition = new Vector3( Mathf.Lerp(turretNode.localPosition.x, 0, Time.deltaTime), turretNode.localPosition.y, turretNode.localPosition.z);

        // Within 1 unit it snaps open, restores the trigger height, enables the collider and shows
        // the lock.
        if (turretNode.localPosition.x > -1) {
            turretNode.localPosition = new Vector3(0, turretNode.localPosition.y, turretNode.localPosition.z);
            state = 0;

            aagTrigger.transform.localPosition = new Vector3(aagTrigger.transform.localPosition.x, 0, aagTrigger.transform.localPosition.z);
            aagCollider.enabled = true;

            targetLock.gameObject.SetActive (true);
        }
    }

    public virtual void Close() {
        turretNode.localPosition = new Vector3( Mathf.Lerp(turretNode.localPosition.x, -40, Time.deltaTime), turretNode.localPosition.y, turretNode.localPosition.z);

        // Snaps to -40 within 1 unit, then disables the object until it is activated again.
        if (turretNode.localPosition.x < -39) {
            turretNode.localPosition = new Vector3(-40, turretNode.localPosition.y, turretNode.localPosition.z);


            this.gameObject.SetActive (false);
        }
    }

    public virtual void AimAtTarget() {
        // The sign of the cross product's x decides which way the turret pitches about world X
        // toward the target's y and z.
        normalize = Vector3.Cross (turretNode.forward, new Vector3(turretNode.position.x, target.position.y, target.position.z) - turretNode.position);
        turretNode.Rotate(new Vector3 (normalize.x, 0, 0), Time.deltaTime*rotateSpeed, Space.World);

        angles = (int)Vector3.Angle (turretNode.forward ,target.position - new Vector3(target.position.x, turretNode.position.y, turretNode.position.z));
        // The new speed applies next frame: an error of 5 or more degrees gives 30, 2 gives 12,
        // and 0 gives 0.
        rotateSpeed = (int)(0.2f * Mathf.Clamp(angles, 0, 5) * 30);



        // After LookAt, zeroing local yaw and roll leaves the barrel only elevating.
        gunBarrel.LookAt (target);
        gunBarrel.localEulerAngles = new Vector3(gunBarrel.localEulerAngles.x, 0f, gunBarrel.localEulerAngles.z);
        gunBarrel.localEulerAngles = new Vector3(gunBarrel.localEulerAngles.x, gunBarrel.localEulerAngles.y, 0f);

    }

    public virtual void AimAtTarget_Simple() {
        firePoint.rotation = Quaternion.Lerp(firePoint.rotation, Quaternion.LookRotation(target.position - firePoint.position) , Time.deltaTime * 0.1f);
    }

    public virtual void Restoration() {
        normalize = Vector3.Cross (turretNode.forward, new Vector3(turretNode.position.x, restorationPoint.position.y, restorationPoint.position.z) - turretNode.position);
        turretNode.Rotate(new Vector3 (normalize.x, 0, 0), Time.deltaTime*rotateSpeed, Space.World);

        angles = (int)Vector3.Angle (turretNode.forward ,restorationPoint.position - new Vector3(restorationPoint.position.x, turretNode.position.y, turretNode.position.z));
        rotateSpeed = (int)(0.2f * Mathf.Clamp(angles, 0, 5) * 30);



        gunBarrel.localEulerAngles = new Vector3(Mathf.LerpAngle(gunBarrel.localEulerAngles.x, 0, Time.deltaTime), gunBarrel.localEulerAngles.y, gunBarrel.localEulerAngles.z);


        // Under 1 degree from restorationPoint it snaps level, sets state 1, lifts the trigger to
        // local y 10000, and disables the collider and lock.
        if (angles < 1) {
            turretNode.localEulerAngles = new Vector3(0, turretNode.localEulerAngles.y, 0);
            state = 1;

            aagTrigger.transform.localPosition = new Vector3(aagTrigger.transform.localPosition.x, 10000, aagTrigger.transform.localPosition.z);
            aagCollider.enabled = false;

            targetLock.Reset ();
            targetLock.gameObject.SetActive (false);
        }
    }

    public virtual void BeHit() {
        // Destruction happens only on exactly 0 hit points.
        nowHp -= 1;

        targetLock.UpdateHp (maxHp, nowHp);
        if (nowHp == 0)
            BeDestroy ();
    }

    public virtual void BeDestroy() {
        if (isLeft)
            boss.BossLaser_LeftArrayRemove (this);
        else
            boss.BossLaser_RightArrayRemove (this);

        Instantiate(boss.explosion_Prefab, this.transform.position, this.transform.rotation);
        Transform smoke = ((GameObject)Instantiate(boss.destroySmoke_Prefab, this.transform.position, this.transform.rotation)).transform;

        // Smoke is placed 12 units to the side in turret space, then moved under the boss so it
        // remains after this object is destroyed.
        smoke.parent = this.transform;
        if (isLeft) {
            smoke.localPosition = new Vector3(12f, 0f, 0f);
            smoke.parent = boss.transform;
            smoke.localEulerAngles = new Vector3(0f, 90f, 0f);
        } else {
            smoke.localPosition = new Vector3(-12f, 0f, 0f);
            smoke.parent = boss.transform;
            smoke.localEulerAngles = new Vector3(0f, 270f, 0f);
        }

        Destroy (targetLock.gameObject);
        Destroy (this.gameObject);
    }

    public virtual void TargetLockTurnRed() {
        targetLock.TurnRed();
    }

    public virtual void TargetLockTurnGreen() {
        targetLock.TurnGreen();
    }
}
