/*
 * Bullet that removes itself 10 s after Start. On touching a Warplane it deals 1 damage at its
 * position, and on a Wall it only explodes. Each hit leaves an explosion that is destroyed after 3
 * s.
 */
using UnityEngine;

public class PDPBullet : MonoBehaviour
{
    public LensFlare flare;
    public Transform buttleFlakTrail;
    public GameObject explosion_Prefab;

    public float muzzleVelocity = 60;
    public bool beDestroy;

    public void Start()
    {
        Invoke("Destroy", 10);
    }

    public void DestroyWithExplosion()
    {
        Destroy((GameObject)Instantiate(explosion_Prefab, transform.position, transform.rotation), 3);
        Destroy();
    }

    public void Destroy()
    {
        // Set first so that any trigger in the same frame, before Unity removes the object, is
        // ignored.
        beDestroy = true;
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
