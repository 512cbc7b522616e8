/*
 * Plain serializable record of one warplane's display stats; maxSpeed is held as text.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class WarplanesInfo
{
    public string warplaneName;

    public string maxSpeed;

    public float speedPoint;

    public float accelerationPoint;

    public float volumePoint;

    public int missileCount;
}
