/*
 * Guided missile. InitializeMissile detaches it from its launcher, gives it a short physics push,
 * then switches to kinematic flight that Update steers toward target each frame. SpeedUp raises
 * speed up to a cap, and a timer destroys the missile after 10 s. OnTriggerEnter damages what it
 * hits, spawns an explosion and destroys the missile, except that a chaff only takes over as the
 * target.
 */
using System.Collections;
using UnityEngine;

public class Missile : MonoBehaviour
{
    public Transform target;
    public bool start;
    public float speed = 100;

    public LensFlare flare;
    public Transform missileTrail;
    public GameObject explosion_Prefab;
    public Collider missileCollider;

    public Quaternion rotation;
    private bool beDestroy;

    public IEnumerator InitializeMissile(Transform targetEnemy, float velocity)
    {
        target = targetEnemy;
        speed = velocity;
        transform.parent = null;
        // The local velocity adds a downward drop of 20 to the forward speed. It lasts only 0.02 s
        // before the rigidbody is stopped and made kinematic, after which Update's Translate moves
        // the missile.
        rigidbody.velocity = transform.TransformDirection(new Vector3(0, -20, speed));

        yield return new WaitForSeconds(0.02f);

        audio.Play();

        rigidbody.velocity = Vector3.zero;
        rigidbody.isKinematic = true;
        start = true;

        flare.enabled = true;

        InvokeRepeating("SpeedUp", 0.03f, 0.03f);

        Invoke("Destroy", 10);//导弹存在时间

        // The collider stays off for the first 0.82 s after launch, so no trigger hits register in
        // that time.
        yield return new WaitForSeconds(0.8f);

        missileCollider.enabled = true;
    }

    public void Update()
    {
        if (start)
        {
            if (target)
            {
                rotation = Quaternion.LookRotation(target.transform.position - transform.position);
                // Turns a fraction of the remaining angle each frame; at 60 fps that is about
                // 0.067 of it.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 4);

                // Once the target is 90° or more off the nose, the missile drops it for good and
                // keeps flying straight.
                if (Vector3.Angle(target.transform.position - transform.position, transform.forward) >= 90)
                    target = null;//超过一定角度，丢目标
            }
            transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
        }
    }

    public void SpeedUp()
    {
        // Called every 0.03 s but scaled by the frame's deltaTime. At 60 fps each call adds about
        // 2.5, so starting from 100 the 680 cap takes about 232 calls, roughly 7 s.
        speed += 150 * Time.deltaTime;
        if (speed >= 680)
        {
            speed = 680;
            CancelInvoke("SpeedUp");
        }

    }

    public void Destroy()
    {
        // beDestroy blocks any further trigger handling, because Destroy(gameObject) only takes
        // effect at the end of the frame.
        beDestroy = true;
        missileTrail.animation.Stop();
        // The trail is detached so it outlives the missile by 3.1 s.
        missileTrail.parent = null;
        Destroy(missileTrail.gameObject, 3.1f);

        Destroy(gameObject);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!beDestroy)
        {
            if (other.CompareTag("Enemy"))
            {
                other.transform.parent.GetComponent<Enemy>().BeHit();
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
                Destroy();
            }
            else if (other.CompareTag("BossAAG"))
            {
                other.transform.parent.GetComponent<BossAAG>().BeHit();
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
                Destroy();
            }
            else if (other.CompareTag("BossLaser"))
            {
                other.transform.parent.GetComponent<BossLaser>().BeHit();
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
                Destroy();
            }
            else if (other.CompareTag("BossEngine"))
            {
                other.transform.parent.GetComponent<BossEngine>().BeHit();
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
                Destroy();
            }
            else if (other.CompareTag("Wall"))
            {
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
                Destroy();
            }
            else if (other.CompareTag("Equipment"))
            {
                other.transform.parent.GetComponent<Equipment>().BeHit();
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
                Destroy();
            }
            else if (other.CompareTag("Warplane"))
            {
                other.transform.root.GetComponent<WarPlane>().warplaneProperty.BeHit(1, transform.position);
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
                Destroy();
            }
            else if (other.CompareTag("CChaff"))
            {
                // A chaff becomes the new target without ending the missile.
                target = other.transform;
            }
        }
    }
}
