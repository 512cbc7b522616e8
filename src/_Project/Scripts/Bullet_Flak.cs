/*
 * Flak round that flies straight at a target and explodes on proximity or on touching a Warplane
 * or Wall, damaging the warplane by 1. The beDestroy flag keeps a round from exploding or being
 * removed twice.
 */
using UnityEngine;

[System.Serializable]
public partial class Bullet_Flak : MonoBehaviour {
    public Transform target;
    public LensFlare flare;
    public Transform buttleFlakTrail;
    public GameObject explosion_Prefab;
    public bool beDestroy;

    public virtual void Initialize(Transform targetEnemy) {
        target = targetEnemy;
        transform.LookAt(target);
        // Flies 900 units per second along its facing; it removes itself after 3 seconds if
        // nothing else does.
        rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, 900));
        Invoke("Destroy", 3f);
    }

    public virtual void Update() {
        if (target && !beDestroy) {
            // Squared distance under 5000 means within about 70.7 units of the target.
            if ((this.transform.position - target.position).sqrMagnitude < 5000) {
                DestroyWithExplosion();
            }
        }
    }

    public virtual void DestroyWithExplosion() {
        // The explosion effect is cleaned up 12 seconds after spawning.
        Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 12f);
        Destroy();
    }

    public virtual void Destroy() {
        beDestroy = true;
        Destroy(this.gameObject);
    }

    public virtual void OnTriggerEnter(Collider other) {
        if (!beDestroy) {
            if (other.CompareTag("Warplane")) {
                other.transform.root.GetComponent<WarPlane>().warplaneProperty.BeHit(1, this.transform.position);
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 12f);
                Destroy();
            } else if (other.CompareTag("Wall")) {
                Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 12f);
                Destroy();
            }
        }
    }
}
