/*
 * Holds one touch's start and current positions, its picked object, and a control flag.
 */
using UnityEngine;

[System.Serializable]
public class Finger{
	public Vector2 originPosition;
	public Vector2 nowPosition;
	public GameObject fingerGettingGameObject;
    public bool isControling;
}
