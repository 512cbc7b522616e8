/*
 * Reacts to the player's plane entering named race triggers, ignoring destroyed or non-player
 * planes. StartPoint starts the game once and sets the starting speed. CheckPoint and EndPoint
 * store the trigger's grandparent as warPlane.checkPoint and turn their CheckPoint green, and
 * EndPoint also runs GameOver. Each trigger's collider is disabled after use, so it fires once.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WarplaneTrigger : MonoBehaviour
{
    public WarPlane warPlane;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!warPlane.beDestroy && warPlane.isPlayer)
        {
            if (other.name == "StartPoint")
            {
                if (!warPlane.isStart)
                {
                    warPlane.GameStart();
                    warPlane.isStart = true;
                    warPlane.checkPoint = other.transform;
                    warPlane.checkPointInitialSpeed = other.transform.GetComponent<CheckPoint>().checkPointInitialSpeed;
                    // An initial speed of 0 falls back to 600; for example, 450 starts the plane
                    // at 450.
                    warPlane.warplaneControler.speed = (warPlane.checkPointInitialSpeed == 0) ? 600 : warPlane.checkPointInitialSpeed;
                    other.collider.enabled = false;
                }
            }
            else if (other.name == "EndPoint")
            {
                warPlane.checkPoint = other.transform.parent.parent;
                other.collider.enabled = false;
                other.transform.parent.GetComponent<CheckPoint>().TurnGreen();
                StartCoroutine(warPlane.GameOver());
            }
            else if (other.name == "CheckPoint")
            {
                warPlane.checkPoint = other.transform.parent.parent;
                other.collider.enabled = false;
                other.transform.parent.GetComponent<CheckPoint>().TurnGreen();
                warPlane.checkPointInitialSpeed = other.transform.parent.GetComponent<CheckPoint>().checkPointInitialSpeed;
            }
        }
    }
}
