/*
 * Keeps a detached projector rig over the warplane with a fixed world tilt, and rotates its child
 * projector by the plane's negated yaw so it turns with the plane. It stops following once the
 * plane is gone.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WarplaneProjector : MonoBehaviour
{
    public Transform warplane;

    public Transform warplaneProjector;

    public virtual void Awake()
    {
        transform.parent = null;
        transform.eulerAngles = new Vector3(50, 330, 328);
    }

    public virtual void LateUpdate()
    {
        if (warplane)
        {
            transform.position = warplane.position;
            Vector3 projectorEulerAngles = warplaneProjector.localEulerAngles;
            projectorEulerAngles.z = 0 - warplane.eulerAngles.y;
            warplaneProjector.localEulerAngles = projectorEulerAngles;
        }
    }
}
