/*
 * Flies a friendly plane along an iTween path and then straight ahead, banking its visual model by
 * how fast its horizontal heading turns. Start waits startTime, then moves along path.pathNode at
 * constant speed, facing along the path. iTween's completion callback calls AutoMove, after which
 * Update pushes the plane forward 200 units per second. UpdateAngle samples the heading change
 * every 0.5 s, and LateUpdate eases the child model's roll toward ten times that angle. BeHit
 * replaces the plane with an explosion.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WarplaneFriend : MonoBehaviour
{
    public Hashtable args;

    public float speed;

    public Transform warplaneObj;

    public GameObject cChaff_Prefab;

    public CChaffLauncher cChaffLauncher;

    private Vector3 newPosition;

    private Vector3 oldPosition;

    private Vector3 newDirection;

    private Vector3 oldDirection;

    private float angle;

    private Vector3 targetPosition;

    public float velocity;

    private Vector3 newPosition2;

    private Vector3 oldPosition2;

    public float startTime;

    public int ignoreStartPathNodeCount;

    public int ignoreEndPathNodeCount;

    public Path path;

    public Path endPath;

    public Transform[] pathPoints;

    public bool isAutoMove;

    public GameObject explosion_Prefab;

    public WarplaneFriend()
    {
        args = new Hashtable();
        ignoreStartPathNodeCount = 4;
        ignoreEndPathNodeCount = 2;
    }

    public virtual IEnumerator Start()
    {
        newPosition = transform.position;
        oldPosition = newPosition;
        // This local table, not the args field, is the one passed to iTween.
        Hashtable args = new Hashtable();
        args.Add("path", path.pathNode);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", speed);
        args.Add("movetopath", false);
        args.Add("orienttopath", true);
        args.Add("lookahead", 0.01f);
        args.Add("oncomplete", "AutoMove");
        // Heading sampling starts at once, without waiting for the startTime delay.
        InvokeRepeating("UpdateAngle", 0.03f, 0.5f);
        yield return new WaitForSeconds(startTime);
        iTween.MoveTo(gameObject, args);
    }

    public virtual void UpdateAngle()
    {
        newPosition = transform.position;
        // Only x and z count, so climbing or diving does not register as a turn.
        newDirection = new Vector2(newPosition.x, newPosition.z) - new Vector2(oldPosition.x, oldPosition.z);
        angle = Vector2.Angle(newDirection, oldDirection);
        // An angle of exactly 90 is treated as no turn. The sign becomes negative when the
        // previous position lies on the plane's local right (positive x).
        angle = ((!(angle == 90)) ? angle : 0);
        if (!(transform.InverseTransformPoint(oldPosition).x <= 0))
        {
            angle *= -1;
        }

        oldPosition = newPosition;
        oldDirection = newDirection;
    }

    public virtual void LateUpdate()
    {
        // For example, a 3 degree heading change between samples targets a 30 degree roll.
        float rollAngle = Mathf.LerpAngle(warplaneObj.localEulerAngles.z, angle * 10, Time.deltaTime * 2);
        Vector3 objEulerAngles = warplaneObj.localEulerAngles;
        objEulerAngles.z = rollAngle;
        warplaneObj.localEulerAngles = objEulerAngles;
    }

    public virtual void Update()
    {
        if (isAutoMove)
        {
            transform.Translate(new Vector3(0, 0, 200 * Time.deltaTime));
        }
    }

    public virtual void AutoMove()
    {
        isAutoMove = true;
    }

    public virtual void BeHit()
    {
        Instantiate(explosion_Prefab, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
