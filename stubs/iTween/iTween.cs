// Stand-in for the iTween animation plug-in: MoveTo along a path at a speed (movetopath, orienttopath,
// lookahead, oncomplete) and ValueTo between two floats over a time (onupdate), run by a component on the
// moved object each frame. Paths are followed as straight segments between their points.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutExpo }

    Vector3[] path;
    float length, speed, duration, elapsed, from, to, lookahead;
    bool orient, isValue;
    EaseType ease;
    string oncomplete, onupdate;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        List<Vector3> points = new List<Vector3>();
        object p = args["path"];
        if (p is Transform[]) foreach (Transform t in (Transform[])p) points.Add(t.position);
        else if (p is Vector3[]) points.AddRange((Vector3[])p);
        if (!args.ContainsKey("movetopath") || (bool)args["movetopath"]) points.Insert(0, target.transform.position);
        iTween tween = target.AddComponent<iTween>();
        tween.path = points.ToArray();
        for (int i = 1; i < points.Count; i++) tween.length += Vector3.Distance(points[i - 1], points[i]);
        tween.speed = args.ContainsKey("speed") ? Convert.ToSingle(args["speed"]) : 0f;
        tween.duration = tween.speed > 0 ? tween.length / tween.speed : args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.orient = args.ContainsKey("orienttopath") && (bool)args["orienttopath"];
        tween.lookahead = args.ContainsKey("lookahead") ? Convert.ToSingle(args["lookahead"]) : 0.05f;
        // With no easeType the stub moves linearly, whereas iTween defaults to easeOutExpo; the
        // stub also casts the value straight to its enum, so an ease given by name as a string
        // throws here, while iTween accepts one.
        tween.ease = args.ContainsKey("easeType") ? (EaseType)args["easeType"] : EaseType.linear;
        tween.oncomplete = args["oncomplete"] as string;
        if (tween.path.Length > 0) target.transform.position = tween.path[0];
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.isValue = true;
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.ease = args.ContainsKey("easeType") ? (EaseType)args["easeType"] : EaseType.linear;
        tween.onupdate = args["onupdate"] as string;
        tween.oncomplete = args["oncomplete"] as string;
    }

    /// <summary>
    /// Draws nothing in this stub, while iTween draws the path as gizmo lines.
    /// </summary>
    public static void DrawPath(Transform[] path)
    {
    }

    float Ease(float t)
    {
        if (ease == EaseType.linear) return t;
        if (t <= 0f || t >= 1f) return t;
        return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
    }

    Vector3 PointAt(float percent)
    {
        if (path.Length == 1) return path[0];
        float d = Mathf.Clamp01(percent) * length;
        for (int i = 1; i < path.Length; i++)
        {
            float seg = Vector3.Distance(path[i - 1], path[i]);
            if (d <= seg || i == path.Length - 1) return seg > 0 ? Vector3.Lerp(path[i - 1], path[i], d / seg) : path[i];
            d -= seg;
        }
        return path[path.Length - 1];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f, e = Ease(t);
        if (isValue)
        {
            if (onupdate != null) gameObject.SendMessage(onupdate, from + (to - from) * e);
        }
        else if (path.Length > 0)
        {
            transform.position = PointAt(e);
            if (orient)
            {
                Vector3 ahead = PointAt(Mathf.Min(e + lookahead, 1f)) - transform.position;
                if (ahead.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(ahead);
            }
        }
        if (t >= 1f)
        {
            Destroy(this);
            enabled = false;
            if (oncomplete != null) gameObject.SendMessage(oncomplete);
        }
    }
}
