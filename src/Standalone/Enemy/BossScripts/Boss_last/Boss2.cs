/*
 * Declares an empty serializable MonoBehaviour with no members.
 */
using UnityEngine;

[System.Serializable]
public class Boss2 : MonoBehaviour {
	
}
