/*
 * Fires one rocket from this object's pose each time a Warplane-tagged collider enters its
 * trigger, parenting the rocket here.
 */
using UnityEngine;

public class GAM2 : MonoBehaviour
{
    public GameObject rocket_Prefab;

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Warplane"))
        {
            OpenFire();
        }
    }

    public void OpenFire()
    {
        GameObject go = (GameObject)Instantiate(rocket_Prefab, transform.position, transform.rotation);
        go.transform.parent = transform;
    }
}
