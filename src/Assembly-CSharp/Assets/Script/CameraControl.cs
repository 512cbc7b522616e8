/*
 * Positions the follow camera and runs its effects. In normal play LateUpdate keeps the camera
 * level at the target's height and eases its local Z and field of view toward set values. A
 * CloseUp call reparents it under closeUpPoint, slows time and swings the point's yaw from 30 to
 * 160 degrees, then detaches the camera and restores time scale 1. TimeSpeedDown, TimeSpeedUp and
 * CameraToEndRotation run as repeating invokes during the close-up, sequenced by the
 * isTimeSpeedDown and isCloseUpUpmove flags. Other public methods toggle the shake components,
 * ease blur and bloom strength, and run a decaying oscillation on cameraShakePoint.
 */
using UnityEngine;
using System.Collections;


[System.Serializable()]

public class CameraControl : MonoBehaviour
{
    public Camera cam;
    public Camera closeUpCamera;

    /// <summary>
    /// Used by LateUpdate as the target local Z position (default -20), not as a field of view;
    /// fieldOfViewValue_Camera is the actual field-of-view target.
    /// </summary>
    public int fieldOfViewValue;
    public int fieldOfViewValue_Camera;

    public Transform closeUpTarget;
    public float speed;

    public Transform closeUpPoint;
    public CameraShake[] cameraShakes;
    public bool cameraShaking;

    public BloomAndLensFlares bloomAndLensFlares;
    public DesaturateEffect desaturateEffect;
    public RadiaBlur radiaBlur;
    bool radiaBlurSwitch;

    /// <summary>
    /// Switches LateUpdate from follow mode to the close-up swing; set by both CloseUp overloads.
    /// </summary>
    bool closeUp;
    bool isTimeSpeedDown;
    bool isCloseUpUpmove;

    public Vector3 closeUpStartLocalPosition;
    public Vector3 closeUpLocalPosition;
    public Vector3 closeUpLocalRotation;

    /// <summary>
    /// Cap on the camera's outward drift during a close-up, recomputed by each CloseUp overload.
    /// </summary>
    public float closeUpCameraMaxZ;
    public float closeUpPointMaxHeight;

    public Vector3 cameraStartRotation;
    public Vector3 cameraEndRotation;

    /// <summary>
    /// Current swing yaw of closeUpPoint in degrees, running from 30 up to 160.
    /// </summary>
    float lerpYValue;

    public Transform shakeTarget;
    /// <summary>
    /// The transform that ShakeCamera's oscillation actually moves; shakeTarget only supplies the
    /// reference position for distance and direction.
    /// </summary>
    public Transform cameraShakePoint;
    public int shakeStrength = 1;
    /// <summary>
    /// Current peak amplitude per axis, cut by 20% each time the shake point reaches a peak.
    /// </summary>
    float maxShakeXPos;
    float maxShakeYPos;
    /// <summary>
    /// Offset that LerpX and LerpY currently move toward.
    /// </summary>
    float shakeXPoint;
    float shakeYPoint;
    /// <summary>
    /// Flip on every peak reached and decide whether the next target is the negated amplitude or
    /// the amplitude itself.
    /// </summary>
    bool is_XBack;
    bool is_YBack;

    /// <summary>
    /// Sets inspector defaults. Awake assigns fieldOfViewValue and speed again, so scene-serialized
    /// values for those two are overwritten at runtime.
    /// </summary>
    public CameraControl()
    {
        fieldOfViewValue = -20;
        fieldOfViewValue_Camera = 60;
        speed = 1;
        shakeStrength = 1;
    }

