/*
 * Holds three sprite arrays for speed, acceleration and volume points, with no logic.
 */
using System;
using UnityEngine;

[Serializable]
public class PropertyPoint : MonoBehaviour
{
    public exSprite[] speedPropertyPoints;

    public exSprite[] accelerationPropertyPoints;

    public exSprite[] volumePropertyPoints;
}
