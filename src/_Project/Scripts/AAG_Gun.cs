/*
 * Pitches a gun toward a target and spawns a Bullet_Flak at firePoint aimed at it; the owning
 * turret handles yaw itself.
 */
using UnityEngine;

[System.Serializable]
public partial class AAG_Gun : MonoBehaviour {
    public Transform recoilNode;
    public Transform gunNode;
    public Transform firePoint;
    public GameObject buttle_Prefab;
    public GameObject fireEffect_Prefab;

    public virtual void OpenFire(Transform target) {
        GameObject buttle = (GameObject)Instantiate(buttle_Prefab, firePoint.position, firePoint.rotation);
        buttle.GetComponent<Bullet_Flak>().Initialize(target);
    }

    public virtual void AimAtTarget(Transform target) {
        // Only the x Euler angle of the look rotation is applied, so y and z stay as the parent
        // turret set them.
        float turretAimAngle_x = Quaternion.LookRotation(target.position - gunNode.position).eulerAngles.x;
        gunNode.eulerAngles = new Vector3(turretAimAngle_x, gunNode.eulerAngles.y, gunNode.eulerAngles.z);
    }
}
