/*
 * Destroys the linked warplane when this trigger touches a Wall- or Water-tagged collider, unless
 * it is already destroyed.
 */
using UnityEngine;

[System.Serializable()]
public class DieCollider : MonoBehaviour
{

    public WarPlane warPlane;

    public void OnTriggerEnter(Collider other)
    {
        if (!warPlane.beDestroy)
            if (other.gameObject.CompareTag("Wall"))
                warPlane.WarplaneBeDestroy();
            else if (other.gameObject.CompareTag("Water"))
                warPlane.WarplaneBeDestroy();

    }
}
