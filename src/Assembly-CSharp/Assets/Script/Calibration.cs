/*
 * Drives this object's Y scale from the device accelerometer's Y reading, measured against a
 * stored calibration offset. SetCorrection supplies the offset, the orientation flags and the
 * reverse sign. Until it is called the reverse sign is 0, so the tilt term drops out and the scale
 * settles at 1.765.
 */
using UnityEngine;

[System.Serializable()]
public class Calibration : MonoBehaviour
{

    float eaX;
    float correctionY;
    float accelerationYIncrement;

    bool initialAccelerationYIsPositive;
    bool initialAccelerationZIsPositive;


    int initialAccelerationYReverse;

    public void SetCorrection(float correctionY, bool initialAccelerationYIsPositive,
							bool initialAccelerationZIsPositive, int initialAccelerationYReverse)
    {
        this.correctionY = correctionY;
        this.initialAccelerationYIsPositive = initialAccelerationYIsPositive;
        this.initialAccelerationZIsPositive = initialAccelerationZIsPositive;
        this.initialAccelerationYReverse = initialAccelerationYReverse;
    }

    public void Update()
    {
        // Maps the corrected tilt onto 0..3.53 around a midpoint of 1.765, then moves halfway
        // toward it each frame to damp jitter. Example: with reverse 1, ratio 1 and zero
        // increment, a reading 0.5 above correction gives 0.5*1.6*-1.765+1.765 = 0.353.
        eaX = Mathf.Lerp(eaX, Mathf.Clamp((Input.acceleration.y -
			 correctionY + AccelerationYIncrement()) * 1.6f *
			 RatioY() * initialAccelerationYReverse * -1.765f + 1.765f, 0f, 3.53f), 0.5f);
        transform.localScale = new Vector3(transform.localScale.x, eaX, transform.localScale.z);
    }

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

    public float RatioY()
    {
        return initialAccelerationYIsPositive ? (Input.acceleration.y >= correctionY ? 1.5f : 1) : (initialAccelerationZIsPositive ? (Input.acceleration.y >= correctionY ? 1.5f : 1) : (Input.acceleration.y >= correctionY ? 1 : 1.5f));
    }


}
