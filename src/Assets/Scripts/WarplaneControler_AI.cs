/*
 * Moves a plane straight along its facing at a fixed speed through the rigidbody and fires
 * missiles at radar targets on request. Start copies maxSpeed and sets 360 km/h, which FixedUpdate
 * converts to metres per second every physics step.
 */
using UnityEngine;

[System.Serializable]
public class WarplaneControler_AI:MonoBehaviour
{
    public WarPlane warPlane;
    public MissileLauncher[] missileLaunchers;
    public GameObject missile_Prefab;
    // Speed unit is km / h
    public float maxSpeed;
    public float speed;
    public int  STATE;
    private bool discoverEnemy=false;
	// Use this for initialization
	public void Start ()
    {
        maxSpeed = warPlane.warplaneProperty.maxSpeed;
        speed = 360;
	}
    public void Update()
    {
    }
	public void FixedUpdate ()
    {
        // 360 km/h becomes 100 m/s along local forward; zeroing angular velocity keeps the heading
        // fixed.
        rigidbody.velocity = transform.TransformDirection( new Vector3(0, 0, speed / 3.6f));
        rigidbody.angularVelocity = Vector3.zero;
	
	}
    public void DiscoverEnemy()
    {
        discoverEnemy=true;
    }
    public void LostEnemy()
    {
        discoverEnemy=false;
    }
    /// <summary>
    /// Unlike the tilt-controlled version, this fires at every target in one call, stopping when no
    /// launcher is free.
    /// </summary>
    public void LaunchMissile()
    {
         Transform[] targets = warPlane.radarSystem.GetTarget(); 
         int targetIndex = 0;
         if(targets.Length > 0)
         {
            while(LaunchMissile2(targets[targetIndex]))
            {     
                if(targetIndex < targets.Length-1)
                {
                    targetIndex ++;
                }
                else
                    break;
            }
         }
         else
             LaunchMissile2(null);
        
    }
    public bool LaunchMissile2(Transform target)
    {
        bool isReady=false;   
        foreach(MissileLauncher launcher in missileLaunchers)
        {

            if(!launcher.isReloading)
            {
                launcher.LaunchMissile(missile_Prefab, target, speed/3.6f);
                isReady=true;
                break;
            }
        }
        // Logs when every launcher is reloading or none exist.
        if(!isReady) 
            Debug.Log("Warning !!! All MissileLauchers are reloading ");
        return isReady;
    }
}