    public void Awake()
    {
        fieldOfViewValue = -20;
        speed = 1;
        radiaBlur.fSampleDist = 1.2f;
        if (PlayerInformation.sceneIndex == 4)
            cam.farClipPlane = 6000;
        // Post effects are switched on only when bloomEffect is 0; otherwise they keep their scene
        // state. Scene 4 gets larger ramp offsets than scenes 0-3.
        if (PlayerInformation.bloomEffect == 0)
        {
            bloomAndLensFlares.enabled = true;
            desaturateEffect.enabled = true;
            if (PlayerInformation.sceneIndex == 0)
            {
                desaturateEffect.rampOffsetR = 0.05f;
                desaturateEffect.rampOffsetG = 0.05f;
                desaturateEffect.rampOffsetB = 0.07f;
            }
            else if (PlayerInformation.sceneIndex == 1)
            {
                desaturateEffect.rampOffsetR = 0.05f;
                desaturateEffect.rampOffsetG = 0.05f;
                desaturateEffect.rampOffsetB = 0.07f;
            }
            else if (PlayerInformation.sceneIndex == 2)
            {
                desaturateEffect.rampOffsetR = 0.05f;
                desaturateEffect.rampOffsetG = 0.05f;
                desaturateEffect.rampOffsetB = 0.07f;
            }
            else if (PlayerInformation.sceneIndex == 3)
            {
                desaturateEffect.rampOffsetR = 0.05f;
                desaturateEffect.rampOffsetG = 0.05f;
                desaturateEffect.rampOffsetB = 0.07f;
            }
            else if (PlayerInformation.sceneIndex == 4)
            {
                desaturateEffect.rampOffsetR = 0.1f;
                desaturateEffect.rampOffsetG = 0.1f;
                desaturateEffect.rampOffsetB = 0.15f;
            }
        }

        // Route number picks the close-up start offset and the camera's start and end pitch.
        // Routes 2 and 3 leave both rotations at their serialized values; the pitch transition in
        // CloseUp(Transform) runs only when cameraStartRotation.x is non-zero.
        if (PlayerInformation.sceneRouteNum == 0)
        {
            closeUpStartLocalPosition = new Vector3(0, -45, 150);
            cameraStartRotation = new Vector3(330, 0, 0);
            cameraEndRotation = new Vector3(350, 0, 0);
        }
        else if (PlayerInformation.sceneRouteNum == 1)
        {
            closeUpStartLocalPosition = new Vector3(0, -120, 250);
            cameraStartRotation = new Vector3(330, 0, 0);
            cameraEndRotation = new Vector3(350, 0, 0);
        }

        else if (PlayerInformation.sceneRouteNum == 2)
        {
            closeUpStartLocalPosition = new Vector3(0, 54, 840);
        }

        else if (PlayerInformation.sceneRouteNum == 3)
        {
            closeUpStartLocalPosition = new Vector3(0, 54, 840);
        }
    }

    public int GetFieldOfViewValue()
    {
        return fieldOfViewValue;
    }

    /// <summary>
    /// Guarded by cameraShaking, so repeated calls do no extra work; StopCameraShake mirrors this.
    /// </summary>
    public void PlayCameraShake()
    {
        if (!cameraShaking)
        {
            cameraShaking = true;
            for (int i = 0; i < cameraShakes.Length; i++)
                cameraShakes[i].enabled = true;
        }
    }

    public void StopCameraShake()
    {
        if (cameraShaking)
        {
            cameraShaking = false;
            for (int i = 0; i < cameraShakes.Length; i++)
                cameraShakes[i].enabled = false;
        }
    }

    /// <summary>
    /// The first call sets the switch and enables the blur, but only when bloomEffect is 0. Each
    /// call then closes a deltaTime*10 share of the gap to strength 2, so calling it every frame
    /// converges over several frames.
    /// </summary>
    public void RadiaBlurStart()
    {
        if (!radiaBlurSwitch)
        {
            radiaBlurSwitch = true;
            if (PlayerInformation.bloomEffect == 0)
                radiaBlur.enabled = true;
        }
        radiaBlur.fSampleStrength = Mathf.Lerp(radiaBlur.fSampleStrength, 2, Time.deltaTime * 10);
    }

