/*
 * Tracks a warplane's hit points and routes damage feedback. Start fills hp from maxHp, and BeHit
 * subtracts the damage. At hp 0 the plane is destroyed, along with an enemy's completion point.
 * Other hits update the target-lock HP display for enemies; for the player they update the HP UI
 * and play the hit sound, smoke and a camera shake along v3.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WarplaneProperty : MonoBehaviour
{
    public WarPlane warPlane;

    public Enemy enemy;

    public int maxHp;

    private int hp;

    public float maxSpeed;

    public float acceleration;

    public WarplaneProperty()
    {
        acceleration = 1f;
    }

    public virtual void Start()
    {
        hp = maxHp;
    }

    public virtual void ResetHp()
    {
        hp = maxHp;
        warPlane.uiManager.UpdateHP(maxHp, hp);
    }

    public virtual void BeHit(int damage, Vector3 v3)
    {
        hp -= damage;
        if (hp == 0)
        {
            warPlane.WarplaneBeDestroy();
            if (enemy)
            {
                enemy.enemyCompletionPoint.BeDestroy();
            }
        }
        else if (enemy)
        {
            warPlane.targetLock.UpdateHp(maxHp, hp);
        }
        else
        {
            warPlane.uiManager.UpdateHP(maxHp, hp);
            warPlane.warplaneAudio.PlayBeHitSound();
            warPlane.warplaneEffectControler.beHitSmokeEffect.StartSmoke();
            warPlane.cameraControl.ShakeCamera(v3);
        }
    }
}
