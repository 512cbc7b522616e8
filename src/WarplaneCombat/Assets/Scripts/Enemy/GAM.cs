/*
 * Drives a turret that tracks Warplane-tagged colliders inside its trigger and fires its guns in
 * timed volleys. Trigger enter and exit maintain the enemys list, and its first entry is the
 * target. Update turns the turret and guns toward the target and starts OpenFire whenever no
 * volley or reload is pending. Reset clears this state and cancels a pending Reload.
 */
using System;
using System.Collections;
using UnityEngine;

public class GAM : MonoBehaviour
{
    public Transform turretNode;
    public GAM_Gun[] gam_Guns;
    public TargetLock targetLock;

    public UnityScript.Lang.Array enemys = new UnityScript.Lang.Array();
    public Transform target;

    public bool discoverEnemy;
    public bool reloading;

    public void Reset()
    {
        discoverEnemy = false;
        enemys.Clear();
        CancelInvoke("Reload");
        reloading = false;
        targetLock.Reset();
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Warplane"))
        {
            enemys.Add(other.transform);
            ClearNull();
            target = (Transform)enemys[0];
            discoverEnemy = true;//发现敌人
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Warplane"))
        {
            enemys.Remove(other.transform);
            ClearNull();
            if (enemys.length == 0)
                discoverEnemy = false;//失去敌人目标
            else
                target = (Transform)enemys[0];
        }
    }

    /// <summary>
    /// Counts entries whose objects have been destroyed, then calls Remove(null) that many times.
    /// </summary>
    public void ClearNull()
    {
        int count = 0;
        foreach (Transform t in enemys)
        {
            if (!t)
                count++;
        }
        while (count > 0)
        {
            enemys.Remove(null);
            count--;
        }
    }

    public void Update()
    {
        if (discoverEnemy)
        {
            AimAtTarget();
            if (!reloading)
                StartCoroutine(OpenFire());
        }
    }

    public void AimAtTarget()
    {
        // The turret node takes only the yaw of the look direction; each gun supplies the pitch.
        turretNode.eulerAngles = new Vector3(turretNode.eulerAngles.x, Quaternion.LookRotation(target.position - turretNode.position).eulerAngles.y, turretNode.eulerAngles.z);

        foreach (GAM_Gun g in gam_Guns)
            g.AimAtTarget(target);
    }

    /// <summary>
    /// reloading stays true through the volley and the 2 s wait, so Update starts no second volley.
    /// With three guns, shots fall at 1, 2 and 3 s, and firing can resume at 5 s.
    /// </summary>
    public IEnumerator OpenFire()
    {
        reloading = true;
        foreach (GAM_Gun g in gam_Guns)
        {
            yield return new WaitForSeconds(1);
            g.OpenFire(target);
        }
        Invoke("Reload", 2);
    }

    public void Reload()
    {
        reloading = false;
    }
}