    /// <summary>
    /// Eases strength toward 0 on each call. Once strength reaches 0.01 or below it snaps to 0,
    /// disables the blur and clears the switch, so the next RadiaBlurStart enables it again.
    /// </summary>
    public void RadiaBlurStop()
    {
        if (radiaBlurSwitch)
        {
            radiaBlur.fSampleStrength = Mathf.Lerp(radiaBlur.fSampleStrength, 0, Time.deltaTime * 10);
            if (radiaBlur.fSampleStrength <= 0.01f)
            {
                radiaBlur.fSampleStrength = 0;
                radiaBlur.enabled = false;
                radiaBlurSwitch = false;
            }
        }
    }

    public void RadiaBlurReset()
    {
        radiaBlur.fSampleStrength = 0;
        radiaBlur.enabled = false;
        radiaBlurSwitch = false;
    }

    /// <summary>
    /// Steps bloom intensity toward 1.2 by a frame-rate-scaled share per call; Stop steps it back
    /// toward 1.0 the same way, and Reset jumps straight to 1.0.
    /// </summary>
    public void BloomAndLensFlaresStart()
    {
        bloomAndLensFlares.bloomIntensity = Mathf.Lerp(bloomAndLensFlares.bloomIntensity, 1.2f, Time.deltaTime * 10);
    }

    public void BloomAndLensFlaresStop()
    {
        bloomAndLensFlares.bloomIntensity = Mathf.Lerp(bloomAndLensFlares.bloomIntensity, 1.0f, Time.deltaTime * 10);
    }

    public void BloomAndLensFlaresReset()
    {
        bloomAndLensFlares.bloomIntensity = 1.0f;
    }

