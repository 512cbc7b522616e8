/*
 * While enabled, eases local position each frame toward a random point within shake_intensity;
 * starts disabled until CameraControl enables it.
 */
using UnityEngine;

[System.Serializable()]
public class CameraShake : MonoBehaviour
{

    public float shake_intensity;

    public void Awake()
    {
        shake_intensity = 0.2f;
        enabled = false;
    }

    public void Update()
    {

        transform.localPosition = Vector3.Lerp(transform.localPosition,
			Random.insideUnitSphere * shake_intensity, Time.deltaTime * 10);
    }

}
