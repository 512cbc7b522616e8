/*
 * Plays the plane's sounds according to the player's effectSound setting. A value of 1 disables
 * the three looping engine and air sources at Start, and the one-shot clips play only when it is
 * 0, at the main camera's position and volume 0.6.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WarplaneAudio : MonoBehaviour {

    public Camera cam;
    public AudioClip waterNoise;
    public AudioClip metalScrap;
    public AudioClip beHitSound;
    public AudioSource jetengine;
    public AudioSource airCurtain;
    public AudioSource engine;
    public AudioClip radarLockedTarget;

    public void Start ()
    {
        if(PlayerInformation.effectSound == 1)
        {
            jetengine.enabled = false;
            airCurtain.enabled = false;
            engine.enabled = false;
        }
        
        cam = Camera.main;
	}
	
    /// <summary>
    /// Plays the lock clip twice, 0.08 s apart. cam must already be set by Start.
    /// </summary>
    public IEnumerator PlayRadarLockedTarget()
    {
        if(PlayerInformation.effectSound == 0)
        {
            AudioSource.PlayClipAtPoint(radarLockedTarget, cam.transform.position, 0.6f);
            
            yield return new WaitForSeconds(0.08f);
            AudioSource.PlayClipAtPoint(radarLockedTarget, cam.transform.position, 0.6f);
        }
    }
    
    /// <summary>
    /// Reuses the lock clip, played once.
    /// </summary>
    public void PlayPassCheckPoint ()
    {
        if(PlayerInformation.effectSound == 0)
            AudioSource.PlayClipAtPoint(radarLockedTarget, cam.transform.position, 0.6f);
    }
    public void PlayBeHitSound()
    {
        if(PlayerInformation.effectSound == 0)
            AudioSource.PlayClipAtPoint(beHitSound, cam.transform.position, 0.6f);
    }
}
