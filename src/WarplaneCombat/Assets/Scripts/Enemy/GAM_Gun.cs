/*
 * Points a gun barrel at a target by pitch only, leaving yaw to the turret. It fires by spawning
 * the bullet prefab at firePoint and starting that object's Rocket Initialize coroutine on this
 * gun.
 */
using UnityEngine;

public class GAM_Gun : MonoBehaviour
{
    public Transform recoilNode;
    public Transform gunNode;
    public Transform firePoint;
    public GameObject buttle_Prefab;
    public GameObject fireEffect_Prefab;

    public void OpenFire(Transform target)
    {
        StartCoroutine(((GameObject)Instantiate(buttle_Prefab, firePoint.position, firePoint.rotation)).GetComponent<Rocket>().Initialize(target));
    }

    public void AimAtTarget(Transform target)
    {
        gunNode.eulerAngles = new Vector3(Quaternion.LookRotation(target.position - gunNode.position).eulerAngles.x, gunNode.eulerAngles.y, gunNode.eulerAngles.z);
    }
}
