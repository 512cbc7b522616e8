/*
 * When a collider tagged Warplane enters this trigger, it disables its own collider so it fires
 * once and activates the friendly warplane and the rock.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WarplaneAnimation : MonoBehaviour
{
    public GameObject warplaneFriend;

    public GameObject rock;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Warplane"))
        {
            collider.enabled = false;
            warplaneFriend.SetActive(true);
            rock.SetActive(true);
        }
    }
}
