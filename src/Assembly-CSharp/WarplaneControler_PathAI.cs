/*
 * Moves an AI warplane along trimmed Transform paths with iTween and banks its model to follow
 * turns. Start strips null and leading nodes from the assigned path, waits startTime, then starts
 * a linear move whose completion calls MoveToEndPath to follow the scene's end path. Alongside,
 * UpdateAngle measures horizontal turning every 0.1 s for LateUpdate to ease into the model's
 * roll. CheckVelocity records the distance covered each second, which is handed to the chaff
 * launcher.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WarplaneControler_PathAI : MonoBehaviour
{
    public Hashtable args;

    public string pathName;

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
    public WarplaneControler_PathAI()
    {
        args = new Hashtable();
        // Number of leading nodes dropped from the start path and from the end path.
        ignoreStartPathNodeCount = 4;
        ignoreEndPathNodeCount = 2;
    }

    /// <summary>
    /// Counts null nodes, removes that many nulls, then drops the first ignorePathNodeCount entries
    /// and stores the rest in pathPoints for iTween.
    /// </summary>
    public virtual void SetPath(Path p, int ignorePathNodeCount)
    {
        UnityScript.Lang.Array array = (UnityScript.Lang.Array)p.pathNode;
        int nullCount = 0;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(array);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is Transform))
            {
                current = RuntimeServices.Coerce(current, typeof(Transform));
            }

            Transform transform = (Transform)current;
            // Unity's bool conversion is false for null and for destroyed objects, so both kinds
            // are counted.
            if (!transform)
            {
                nullCount++;
            }
        }

        while (nullCount > 0)
        {
            nullCount--;
            array.Remove(null);
        }

        while (ignorePathNodeCount > 0)
        {
            ignorePathNodeCount--;
            array.RemoveAt(0);
        }

        pathPoints = (Transform[])array.ToBuiltin(typeof(Transform));
    }

    public virtual IEnumerator Start()
    {
        // A tagged UICamera object holding a SceneManager must exist when Start runs.
        endPath = GameObject.FindWithTag("UICamera").GetComponent<SceneManager>().endPath;
        newPosition = transform.position;
        oldPosition = newPosition;
        SetPath(path, ignoreStartPathNodeCount);
        Hashtable args = new Hashtable();
        args.Add("path", pathPoints);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", speed);
        // False starts from the current position without jumping to the first node; the end path
        // passes true.
        args.Add("movetopath", false);
        args.Add("orienttopath", true);
        args.Add("lookahead", 0.01f);
        // iTween calls MoveToEndPath by name when this move finishes.
        args.Add("oncomplete", "MoveToEndPath");
        InvokeRepeating("UpdateAngle", 0.03f, 0.1f);
        InvokeRepeating("CheckVelocity", 1, 1);
        // The timers begin before this wait, so angle and velocity update while the plane is idle.
        yield return new WaitForSeconds(startTime);
        iTween.MoveTo(gameObject, args);
    }

    public virtual void MoveToEndPath()
    {
        SetPath(endPath, ignoreEndPathNodeCount);
        Hashtable args = new Hashtable();
        args.Add("path", pathPoints);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", speed);
        args.Add("movetopath", true);
        args.Add("orienttopath", true);
        args.Add("lookahead", 0.01f);
        iTween.MoveTo(gameObject, args);
    }

    public virtual void CheckVelocity()
    {
        newPosition2 = transform.position;
        // Distance over a 1 s interval, so units per second. The first call measures from the
        // world origin, because oldPosition2 starts at zero.
        velocity = Vector3.Distance(newPosition2, oldPosition2);
        oldPosition2 = newPosition2;
    }

    public virtual void UpdateAngle()
    {
        newPosition = transform.position;
        // Horizontal displacement over 0.1 s with height ignored.
        newDirection = new Vector2(newPosition.x, newPosition.z) - new Vector2(oldPosition.x, oldPosition.z);
        angle = Vector2.Angle(newDirection, oldDirection);
        angle = angle != 90 ? angle : 0;
        // The angle is negated when the previous position lies on the local +x side, which signs
        // the turn.
        if (!(transform.InverseTransformPoint(oldPosition).x <= 0))
        {
            angle *= -1;
        }

        oldPosition = newPosition;
        oldDirection = newDirection;
    }

    public virtual void LateUpdate()
    {
        // Roll eases toward ten times the turn angle, so 3 degrees banks toward 30.
        float z = Mathf.LerpAngle(warplaneObj.localEulerAngles.z, angle * 10, Time.deltaTime * 2);
        Vector3 localEulerAngles = warplaneObj.localEulerAngles;
        localEulerAngles.z = z;
        warplaneObj.localEulerAngles = localEulerAngles;
    }

    public virtual void LaunchCChaff()
    {
        StartCoroutine_Auto(cChaffLauncher.LaunchCChaff(cChaff_Prefab, velocity));
    }

    public virtual void Main()
    {

    }
}
