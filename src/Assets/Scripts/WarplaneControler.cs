/*
 * Flies the plane each frame, steering from device tilt or from angles held in eaX/eaZ, and
 * derives speed, control-surface animation and HUD and effect feedback from the resulting
 * attitude. Start copies limits from the WarPlane's property object and waits 0.1 s before setting
 * the start flag. The first Update after that captures the accelerometer's neutral pose through
 * SetCorrectionY, which RatioY and AccelerationYIncrement then read on every tilt frame. Pitch
 * drives speed, and speed drives forward translation, the air-curtain effect and missile launch
 * speed. SpeedUp, SpeedDown and NormalSpeed change speed and camera settings on demand, and
 * OpenFire fires missiles when launchers exist.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WarplaneControler:MonoBehaviour
{
    /// <summary>
    /// Chooses the branch in Update: false computes eaX/eaZ from the accelerometer, true only reads
    /// eaX/eaZ, which nothing in this class sets in that mode.
    /// </summary>
    public bool isTouchControl=false;
    public WarPlane warPlane;
    public MissileLauncher[] missileLaunchers;
    public GameObject missile_Prefab;
    // Speed unit is km / h
    public float maxSpeed;
    /// <summary>
    /// Kept at 200 or more by every clamp and divided by 3.6 for metres per second, so 360 km/h
    /// moves 100 m/s.
    /// </summary>
    public float speed;
    public float acceleration;
    public int cameraFieldOfViewValue;
    /// <summary>
    /// Accelerometer Y at calibration, subtracted so that holding the device as it was at
    /// calibration gives zero pitch.
    /// </summary>
    float correctionY=0;
    /// <summary>
    /// Either -1 or 1 after SetCorrectionY; before calibration it is 0, which would force eaX to 0.
    /// </summary>
    int initialAccelerationYReverse;
    float accelerationYIncrement;
    bool initialAccelerationYIsPositive;
    bool initialAccelerationZIsPositive;
    
    /// <summary>
    /// Lets calibration run once, on the first frame after start turns true.
    /// </summary>
    bool firstFrame=true;
    /// <summary>
    /// Until Delay sets this, Update skips steering and speed changes but still moves forward and
    /// drives the air curtain.
    /// </summary>
    bool start=false;
    // When Airplane dive, changeY > 0, when upturn, changeY < 0
    float changeY;
    // For airfoils
    public Transform airfoils_Front_L;
    public Transform airfoils_Front_R;
    public Transform airfoils_Back_L;
    public Transform airfoils_Back_R;
    public int airfoils_FrontLimit;
    /// <summary>
    /// Degrees that bound the rear flap targets in Update.
    /// </summary>
    public int airfoils_BackLimit=25;
    /// <summary>
    /// Roll target in degrees; tilt mode sets it to -acceleration.x * 90, so x = 0.5 gives -45.
    /// </summary>
    [HideInInspector]public float eaZ;
    /// <summary>
    /// Pitch target in degrees, clamped to ±45 in tilt mode.
    /// </summary>
    [HideInInspector]public float eaX;
    
    float airfoils_Back_L_eaX;
    float airfoils_Back_R_eaX;
    
    /// <summary>
    /// With the default of 0, touch-mode roll and yaw never move until this is set.
    /// </summary>
    public float touchControlLerpSpeed=0;
    
    private Transform enemy;
    
	// Use this for initialization
	public IEnumerator Start ()
    {
        // Refreshes altitude every 0.1 s, independent of the start flag.
        InvokeRepeating("UpdateHeight", 0.1f, 0.1f);

        maxSpeed= warPlane.warplaneProperty.maxSpeed;
        acceleration= warPlane.warplaneProperty.acceleration;
        cameraFieldOfViewValue = warPlane.cameraControl.GetFieldOfViewValue();
        // Starts at the same 200 km/h floor used by all speed clamps.
        speed=200;
        warPlane.warplaneEffectControler.SetRatio(maxSpeed);
        warPlane.warplaneEffectControler.NormalSpeed(speed);
        warPlane.uiManager.UpdateSpeed(speed);


        // Control and calibration begin only after this delay, on the first Update that follows.
        yield return new WaitForSeconds(0.1f);
        Delay();
    }
    public void Delay()
    {
        start=true;
    }
    public void UpdateHeight()
    {
        // Shown altitude is world Y plus 380.
        warPlane.uiManager.UpdateALT(transform.position.y + 380);
    }
    public void Reset()
    {
        // Only Front_L is checked; the other three flaps are used as well, so they must be
        // assigned whenever it is.
        if(airfoils_Front_L)
        {
            airfoils_Front_L.localEulerAngles = new Vector3(0, airfoils_Front_L.localEulerAngles.y, airfoils_Front_L.localEulerAngles.z);
            airfoils_Front_R.localEulerAngles = new Vector3(0, airfoils_Front_R.localEulerAngles.y, airfoils_Front_R.localEulerAngles.z);
            airfoils_Back_L.localEulerAngles = new Vector3(0, airfoils_Back_L.localEulerAngles.y, airfoils_Back_L.localEulerAngles.z);
            airfoils_Back_R.localEulerAngles = new Vector3(0, airfoils_Back_R.localEulerAngles.y, airfoils_Back_R.localEulerAngles.z);
            warPlane.warplaneEffectControler.AirCurtain(0);   
        }
    }
    public void Update()
    {
        // For calibration Accelerometer 's neutral
        if(start)
        {
            if(firstFrame)
            {
                firstFrame=false;
                SetCorrectionY();
            }
            // For Control
            if(!isTouchControl)
            {
                // Roll follows sideways tilt. Pitch example: 0.1 above neutral, no increment,
                // RatioY 1.5, reverse 1 gives 0.1*1.6*1.5*45 = 10.8 degrees.
                eaZ = - Input.acceleration.x * 90;
                eaX = Mathf.Clamp((Input.acceleration.y - correctionY + AccelerationYIncrement()) * 1.6f * RatioY() * initialAccelerationYReverse * 45, -45, 45);
                // Each axis is written separately, so each LerpAngle reads the value the line
                // before it wrote; pitch eases at rate 1 and roll at rate 5.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x , transform.eulerAngles.y , Mathf.LerpAngle(transform.eulerAngles.z, eaZ, Time.deltaTime*5));
                transform.eulerAngles = new Vector3(Mathf.LerpAngle(transform.eulerAngles.x, eaX, Time.deltaTime*1), transform.eulerAngles.y , transform.eulerAngles.z);
                // Yaw turns against roll by a fraction of it: eaZ = -45 with Time.deltaTime*5 =
                // 0.1 adds 0.747 degrees of yaw.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x , transform.eulerAngles.y - Mathf.Lerp(0, eaZ * 0.166f, Time.deltaTime*5),transform.eulerAngles.z);
            }
            else
            {
                // Touch roll is clamped to ±60 and eased at touchControlLerpSpeed.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.LerpAngle(transform.eulerAngles.z, Mathf.Clamp(eaZ, -60, 60), Time.deltaTime*touchControlLerpSpeed));
                transform.eulerAngles = new Vector3(Mathf.LerpAngle(transform.eulerAngles.x, eaX, Time.deltaTime*1), transform.eulerAngles.y, transform.eulerAngles.z);
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - Mathf.Lerp(0, eaZ * 0.166f, Time.deltaTime*touchControlLerpSpeed), transform.eulerAngles.z);       
            }
            // Change spedd by changeY's Rotation
            changeY = transform.localEulerAngles.x;
            // localEulerAngles.x is in [0, 360), so 350 becomes -10 and nose-up pitch reads as
            // negative.
            if (changeY >= 90)
            {
                changeY -= 360;
            }
            // Speed changes by changeY km/h per second: a dive of 10 degrees adds 10 km/h each
            // second, clamped to [200, maxSpeed].
            speed =Mathf.Clamp(speed + changeY * Time.deltaTime, 200, maxSpeed);
            
            warPlane.uiManager.UpdateSpeed(speed);
            warPlane.uiManager.UpdateHorizontalLine(changeY);

            // Zeroing the rigidbody each frame leaves motion to the transform changes alone.
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.velocity = Vector3.zero;
            if(airfoils_Front_L)
            {
                // For airfoils
                float airfoils_Front_L_eaX = Mathf.LerpAngle(airfoils_Front_L.localEulerAngles.x, Mathf.Clamp(eaZ * 2, -45, 45), Time.deltaTime*10);
                airfoils_Front_L.localEulerAngles = new Vector3(airfoils_Front_L_eaX, airfoils_Front_L.localEulerAngles.y, airfoils_Front_L.localEulerAngles.z);
                float airfoils_Front_R_eaX = Mathf.LerpAngle(airfoils_Front_R.localEulerAngles.x, Mathf.Clamp(-eaZ * 2, -45, 45), Time.deltaTime*10);
                       airfoils_Front_R.localEulerAngles = new Vector3(airfoils_Front_R_eaX, airfoils_Front_R.localEulerAngles.y, airfoils_Front_R.localEulerAngles.z);

                // Rear flaps mix roll and pitch. eaZ = 10 and eaX = 20 with a limit of 25 gives
                // left 10 and right 30, which is cut to 25; only values between the limit and ±180
                // are clamped.
                airfoils_Back_L_eaX = -eaZ + eaX;
                airfoils_Back_R_eaX = +eaZ + eaX;
                if (airfoils_Back_L_eaX > airfoils_BackLimit && airfoils_Back_L_eaX < 180)
                   airfoils_Back_L_eaX = airfoils_BackLimit;
                else if (airfoils_Back_L_eaX < -airfoils_BackLimit && airfoils_Back_L_eaX > -180)
                   airfoils_Back_L_eaX = -airfoils_BackLimit;
                if (airfoils_Back_R_eaX > airfoils_BackLimit && airfoils_Back_R_eaX < 180)
                   airfoils_Back_R_eaX = airfoils_BackLimit;
                else if (airfoils_Back_R_eaX < -airfoils_BackLimit && airfoils_Back_R_eaX > -180)
                   airfoils_Back_R_eaX = -airfoils_BackLimit;

                // The clamped targets are applied with their sign inverted.
                float airfoils_Back_L_eaX_2 = Mathf.LerpAngle(airfoils_Back_L.localEulerAngles.x, -airfoils_Back_L_eaX, Time.deltaTime*10);
                       airfoils_Back_L.localEulerAngles = new Vector3(airfoils_Back_L_eaX_2, airfoils_Back_L.localEulerAngles.y, airfoils_Back_L.localEulerAngles.z);
                float airfoils_Back_R_eaX_2 = Mathf.LerpAngle(airfoils_Back_R.localEulerAngles.x, -airfoils_Back_R_eaX, Time.deltaTime*10);
                       airfoils_Back_R.localEulerAngles = new Vector3(airfoils_Back_R_eaX_2, airfoils_Back_R.localEulerAngles.y, airfoils_Back_R.localEulerAngles.z);
            
            }
        }
        // Forward For Release Y Speed
        transform.Translate(new Vector3(0, 0, (speed / 3.6f) * Time.deltaTime));
        // For Air Curtain
        if (transform.eulerAngles.z >= 20 && transform.eulerAngles.z <= 90)
            warPlane.warplaneEffectControler.AirCurtain((transform.eulerAngles.z - 20) * 0.014f * 0.001f *  Mathf.Clamp(speed - 200, 0, 1200) * 0.2f);
        else if (transform.eulerAngles.z >= 270 && transform.eulerAngles.z <= 340)
            warPlane.warplaneEffectControler.AirCurtain((340 - transform.eulerAngles.z) * 0.014f * 0.001f * Mathf.Clamp(speed - 200, 0, 1200) * 0.2f);
        else
            warPlane.warplaneEffectControler.AirCurtain(0);
    }
    public float GetCorrectionY()
    {
        return correctionY;
    }
    /// <summary>
    /// Stores the current Y as neutral and records the signs of Y and Z; Z &gt; 0 reverses the
    /// pitch sign. It then passes all four values to the calibration UI.
    /// </summary>
    public void SetCorrectionY()
    {
        correctionY = Input.acceleration.y;
        if (correctionY >= 0)
            initialAccelerationYIsPositive = true;
        else
            initialAccelerationYIsPositive = false;
        if (Input.acceleration.z > 0)
        {
            initialAccelerationZIsPositive = true;
            initialAccelerationYReverse = -1;
        }
        else
        {
            initialAccelerationZIsPositive = false;
            initialAccelerationYReverse = 1;
        }
        warPlane.uiManager.calibration.SetCorrection(correctionY, initialAccelerationYIsPositive, initialAccelerationZIsPositive, initialAccelerationYReverse);

    }
    /// <summary>
    /// Gives 1.5 gain on one side of neutral and 1 on the other: above neutral when the calibration
    /// Y or Z was positive, otherwise below it.
    /// </summary>
    public float RatioY()
    {
        if (initialAccelerationYIsPositive)
        {
            if (Input.acceleration.y >= correctionY)
                return 1.5f;
            else
                return 1;
        }
        else if(initialAccelerationZIsPositive)
        {
            if(Input.acceleration.y >= correctionY)
                return 1.5f;
            else
                return 1;
        }
        else
        {
            if (Input.acceleration.y >= correctionY)
                return 1;
            else
                return 1.5f;
        }
    }
    /// <summary>
    /// Adds (-1 - y) * 2 when the Z sign differs from its sign at calibration, so y = -0.8 adds
    /// -0.4; otherwise it adds 0. The else-if branch always runs when the first test fails.
    /// </summary>
    public float AccelerationYIncrement()
    {
        if (initialAccelerationZIsPositive)
        {
            if (Input.acceleration.z > 0)
                accelerationYIncrement = 0;
            else
                accelerationYIncrement = (-1 - Input.acceleration.y) * 2;
        }
        else if (!initialAccelerationZIsPositive)
        {
            if (Input.acceleration.z > 0)
                accelerationYIncrement = (-1 - Input.acceleration.y) * 2;
            else
                accelerationYIncrement = 0;
        }
        return accelerationYIncrement;
    }
    /// <summary>
    /// The step is 75*Time.deltaTime*acceleration per call, so it ramps with time only when called
    /// every frame. When destroyed, it resets the camera effects instead.
    /// </summary>
    public void SpeedUp()
    {
        if(!warPlane.beDestroy)
        {
            warPlane.cameraControl.PlayCameraShake();
            warPlane.cameraControl.RadiaBlurStart();
            warPlane.cameraControl.BloomAndLensFlaresStart();
            speed = Mathf.Clamp(speed + (75 * Time.deltaTime * acceleration), 200, warPlane.warplaneProperty.maxSpeed);
            warPlane.warplaneEffectControler.SpeedUp();
            // Field of view offsets are relative to the value captured in Start.
            warPlane.cameraControl.fieldOfViewValue = cameraFieldOfViewValue - 4;
            warPlane.cameraControl.speed = 2f;
            warPlane.cameraControl.fieldOfViewValue_Camera = 70;
        }
        else
        {
            warPlane.cameraControl.StopCameraShake();
            warPlane.cameraControl.RadiaBlurReset();
            warPlane.cameraControl.BloomAndLensFlaresReset();
        }
    }
    /// <summary>
    /// Slows at twice the SpeedUp rate; it does nothing when destroyed.
    /// </summary>
    public void SpeedDown()
    {
        if(!warPlane.beDestroy)
        {
            speed = Mathf.Clamp(speed - (150 * Time.deltaTime * acceleration), 200, warPlane.warplaneProperty.maxSpeed);
            warPlane.warplaneEffectControler.SpeedDown();
            warPlane.cameraControl.fieldOfViewValue = cameraFieldOfViewValue + 4;
            warPlane.cameraControl.speed = 1f;
            warPlane.cameraControl.fieldOfViewValue_Camera = 60;
            warPlane.cameraControl.StopCameraShake();
            warPlane.cameraControl.RadiaBlurStop();
            warPlane.cameraControl.BloomAndLensFlaresStop();
        }
    }
    /// <summary>
    /// Restores the base camera values whether or not the plane is destroyed.
    /// </summary>
    public void NormalSpeed()
    {
        warPlane.warplaneEffectControler.NormalSpeed(speed);
        warPlane.cameraControl.fieldOfViewValue = cameraFieldOfViewValue;
        warPlane.cameraControl.speed = 1f;
        warPlane.cameraControl.fieldOfViewValue_Camera = 60;
        warPlane.cameraControl.StopCameraShake();
        warPlane.cameraControl.RadiaBlurStop();
        warPlane.cameraControl.BloomAndLensFlaresStop();
    }
    public void OpenFire()
    {
        if(missileLaunchers.Length > 0)
            StartCoroutine(LaunchMissile());
        else
            MachineGunFire();
    }
    /// <summary>
    /// Fires one missile per radar target, one per frame, while a launcher is free, and stops at
    /// the first failure or the last target. With no targets it fires once with a null target.
    /// </summary>
    public IEnumerator LaunchMissile()
    {   
        
            if(!warPlane.beDestroy)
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
                            yield return null;  
                        }
                        else
                            break;
                    }
                }
                else
                    LaunchMissile2(null);
            }
        
        
    }
    /// <summary>
    /// The first launcher in array order that is not reloading fires. It returns false when all are
    /// reloading or the array is empty.
    /// </summary>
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
        return isReady;
    }
    
    /// <summary>
    /// Only caches the radar's first target when none is held.
    /// </summary>
    public void MachineGunFire()
    {
        if(!enemy)
        {
            enemy = (Transform) warPlane.radarSystem.GetFristTarget();
        }
    }
    
}
