/*
 * Flies a player warplane from device tilt. Start copies max speed, acceleration and camera field
 * of view from the WarPlane, begins a repeating altitude readout, and after 0.1 s sets the flag
 * that lets Update steer. On the first steering frame the current Input.acceleration.y is stored
 * as neutral, and each later frame rolls, pitches and yaws the transform against it. Pitch then
 * changes speed, and the plane moves forward every frame. SpeedUp, SpeedDown and NormalSpeed
 * adjust speed, effects and camera, while LaunchMissile walks the radar targets and gives each to
 * the first launcher that is not reloading.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class WarplaneControler_Copy : MonoBehaviour
{
    public WarPlane warPlane;

    public MissileLauncher[] missileLaunchers;

    public GameObject missile_Prefab;

    public float maxSpeed;

    public float speed;

    public float acceleration;

    public int cameraFieldOfViewValue;

    /// <summary>
    /// Neutral y tilt recorded by SetCorrectionY; the pitch target and RatioY both measure the live
    /// reading against it.
    /// </summary>
    private float correctionY;

    /// <summary>
    /// Set to +1 or -1 from the sign of z at calibration; it multiplies the pitch target, so pitch
    /// response is inverted when z was positive.
    /// </summary>
    private int initialAccelerationYReverse;

    private float accelerationYIncrement;

    private bool initialAccelerationYIsPositive;

    private int ratioYMode;

    private bool initialAccelerationZIsPositive;

    private float ratioYUp;

    private float ratioYDown;

    /// <summary>
    /// Starts true so that the first steering frame calibrates exactly once.
    /// </summary>
    private bool firstFrame;

    /// <summary>
    /// Stays false until Delay runs; before that Update skips steering but still translates the
    /// plane and drives the air curtain.
    /// </summary>
    private bool start;

    private float changeY;

    public Transform airfoils_Front_L;

    public Transform airfoils_Front_R;

    public Transform airfoils_Back_L;

    public Transform airfoils_Back_R;

    public int airfoils_FrontLimit;

    public int airfoils_BackLimit;
    public WarplaneControler_Copy()
    {
        firstFrame = true;
        // Rear control surfaces are held within plus or minus this many degrees.
        airfoils_BackLimit = 25;
    }

    public virtual System.Collections.IEnumerator Start()
    {
        // Altitude readout refreshes every 0.1 s, separately from the frame loop.
        InvokeRepeating("UpdateHeight", 0.1f, 0.1f);
        maxSpeed = warPlane.warplaneProperty.maxSpeed;
        acceleration = warPlane.warplaneProperty.acceleration;
        cameraFieldOfViewValue = warPlane.cameraControl.fieldOfViewValue;
        // Speed is later divided by 3.6, the km/h to m/s factor, to get units per second, so 600
        // moves about 166.7 units a second.
        speed = 600;
        warPlane.warplaneEffectControler.SetRatio(maxSpeed);
        warPlane.warplaneEffectControler.NormalSpeed(speed);
        warPlane.uiManager.UpdateSpeed(speed);
        // Update's steering stays off until this wait ends and Delay sets start.
        yield return new WaitForSeconds(0.1f);
        Delay();
    }

    public virtual void Delay()
    {
        start = true;
    }

    public virtual void UpdateHeight()
    {
        // Displayed altitude is world y plus 600, so y = 150 shows 750.
        warPlane.uiManager.UpdateALT(transform.position.y + 600);
    }

    public virtual void Update()
    {
        Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Input.acceleration.y, "   "), Input.acceleration.z));
        if (start)
        {
            if (firstFrame)
            {
                firstFrame = false;
                // Whatever tilt the device has at this moment becomes the neutral pitch.
                SetCorrectionY();
            }

            // Roll target is the sideways tilt scaled to degrees, so x = 0.5 gives -45. LerpAngle
            // eases toward it along the shorter way around 360.
            float rollAngle = -Input.acceleration.x * 90;
            float z = Mathf.LerpAngle(transform.eulerAngles.z, rollAngle, Time.deltaTime * 5);
            Vector3 eulerAngles = transform.eulerAngles;
            eulerAngles.z = z;
            transform.eulerAngles = eulerAngles;
            // Example: correctionY -0.5, live y -0.3, increment 0, RatioY 1 and reverse 1 give 0.2
            // × 1.6 × 45 = 14.4 degrees, kept within ±45.
            float pitchAngle = Mathf.Clamp((Input.acceleration.y - correctionY + AccelerationYIncrement()) * 1.6f * RatioY() *
                                     initialAccelerationYReverse * 45, -45, 45);
            // Pitch eases at a fifth of the roll rate, so nose movement lags the tilt.
            float x = Mathf.LerpAngle(transform.eulerAngles.x, pitchAngle, Time.deltaTime * 1);
            eulerAngles = transform.eulerAngles;
            eulerAngles.x = x;
            transform.eulerAngles = eulerAngles;
            // Mathf.Lerp(0, v, t) is v × t here. With x = 0.5 and deltaTime 0.02 this gives -0.75,
            // so heading grows by 0.75 degrees that frame.
            float y = transform.eulerAngles.y - Mathf.Lerp(0, -Input.acceleration.x * 15, Time.deltaTime * 5);
            eulerAngles = transform.eulerAngles;
            eulerAngles.y = y;
            transform.eulerAngles = eulerAngles;
            changeY = transform.localEulerAngles.x;
            // localEulerAngles.x lies in [0, 360), so 90 and above wrap to negative. For example
            // 350 becomes -10, making changeY positive when the nose points down.
            if (!(changeY < 90))
            {
                changeY -= 360;
            }

            // Speed changes by changeY per second within [200, maxSpeed]. A dive of 10 degrees at
            // deltaTime 0.02 adds 0.2.
            speed = Mathf.Clamp(speed + changeY * Time.deltaTime, 200, maxSpeed);
            warPlane.uiManager.UpdateSpeed(speed);
            warPlane.uiManager.UpdateHorizontalLine(changeY);
            // Zeroing both every frame leaves the rotations above and the Translate below as the
            // only motion.
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.velocity = Vector3.zero;
            // Only the front-left surface is tested; the other three are used without checks, so
            // all four must be assigned together.
            if (airfoils_Front_L)
            {
                // Front surfaces deflect in opposite directions at twice the roll target, within
                // ±45.
                float frontLeftX = Mathf.LerpAngle(airfoils_Front_L.localEulerAngles.x, Mathf.Clamp(rollAngle * 2, -45, 45),
                                             Time.deltaTime * 10);
                Vector3 localEulerAngles = airfoils_Front_L.localEulerAngles;
                localEulerAngles.x = frontLeftX;
                airfoils_Front_L.localEulerAngles = localEulerAngles;
                float frontRightX = Mathf.LerpAngle(airfoils_Front_R.localEulerAngles.x, Mathf.Clamp(-rollAngle * 2, -45, 45),
                                             Time.deltaTime * 10);
                localEulerAngles = airfoils_Front_R.localEulerAngles;
                localEulerAngles.x = frontRightX;
                airfoils_Front_R.localEulerAngles = localEulerAngles;
                // Rear surfaces mix roll and pitch, left with the roll negated and right with it
                // as is.
                float backLeftTarget = (0 - rollAngle) + pitchAngle;
                float backRightTarget = 0 + rollAngle + pitchAngle;
                // Targets are clamped to ±airfoils_BackLimit: with 25, a target of 40 becomes 25,
                // -60 becomes -25 and 10 is unchanged.
                if (!(backLeftTarget <= airfoils_BackLimit) && !(backLeftTarget >= 180))
                {
                    backLeftTarget = airfoils_BackLimit;
                }
                else if (!(backLeftTarget <= -180) && !(backLeftTarget >= -airfoils_BackLimit))
                {
                    backLeftTarget = -airfoils_BackLimit;
                }

                if (!(backRightTarget <= airfoils_BackLimit) && !(backRightTarget >= 180))
                {
                    backRightTarget = airfoils_BackLimit;
                }
                else if (!(backRightTarget <= -180) && !(backRightTarget >= -airfoils_BackLimit))
                {
                    backRightTarget = -airfoils_BackLimit;
                }

                // Rear targets are negated before easing, so positive mixes rotate the surface
                // negatively about local x.
                float backLeftX = Mathf.LerpAngle(airfoils_Back_L.localEulerAngles.x, -backLeftTarget, Time.deltaTime * 10);
                localEulerAngles = airfoils_Back_L.localEulerAngles;
                localEulerAngles.x = backLeftX;
                airfoils_Back_L.localEulerAngles = localEulerAngles;
                float backRightX = Mathf.LerpAngle(airfoils_Back_R.localEulerAngles.x, -backRightTarget, Time.deltaTime * 10);
                localEulerAngles = airfoils_Back_R.localEulerAngles;
                localEulerAngles.x = backRightX;
                airfoils_Back_R.localEulerAngles = localEulerAngles;
            }
        }

        // Forward motion runs even before start, at speed / 3.6 units per second along local z.
        transform.Translate(new Vector3(0, 0, speed / 3.6f * Time.deltaTime));
        // Bank between 20 and 90 degrees drives the air curtain. With z = 50 and speed 800: 30 ×
        // 0.014 × 0.001 × 600 × 0.2 ≈ 0.05. Speed above 1400 adds nothing more.
        if (!(transform.eulerAngles.z < 20) && !(transform.eulerAngles.z > 90))
        {
            warPlane.warplaneEffectControler.AirCurtain((transform.eulerAngles.z - 20) * 0.014f * 0.001f *
                                                        Mathf.Clamp(speed - 200, 0, 1200) * 0.2f);
            return;
        }

        // The mirrored band from 270 to 340 is measured from 340; any other bank turns the effect
        // off.
        if (!(transform.eulerAngles.z < 270) && !(transform.eulerAngles.z > 340))
        {
            warPlane.warplaneEffectControler.AirCurtain((340 - transform.eulerAngles.z) * 0.014f * 0.001f *
                                                        Mathf.Clamp(speed - 200, 0, 1200) * 0.2f);
        }
        else
        {
            warPlane.warplaneEffectControler.AirCurtain(0);
        }
    }

    /// <summary>
    /// Pitch multiplier. SetCorrectionY stores 0 in ratioYMode on both branches, which gives 1.5
    /// when y is at or above correctionY and 1 below. When both initial flags are false the two
    /// values swap. A nonzero mode would give 1 or ratioYUp.
    /// </summary>
    public virtual float RatioY()
    {
        return initialAccelerationYIsPositive
                   ? ratioYMode != 0 ? Input.acceleration.y >= correctionY ? 1 : ratioYUp :
                     Input.acceleration.y >= correctionY ? 1.5f : 1
                   : initialAccelerationZIsPositive
                         ? ratioYMode != 0 ? Input.acceleration.y >= correctionY ? 1 : ratioYUp :
                           Input.acceleration.y >= correctionY ? 1.5f : 1
                         : ratioYMode != 0 ? Input.acceleration.y >= correctionY ? 1 : ratioYUp :
                           Input.acceleration.y >= correctionY ? 1 : 1.5f;
    }

    /// <summary>
    /// Returns (-1 - y) × 2 when the sign of z now differs from its calibrated sign (z = 0 counts
    /// as non-positive), and 0 otherwise. For example y = -0.4 gives -1.2. The value is also kept
    /// in the field.
    /// </summary>
    public virtual float AccelerationYIncrement()
    {
        if (initialAccelerationZIsPositive)
        {
            if (!(Input.acceleration.z <= 0))
            {
                accelerationYIncrement = 0;
            }
            else
            {
                accelerationYIncrement = (-1 - Input.acceleration.y) * 2;
            }
        }
        else if (!initialAccelerationZIsPositive)
        {
            if (!(Input.acceleration.z <= 0))
            {
                accelerationYIncrement = (-1 - Input.acceleration.y) * 2;
            }
            else
            {
                accelerationYIncrement = 0;
            }
        }

        return accelerationYIncrement;
    }

    public virtual void SpeedUp()
    {
        // Scaled by deltaTime, this gains 75 × acceleration per second, within [200,
        // warplaneProperty.maxSpeed].
        speed = Mathf.Clamp(speed + 75 * Time.deltaTime * acceleration, 200, warPlane.warplaneProperty.maxSpeed);
        warPlane.warplaneEffectControler.SpeedUp();
        // Field of view narrows by 4 from the value cached in Start. The camera shakes only while
        // the plane is not destroyed.
        warPlane.cameraControl.fieldOfViewValue = cameraFieldOfViewValue - 4;
        if (!warPlane.beDestroy)
        {
            warPlane.cameraControl.PlayCameraShake();
        }
        else
        {
            warPlane.cameraControl.StopCameraShake();
        }
    }

    public virtual void SpeedDown()
    {
        // Speed falls at twice the SpeedUp rate, and the view widens by 1.
        speed = Mathf.Clamp(speed - 150 * Time.deltaTime * acceleration, 200, warPlane.warplaneProperty.maxSpeed);
        warPlane.warplaneEffectControler.SpeedDown();
        warPlane.cameraControl.fieldOfViewValue = cameraFieldOfViewValue + 1;
        warPlane.cameraControl.StopCameraShake();
    }

    public virtual void NormalSpeed()
    {
        // Restores the field of view cached in Start.
        warPlane.warplaneEffectControler.NormalSpeed(speed);
        warPlane.cameraControl.fieldOfViewValue = cameraFieldOfViewValue;
        warPlane.cameraControl.StopCameraShake();
    }

    /// <summary>
    /// Coroutine that fires at most one missile per frame, one per radar target in order. With no
    /// targets it fires one untargeted missile, and a destroyed plane fires nothing.
    /// </summary>
    public virtual System.Collections.IEnumerator LaunchMissile()
    {
        if (!warPlane.beDestroy)
        {
            Transform[] targets = warPlane.radarSystem.GetTarget();
            int targetIndex = 0;
            if (((Array)targets).Length > 0)
            {
                // Example: with 3 targets and 2 free launchers, targets 0 and 1 get missiles over
                // two frames, then the try at target 2 returns false and ends the loop.
                while (LaunchMissile2(targets[targetIndex]))
                {
                    if (targetIndex < ((Array)targets).Length - 1)
                    {
                        targetIndex++;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                LaunchMissile2(null);
            }
        }
    }

    /// <summary>
    /// Scans launchers from index 0 upward and fires from the first one not reloading, giving the
    /// plane's speed / 3.6 as launch speed. Returns false when every launcher is reloading or there
    /// are none.
    /// </summary>
    public virtual bool LaunchMissile2(Transform target)
    {
        bool result = false;
        MissileLauncher[] array = missileLaunchers;
        for (int i = ((Array)array).Length; 0 < i; i += -1)
        {
            MissileLauncher missileLauncher = array[((Array)array).Length - i];
            if (!missileLauncher.isReloading)
            {
                missileLauncher.LaunchMissile(missile_Prefab, target, speed / 3.6f);
                result = true;
                break;
            }
        }

        return result;
    }

    public virtual float GetCorrectionY()
    {
        return correctionY;
    }

    public virtual void SetCorrectionY()
    {
        // Example: y = -0.5 gives ratioYUp = 1 / (1 - 0.5) = 2. Positive z at this moment sets
        // reverse to -1.
        correctionY = Input.acceleration.y;
        if (!(correctionY <= 0.3f))
        {
            ratioYMode = 0;
        }
        else
        {
            ratioYMode = 0;
        }

        if (!(correctionY >= 0))
        {
            initialAccelerationYIsPositive = false;
            ratioYUp = 1 / (1 - Mathf.Abs(correctionY));
            ratioYDown = 1 / (1 - Mathf.Abs(1 + correctionY));
        }
        else
        {
            initialAccelerationYIsPositive = true;
            ratioYUp = 1 / (1 - Mathf.Abs(correctionY));
            ratioYDown = 1 / (1 - Mathf.Abs(1 - correctionY));
        }

        if (!(Input.acceleration.z <= 0))
        {
            initialAccelerationZIsPositive = true;
            initialAccelerationYReverse = -1;
        }
        else
        {
            initialAccelerationZIsPositive = false;
            initialAccelerationYReverse = 1;
        }
    }

    public virtual void Main()
    {

    }
}
