/*
 * Exposes one fire point transform, set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public partial class BossGAM : MonoBehaviour {
    public Transform firePoint;
}
