/*
 * Keeps this object under the player's plane on x and z while leaving its own height unchanged. It
 * stops once the plane is destroyed.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WaterFollowPlayer : MonoBehaviour
{
    private Transform player;

    public GameObject water;

    public SceneManager sceneManager;

    public virtual void Start()
    {
        player = sceneManager.warPlane.transform;
    }

    public virtual void LateUpdate()
    {
        if (player)
        {
            transform.position = new Vector3(player.position.x, transform.position.y, player.position.z);
        }
    }
}
