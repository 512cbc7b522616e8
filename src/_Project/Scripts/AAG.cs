/*
 * Aims and fires an anti-aircraft turret at a fixed list of targets once a Warplane-tagged
 * collider enters its trigger. Yaw is set on turretNode here, pitch is delegated to aag_Gun, and
 * each trigger entry fires one shot and then advances targetIndex.
 */
using UnityEngine;

[System.Serializable]
public partial class AAG : MonoBehaviour {
    public Transform turretNode;
    public AAG_Gun aag_Gun;
    public TargetLock targetLock;
    public Transform[] targets;
    public int targetIndex;
    public bool discoverEnemy = false;

    public virtual void Reset() {
        targetIndex = 0;
        discoverEnemy = false;
        targetLock.Reset();
    }

    public virtual void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Warplane")) {
            discoverEnemy = true;
            OpenFire();
        }
    }

    public virtual void Update() {
        if (discoverEnemy)
            AimAtTarget();
    }

    public virtual void AimAtTarget() {
        float aimAngles_y = Quaternion.LookRotation(targets[targetIndex].position - turretNode.position).eulerAngles.y;
        turretNode.eulerAngles = new Vector3(turretNode.eulerAngles.x, aimAngles_y, turretNode.eulerAngles.z);

        aag_Gun.AimAtTarget(targets[targetIndex]);
    }

    public virtual void OpenFire() {
        aag_Gun.OpenFire(targets[targetIndex]);

        // Fires at the current index, then advances and clamps: with three targets the shots go to
        // 0, 1 and 2, and then stay on 2.
        targetIndex++;
        if (targetIndex >= targets.Length)
            targetIndex = targets.Length - 1;
    }
}