    /// <summary>
    /// Runs after every Update, so the camera is placed from the target's position for this frame.
    /// </summary>
    public void LateUpdate()
    {
        if (!closeUp)
        {
            // Zeroes world roll, then world pitch, then local yaw, each write reading back the
            // angles left by the last. Local X is pinned to 0 so the camera stays centered on its
            // parent.
            this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y, 0);
            this.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, this.transform.eulerAngles.z);
            this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 0, this.transform.localEulerAngles.z);
            this.transform.localPosition = new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z);
            // Height follows the target 3 units above it, with no smoothing.
            float posY = closeUpTarget.position.y + 3;
            this.transform.position = new Vector3(this.transform.position.x, posY, this.transform.position.z);
            // Frame-rate-scaled easing: with speed 1 at 60 fps, each frame closes about 1/60 of
            // the gap to the target Z and field of view.
            float posZ = Mathf.Lerp(transform.localPosition.z, fieldOfViewValue, Time.deltaTime * speed);
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, posZ);
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fieldOfViewValue_Camera, Time.deltaTime * speed);
        }
        else
        {
            this.closeUpPoint.eulerAngles = new Vector3(closeUpPoint.eulerAngles.x, closeUpPoint.eulerAngles.y, 0);
            this.closeUpPoint.eulerAngles = new Vector3(0, closeUpPoint.eulerAngles.y, closeUpPoint.eulerAngles.z);
            // The factor Time.deltaTime*60/(160-lerpYValue) grows as the angle nears 160, so the
            // swing speeds up toward the end. At deltaTime 1/60 it is 1/130 at 30 degrees and 1/10
            // at 150. Once the factor passes 1 the angle lands on 160, which ends the close-up
            // below. Scaled deltaTime means slowed time also slows the swing.
            lerpYValue = Mathf.LerpAngle(lerpYValue, 160f, Time.deltaTime * 60 / (160 - lerpYValue));
            closeUpPoint.localEulerAngles = new Vector3(closeUpPoint.localEulerAngles.x, lerpYValue, closeUpPoint.localEulerAngles.z);

            // The first close-up frame starts TimeSpeedDown. Later frames push the camera out
            // along local Z by deltaTime per frame, clamped between 0 and closeUpCameraMaxZ.
            if (!isTimeSpeedDown)
            {
                isTimeSpeedDown = true;
                InvokeRepeating("TimeSpeedDown", 0.03f, 0.03f);
            }
            else
            {
                float f = Mathf.Clamp(transform.localPosition.z + Time.deltaTime, 0, closeUpCameraMaxZ);
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, f);
            }

            if (!isCloseUpUpmove)
            {
                // Runs once, past 90 degrees. An iTween value tween raises closeUpPoint to
                // closeUpPointMaxHeight over 2.5 s through ITweenValueToCallBack, and TimeSpeedUp
                // starts. Setting the flag also makes TimeSpeedDown cancel itself on its next
                // call.
                if (closeUpPoint.localEulerAngles.y >= 90)
                {
                    isCloseUpUpmove = true;
                    Hashtable ht = new Hashtable();
                    ht.Add("from", closeUpPoint.localPosition.y);
                    ht.Add("to", closeUpPointMaxHeight);
                    ht.Add("onupdate", "ITweenValueToCallBack");
                    ht.Add("easeType", iTween.EaseType.easeInOutExpo);
                    ht.Add("time", 2.5f);
                    iTween.ValueTo(this.gameObject, ht);
                    InvokeRepeating("TimeSpeedUp", 0.03f, 0.03f);
                }
            }

            // End of the close-up: disables this component so LateUpdate stops, then detaches the
            // camera where it stands.
            if (lerpYValue >= 160)
            {
                this.enabled = false;
                this.transform.parent = null;
                Time.timeScale = 1;                                    //移除子物体，将世界时间设置为1
                Time.fixedDeltaTime = 0.02F * Time.timeScale;          //设置物理时间变量为帧率的倒计时并与世界时间进行关联 
            }
        }
    }

    /// <summary>
    /// Starts a close-up around closeUpPoint where it already is. Both overloads reset the point's
    /// yaw and lerpYValue to 30, halve time scale, and keep fixedDeltaTime at 0.02*timeScale so
    /// physics steps stay in step with time.
    /// </summary>
    public void CloseUp()
    {
        cam.cullingMask = -1072693743;
        // Level the point by zeroing world roll and pitch, then local yaw, before the camera is
        // parented to it.
        closeUpPoint.eulerAngles = new Vector3(closeUpPoint.eulerAngles.x, closeUpPoint.eulerAngles.y, 0);
        closeUpPoint.eulerAngles = new Vector3(0, closeUpPoint.eulerAngles.y, closeUpPoint.eulerAngles.z);
        closeUpPoint.localEulerAngles = new Vector3(closeUpPoint.localEulerAngles.x, 0, closeUpPoint.localEulerAngles.z);
        transform.parent = closeUpPoint;
        transform.localPosition = closeUpLocalPosition;
        transform.localEulerAngles = closeUpLocalRotation;
        // This overload allows only 3 units of outward drift; the target overload allows 60.
        closeUpCameraMaxZ = closeUpLocalPosition.z + 3;
        lerpYValue = 30;


        closeUpPoint.localEulerAngles = new Vector3(closeUpPoint.localEulerAngles.x, 30, closeUpPoint.localEulerAngles.z);


        Time.timeScale = 0.5f;
        Time.fixedDeltaTime = 0.02F * Time.timeScale;
        closeUp = true;
    }

    /// <summary>
    /// Like CloseUp() but first moves closeUpPoint onto the given target's origin and uses the
    /// route-specific start offset. The camera starts at cameraStartRotation and tilts toward
    /// cameraEndRotation through CameraToEndRotation when the start pitch is non-zero.
    /// </summary>
    public void CloseUp(Transform closeUpTarget)
    {
        cam.cullingMask = -1072693743;
        cam.transform.localEulerAngles = cameraStartRotation;
        this.closeUpTarget = closeUpTarget;
        closeUpPoint.parent = this.closeUpTarget;
        closeUpPoint.localPosition = Vector3.zero;

        closeUpPoint.eulerAngles = new Vector3(closeUpPoint.eulerAngles.x, closeUpPoint.eulerAngles.y, 0);
        closeUpPoint.eulerAngles = new Vector3(0, closeUpPoint.eulerAngles.y, closeUpPoint.eulerAngles.z);
        closeUpPoint.localEulerAngles = new Vector3(closeUpPoint.localEulerAngles.x, 0, closeUpPoint.localEulerAngles.z);
        transform.parent = closeUpPoint;
        transform.localPosition = closeUpStartLocalPosition;
        transform.localEulerAngles = closeUpLocalRotation;
        closeUpCameraMaxZ = closeUpStartLocalPosition.z + 60;
        lerpYValue = 30;


        closeUpPoint.localEulerAngles = new Vector3(closeUpPoint.localEulerAngles.x, 30, closeUpPoint.localEulerAngles.z);


        Time.timeScale = 0.5f;
        Time.fixedDeltaTime = 0.02F * Time.timeScale;
        closeUp = true;
        if (cameraStartRotation.x != 0)
            InvokeRepeating("CameraToEndRotation", 0.03f, 0.03f);
    }

    /// <summary>
    /// Each call moves timeScale a deltaTime*10 share toward 0.2 and keeps the physics step
    /// matched. It cancels itself once the upward move has begun.
    /// </summary>
    public void TimeSpeedDown()
    {
        Time.timeScale = Mathf.Lerp(Time.timeScale, 0.2f, Time.deltaTime * 10);
        Time.fixedDeltaTime = 0.02F * Time.timeScale;
        if (isCloseUpUpmove)
            CancelInvoke("TimeSpeedDown");

    }

    /// <summary>
    /// Eases time scale back toward 1 and cancels itself once the swing reaches 160, the point
    /// where LateUpdate also sets timeScale to exactly 1.
    /// </summary>
    public void TimeSpeedUp()
    {
        Time.timeScale = Mathf.Lerp(Time.timeScale, 1, Time.deltaTime * 5);
        Time.fixedDeltaTime = 0.02F * Time.timeScale;

        if (lerpYValue >= 160)
            CancelInvoke("TimeSpeedUp");
    }

    /// <summary>
    /// Applies each iTween update value as the point's local Y; only the height changes.
    /// </summary>
    public void ITweenValueToCallBack(float f)
    {
        closeUpPoint.localPosition = new Vector3(closeUpPoint.localPosition.x, f, closeUpPoint.localPosition.z);
    }

	/// <summary>
	/// 让相机的初始旋转支持欧拉角过渡
	/// 适用于任一角度的欧拉角
	/// </summary>
    public void CameraToEndRotation()
    {
        // Adds deltaTime*5 degrees of pitch per call, clamped to 0..cameraEndRotation.x. From 330
        // toward 350 at deltaTime 0.01 this is +0.05 per call; after the clamp is reached the
        // invoke keeps running but holds the angle.
        float x = Mathf.Clamp(cam.transform.localEulerAngles.x + Time.deltaTime * 5, 0, cameraEndRotation.x);
        cam.transform.localEulerAngles = new Vector3(x, cam.transform.localEulerAngles.y, cam.transform.localEulerAngles.z);
    }

	/// <summary>
	/// 摄像机抖动
	/// </summary>
    public void ShakeCamera(Vector3 pos)
    { 
        // Amplitude falls off in distance bands from shakeTarget: 0.2 beyond 20, 0.4 beyond 15,
        // 0.6 beyond 10, 0.8 beyond 5, otherwise 1.
        float dis = Vector3.Distance(shakeTarget.position, pos);
        if (dis > 20)
        {
            dis = 0.2f;
        }
        else if (dis > 15)
        {
            dis = 0.4f;
        }
        else if (dis > 10)
        {
            dis = 0.6f;
        }
        else if (dis > 5)
        {
            dis = 0.8f;
        }
        else
            dis = 1;

        // The sign follows the side pos lies on, and an offset of up to one unit trims X amplitude
        // by up to 10%. Example: pos 0.5 to the right at distance 12 gives (1-0.05)*0.6 = 0.57.
        if (pos.x - shakeTarget.position.x > 0)
        {
            maxShakeXPos = (1 - Mathf.Clamp01(pos.x - shakeTarget.position.x) * 0.1f) * dis;
        }
        else if (pos.x - shakeTarget.position.x < 0)
        {
            maxShakeXPos = (-1 - Mathf.Clamp(pos.x - shakeTarget.position.x, -1, 0) * 0.1f) * dis;
        }
        else if (pos.x - shakeTarget.position.x == 0)
        {
            maxShakeXPos = 0;
        }


        // Y uses a 5% trim. A pos at exactly the same height gives amplitude 1 whatever its
        // distance band, while an exactly aligned X gives 0.
        if (pos.y - shakeTarget.position.y > 0)
        {
            maxShakeYPos = (1 - Mathf.Clamp01(pos.y - shakeTarget.position.y) * 0.05f) * dis;
        }
        else if (pos.y - shakeTarget.position.y < 0)
        {
            maxShakeYPos = (-1 - Mathf.Clamp(pos.y - shakeTarget.position.y, -1, 0) * 0.05f) * dis;
        }
        else if (pos.y - shakeTarget.position.y == 0)
        {
            maxShakeYPos = 1;
        }

        // shakeStrength scales both axes. Both oscillations then restart from the new peak,
        // replacing any shake already under way.
        maxShakeXPos *= shakeStrength;
        maxShakeYPos *= shakeStrength;

        shakeXPoint = maxShakeXPos;
        shakeYPoint = maxShakeYPos;
        is_XBack = false;
        is_YBack = false;
        CancelInvoke("LerpX");
        CancelInvoke("LerpY");
        InvokeRepeating("LerpX", 0.02f, 0.02f);
        InvokeRepeating("LerpY", 0.02f, 0.02f);
    }

    /// <summary>
    /// Every 0.02 s the point moves 40% of the way to the current target. Within 0.1 of it,
    /// amplitude drops by 20% and the target flips to the opposite side, so the swings shrink. The
    /// stop test runs only on every other flip: below 0.01, X snaps to 0 and the invoke ends. From
    /// amplitude 1 this happens at the 21st decay (0.8^21 ≈ 0.009).
    /// </summary>
    void LerpX()
    {
        float x = Mathf.Lerp(cameraShakePoint.localPosition.x,
			shakeXPoint, 0.4f);
        cameraShakePoint.localPosition = new Vector3(x,
			cameraShakePoint.localPosition.y, cameraShakePoint.localPosition.z);

        if (Mathf.Abs(shakeXPoint - cameraShakePoint.localPosition.x) <= 0.1f)
        {
            maxShakeXPos *= 0.8f;
            if (!is_XBack)
            {
                is_XBack = true;
                if (Mathf.Abs(maxShakeXPos) < 0.01f)
                {
                    cameraShakePoint.localPosition =
                        new Vector3(0, cameraShakePoint.localPosition.y, cameraShakePoint.localPosition.z);
                    CancelInvoke("LerpX");
                }
                shakeXPoint = -maxShakeXPos;
            }
            else
            {
                is_XBack = false;
                shakeXPoint = maxShakeXPos;
            }
        }

    }

    /// <summary>
    /// Same scheme as LerpX on the Y axis, with its own flag and amplitude, so the two axes can
    /// stop at different times.
    /// </summary>
    void LerpY()
    {
        float y = Mathf.Lerp(cameraShakePoint.localPosition.y,
			shakeYPoint, 0.4f);
        cameraShakePoint.localPosition =
            new Vector3(cameraShakePoint.localPosition.x,
			y, cameraShakePoint.localPosition.z);

        if (Mathf.Abs(shakeYPoint - cameraShakePoint.localPosition.y) <= 0.1f)
        {
            maxShakeYPos *= 0.8f;
            if (!is_YBack)
            {
                is_YBack = true;
                if (Mathf.Abs(maxShakeYPos) < 0.01f)
                {
                    cameraShakePoint.localPosition =
                        new Vector3(cameraShakePoint.localPosition.x,
						0, cameraShakePoint.localPosition.z);
                    CancelInvoke("LerpY");
                }
                shakeYPoint = -maxShakeYPos;
            }
            else
            {
                is_YBack = false;
                shakeYPoint = maxShakeYPos;
            }
        }
    }
}
