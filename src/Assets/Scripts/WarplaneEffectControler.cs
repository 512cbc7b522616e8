/*
 * Drives a warplane's jet visuals and engine audio from its speed state. SpeedUp, NormalSpeed and
 * SpeedDown each ease the engine pitch, the lens flare brightness, the jet particle alpha and a
 * trail alpha toward their own targets with Time.deltaTime-scaled lerps, so one call moves each
 * value only part of the way. Each of them then calls SpeedUpEffect, which places and tints the
 * speed trail from the plane's speed and attitude. SetRatio supplies the pitch ratio that
 * NormalSpeed uses. In scene index 0, a repeating height check plays or stops a water wave under
 * the plane.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WarplaneEffectControler : MonoBehaviour
{
    public WarPlane warPlane;

    public LensFlare[] jetFlares;

    public ParticleSystem[] jetEffects;

    public TrailRenderer[] windTrails;

    public Transform speedUpEffectTrailRoot;

    public Material speedUpEffectTrailMaterial;

    public Renderer[] airCurtains;

    public ParticleSystem wave;

    public BeHitSmokeEffect beHitSmokeEffect;

    private float brigthnessRatio;

    private float colorARatio;

    private float jetenainePitchRatio;

    public float maxBrightness;

    private int speedState;

    private float speedUpEffectTrailMaterialColorAValue;

    private float airCurtainColorA;

    public virtual void Start()
    {
        // Only scene index 0 gets the wave. The wave's parent is unparented so it can be placed in
        // world space apart from the plane, and the height is polled every 0.03 s.
        if (PlayerInformation.sceneIndex == 0)
        {
            wave.transform.parent.parent = null;
            InvokeRepeating("WaveCheckHeight", 0.03f, 0.03f);
        }
    }

    /// <summary>
    /// Derives per-unit ratios from the top speed. jetenainePitchRatio makes NormalSpeed target a
    /// pitch of speed / maxSpeed: for example, maxSpeed 800 and speed 400 give a pitch of 0.5.
    /// Until this runs the ratio is 0, so NormalSpeed pulls the pitch toward 0.
    /// </summary>
    public virtual void SetRatio(float maxSpeed)
    {
        brigthnessRatio = maxBrightness / maxSpeed;
        colorARatio = 1 / maxSpeed;
        jetenainePitchRatio = 1 / maxSpeed;
    }

    public virtual void SpeedUp()
    {
        // The engine clip starts only on the transition into the boost state, not on every call
        // made while boosting.
        if (speedState != 1)
        {
            warPlane.warplaneAudio.engine.Play();
            speedState = 1;
        }

        warPlane.warplaneAudio.jetengine.pitch = Mathf.Lerp(warPlane.warplaneAudio.jetengine.pitch, 1, Time.deltaTime * 2);

        // A destroyed plane's flares settle at a dim 0.1 instead of full brightness.
        if (!warPlane.beDestroy)
        {
            foreach (LensFlare lensFlare in jetFlares)
            {
                lensFlare.brightness = Mathf.Lerp(lensFlare.brightness, maxBrightness, Time.deltaTime * 4);
            }
        }
        else
        {
            foreach (LensFlare lensFlare in jetFlares)
            {
                lensFlare.brightness = Mathf.Lerp(lensFlare.brightness, 0.1f, Time.deltaTime * 4);
            }
        }

        foreach (ParticleSystem particleSystem in jetEffects)
        {
            particleSystem.startColor = new Color(particleSystem.startColor.r, particleSystem.startColor.g, particleSystem.startColor.b, Mathf.Lerp(particleSystem.startColor.a, 1, Time.deltaTime * 4));
        }

        // The trail alpha target is a flickering random value from 0.9 to 1. When the x Euler
        // angle is above 180 (negative pitch), the target drops by 0.0666 per degree below 360.
        // For example, x = 350 lowers it by 0.666, leaving about 0.23 to 0.33, and from about 345
        // the target clamps to 0.
        speedUpEffectTrailMaterialColorAValue = Mathf.Lerp(speedUpEffectTrailMaterialColorAValue, Mathf.Clamp01(UnityEngine.Random.Range(0.9f, 1f) - ((!(transform.eulerAngles.x <= 180)) ? 0.0666f * (360 - transform.eulerAngles.x) : 0)), Time.deltaTime * 20);

        SpeedUpEffect();
    }

    /// <summary>
    /// Cruise state: the pitch follows the current speed through SetRatio's ratio, the flares sit
    /// at a tenth of maxBrightness, the jet particles at alpha 0.1, and the speed trail fades out.
    /// </summary>
    public virtual void NormalSpeed(float speed)
    {
        if (speedState != 0) speedState = 0;

        warPlane.warplaneAudio.jetengine.pitch = Mathf.Lerp(warPlane.warplaneAudio.jetengine.pitch, jetenainePitchRatio * speed, Time.deltaTime * 2);

        if (!warPlane.beDestroy)
        {
            foreach (LensFlare lensFlare in jetFlares)
            {
                lensFlare.brightness = Mathf.Lerp(lensFlare.brightness, maxBrightness * 0.1f, Time.deltaTime * 4);
            }
        }
        else
        {
            foreach (LensFlare lensFlare in jetFlares)
            {
                lensFlare.brightness = Mathf.Lerp(lensFlare.brightness, 0.1f, Time.deltaTime * 4);
            }
        }

        foreach (ParticleSystem particleSystem in jetEffects)
        {
            particleSystem.startColor = new Color(particleSystem.startColor.r, particleSystem.startColor.g, particleSystem.startColor.b, Mathf.Lerp(particleSystem.startColor.a, 0.1f, Time.deltaTime * 4));
        }

        speedUpEffectTrailMaterialColorAValue = Mathf.Lerp(speedUpEffectTrailMaterialColorAValue, 0, Time.deltaTime * 20);

        SpeedUpEffect();
    }

    /// <summary>
    /// Slow state: the pitch eases toward 0.1 at twice the rate of the other states. The flares and
    /// jet particles fade to 0, except that a destroyed plane's flares stay at 0.1, and the trail
    /// fades out.
    /// </summary>
    public virtual void SpeedDown()
    {
        if (speedState != -1) speedState = -1;
        warPlane.warplaneAudio.jetengine.pitch = Mathf.Lerp(warPlane.warplaneAudio.jetengine.pitch, 0.1f, Time.deltaTime * 4);

        if (!warPlane.beDestroy)
        {
            foreach (LensFlare lensFlare in jetFlares)
            {
                lensFlare.brightness = Mathf.Lerp(lensFlare.brightness, 0, Time.deltaTime * 4);
            }
        }
        else
        {
            foreach (LensFlare lensFlare in jetFlares)
            {
                lensFlare.brightness = Mathf.Lerp(lensFlare.brightness, 0.1f, Time.deltaTime * 4);
            }
        }

        foreach (ParticleSystem particleSystem in jetEffects)
        {
            particleSystem.startColor = new Color(particleSystem.startColor.r, particleSystem.startColor.g, particleSystem.startColor.b, Mathf.Lerp(particleSystem.startColor.a, 0, Time.deltaTime * 4));
        }

        speedUpEffectTrailMaterialColorAValue = Mathf.Lerp(speedUpEffectTrailMaterialColorAValue, 0, Time.deltaTime * 20);

        SpeedUpEffect();
    }

    public virtual void SetAirCurtainColorA(float a)
    {
        airCurtainColorA = a;
    }

    /// <summary>
    /// Sets the air curtain's audio volume and shader tint alpha from one value. The volume is a
    /// times 5, so a = 0.1 gives 0.5 and a = 0.2 gives 1. Renderer.material yields a per-renderer
    /// material instance, so each renderer is tinted separately.
    /// </summary>
    public virtual void AirCurtain(float a)
    {
        warPlane.warplaneAudio.airCurtain.volume = a / 0.2f;

        foreach (Renderer renderer in airCurtains)
        {
            renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, a));
        }
    }

    /// <summary>
    /// Polled by InvokeRepeating from Start. The wave runs while the plane is at or below a height
    /// of -370.
    /// </summary>
    public virtual void WaveCheckHeight()
    {
        if (transform.position.y <= -370)
        {
            PlayWave();
        }
        else
        {
            StopWave();
        }
    }

    public virtual void PlayWave()
    {
        // A destroyed plane never shows the wave. The first call only starts the particles and the
        // sound; later calls, while the wave plays, position and scale it.
        if (!warPlane.beDestroy)
        {
            if (!wave.isPlaying)
            {
                wave.Play();
                wave.audio.Play();
            }
            else
            {
                // The wave rig sits at a fixed height of -381 below the plane and turns with its
                // yaw. startRotation is in radians, hence the degree factor 0.0174.
                wave.transform.parent.position = new Vector3(transform.position.x, -381, transform.position.z);
                Vector3 waveEulerAngles = wave.transform.parent.eulerAngles;
                waveEulerAngles.y = transform.eulerAngles.y;
                wave.transform.parent.eulerAngles = waveEulerAngles;
                wave.startRotation = wave.transform.parent.eulerAngles.y * 0.0174f;
                // Size and volume grow with depth below -370. At y = -375 the excess is 5, which
                // gives a volume of 0.8 and a size of 48.
                wave.startSize = 0.16f * (Mathf.Abs(transform.position.y) - 370) * 60;
                wave.audio.volume = 0.16f * (Mathf.Abs(transform.position.y) - 370);
            }
        }
        else
        {
            StopWave();
        }
    }

    public virtual void StopWave()
    {
        if (wave.isPlaying)
        {
            wave.Stop();
            wave.audio.Stop();
        }
    }

    [HideInInspector]
    public virtual void SpeedUpEffect()
    {
        float trailDistance = (0.0146484375f * (warPlane.warplaneControler.speed - 200) + 25);
        Vector3 trailLocalPosition = speedUpEffectTrailRoot.localPosition;
        trailLocalPosition.z = trailDistance;
        speedUpEffectTrailRoot.localPosition = trailLocalPosition;
        speedUpEffectTrailMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, speedUpEffectTrailMaterialColorAValue));
        // The roll eases toward the plane's roll with LerpAngle, which takes the short way around
        // 0/360.
        float rollAngle = Mathf.LerpAngle(speedUpEffectTrailRoot.localEulerAngles.z, transform.localEulerAngles.z, Time.deltaTime);
        Vector3 trailEulerAngles = speedUpEffectTrailRoot.localEulerAngles;
        trailEulerAngles.z = rollAngle;
        speedUpEffectTrailRoot.localEulerAngles = trailEulerAngles;
        // The yaw is 0.3 of the roll, mapped to -180..180 and negated: a roll of 30 gives -9, and
        // a roll of 330 gives +9.
        float yawAngle = ((!(transform.localEulerAngles.z <= 180)) ? (360 - transform.localEulerAngles.z) * 0.3f : (0 - transform.localEulerAngles.z) * 0.3f);
        trailEulerAngles = speedUpEffectTrailRoot.localEulerAngles;
        trailEulerAngles.y = yawAngle;
        speedUpEffectTrailRoot.localEulerAngles = trailEulerAngles;
        // The pitch is copied as-is, with no easing.
        float pitchAngle = transform.localEulerAngles.x;
        trailEulerAngles = speedUpEffectTrailRoot.localEulerAngles;
        trailEulerAngles.x = pitchAngle;
        speedUpEffectTrailRoot.localEulerAngles = trailEulerAngles;
    }
}
