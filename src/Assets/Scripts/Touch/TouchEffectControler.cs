/*
 * Shared flags that let touch handlers see whether a slide or a zoom is in progress.
 */
using UnityEngine;

[System.Serializable]
public class TouchEffectControler : MonoBehaviour {
    public bool isSliding = false;
    public bool isZooming = false;
	
}
