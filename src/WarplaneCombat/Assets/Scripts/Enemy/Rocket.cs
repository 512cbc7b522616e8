/*
 * Homing rocket with three launch modes, told apart by step. With step 2 it chases target and
 * drops it once the target is angle degrees or more off the nose. With step 1 it flies to target
 * until within the squared distance distance_sqrt. Step 0 then slows it, arms it and, after a
 * random delay, switches to target2, and Step2 later releases it to fly straight. Update always
 * moves it forward at speed, SpeedUp raises speed, and Destroy runs after 10 s if nothing was hit.
 */
using System;
using System.Collections;
using UnityEngine;

public class Rocket : MonoBehaviour
{
    public float speed = 100;
    
    public LensFlare flare;
    public Transform missileTrail;
    public GameObject explosion_Prefab;
    public Collider missileCollider;

    public int distance_sqrt = 100000;
    public Quaternion rotation;
    private bool beDestroy;

    public int angle = 60;
    public int rotationSpeed = 4;
    public int step;

    public Transform target;
    public Transform target2;

    public Light pLight;
    public ParticleSystem smoke;

    public IEnumerator Initialize(Transform targetEnemy)
    {
        if (PlayerInformation.effectSound == 1)
            audio.enabled = false;

        step = 2;
        // Only faces targetEnemy once at launch; target is left as it is.
        transform.LookAt(targetEnemy);
        InvokeRepeating("SpeedUp", 0.03f, 0.03f);
        Invoke("Destroy", 10);
        yield return new WaitForSeconds(0.1f);
        flare.enabled = true;
        pLight.enabled = true;
        yield return new WaitForSeconds(0.7f);
        missileCollider.enabled = true;
    }

    public IEnumerator Initialize_Missile(Transform targetEnemy)
    {
        if (PlayerInformation.effectSound == 1)
            audio.enabled = false;

        // distance_sqrt is compared with a squared magnitude, so 5000 means about 70.7 units.
        distance_sqrt = 5000;
        rotationSpeed = 2;
        angle = 270;
        step = 1;

        InvokeRepeating("SpeedUp", 0.03f, 0.03f);
        Invoke("Destroy", 10);

        yield return new WaitForSeconds(0.1f);

        flare.enabled = true;
        yield return new WaitForSeconds(0.7f);

        // Homing begins only after 0.8 s; until then the rocket flies straight.
        target = targetEnemy;
       	yield return new WaitForSeconds(2);
        angle = 60;
    }

    public IEnumerator Initialize_Boss(Transform  targetEnemy, Transform hitPoint)
    {
        if (PlayerInformation.effectSound == 1)
            audio.enabled = false;

        // Slerp clamps its factor to 1, so with 1000 the rocket turns fully onto its target each
        // frame.
        rotationSpeed = 1000;
        angle = 270;
        step = 1;

        InvokeRepeating("SpeedUp", 0.03f, 0.03f);
        Invoke("Destroy", 10);

        yield return new WaitForSeconds(0.1f);

        flare.enabled = true;
        smoke.Play();
        yield return new WaitForSeconds(0.7f);

        missileCollider.enabled = true;
        CancelInvoke("SpeedUp");
        // From here speed stays at 2000 until the proximity branch in Update drops it to 200.
        // distance_sqrt keeps its value, 100000 by default, which is about 316 units.
        speed = 2000;
        target = hitPoint;
        target2 = targetEnemy;
    }

    public void Update()
    {
        if (target)
        {
            if (step == 1)
            {
                if ((transform.position - target.position).sqrMagnitude < distance_sqrt)
                {
                    step = 0;
                    speed = 200;
                    rotationSpeed = 4;
                    missileCollider.enabled = true;
                    // Step 0 skips the angle check, so the rocket cannot lose target2 until Step2
                    // releases it 2 s after the switch.
                    Invoke("ChangeTarget", UnityEngine.Random.Range(0.0f, 1.0f));
                }
            }
            rotation = Quaternion.LookRotation(target.transform.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationSpeed);

            if ((step == 2) && Vector3.Angle(target.position - transform.position, transform.forward) >= angle)
                target = null;
        }
        transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
    }

    public void ChangeTarget()
    {
        target = target2;
        angle = 45;
        Invoke("Step2", 2);
    }

    public void Step2()
    {
        target = null;
        step = 2;
    }

    public void SpeedUp()
    {
        // At 60 fps each 0.03 s call adds about 0.55.
        speed += 33 * Time.deltaTime;
        if (speed >= 680)
        {
            speed = 680;
            CancelInvoke("SpeedUp");
        }
    }

    public void Destroy()
    {
        beDestroy = true;
        missileTrail.animation.Stop();
        // The trail and smoke are detached and stopped so they outlive the rocket by 3.1 s and 5
        // s.
        missileTrail.parent = null;
        smoke.Stop();
        smoke.transform.parent = null;
        Destroy(smoke.gameObject, 5);
        Destroy(missileTrail.gameObject, 3.1f);
        Destroy(gameObject);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!beDestroy)
        {
            if (other.CompareTag("Warplane"))
            {
                other.transform.root.GetComponent<WarPlane>().warplaneProperty.BeHit(1, transform.position);
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
                Destroy();
            }
            else if (other.CompareTag("Wall"))
            {
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
                Destroy();
            }
        }
    }

}
