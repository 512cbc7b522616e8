// The device and the screen: typed commands become touches, tilt and frames; after each command the session
// prints what changed on the screen (texts, watched UI objects), levels loaded, addresses opened, purchases
// asked of billing and exceptions the scripts threw.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Keeps state between commands: held and heldNames track fingers kept down by press, while texts,
/// watched and the three counters remember what Report already printed, so each report shows only
/// changes.
/// </summary>
public class Session
{
    TextWriter output;
    Dictionary<exSpriteFont, string> texts = new Dictionary<exSpriteFont, string>();
    Dictionary<string, string> watched = new Dictionary<string, string>();
    List<Touch> held = new List<Touch>();
    Dictionary<string, int> heldNames = new Dictionary<string, int>();
    /// <summary>
    /// These are counts of entries already printed from Application.openedUrls, GoogleIAB.requested
    /// and Debug.exceptions, and Report advances each one to its list's length.
    /// </summary>
    int urls, purchases, exceptions;
    List<string> loaded = new List<string>();

    public Session(TextWriter output) { this.output = output; }

    public void Start()
    {
        Engine.Reset();
        GoogleIAB.requested.Clear();
        Debug.exceptions.Clear();
        Levels.Register();
        // The hook is set before the first load, so that level's name is queued and printed by the
        // Report that follows.
        Engine.LevelLoaded = name => loaded.Add(name);
        Engine.LoadLevelNow(Engine.LevelName(0));
        Report();
    }

    public void Run(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are skipped without echo or report.
        if (line.Length == 0 || line.StartsWith("#")) return;
        output.WriteLine("> " + line);
        // Empty entries are dropped, so for "tap Play  Button" w is [tap, Play, Button] and Rest
        // rejoins the name as "Play Button" with single spaces.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "tap": Touch(Rest(w), true, true); break;
            case "press": Touch(Rest(w), true, false); break;
            case "release": Touch(Rest(w), false, true); break;
            case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
            case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); Frame(); break;
            case "wait": Wait(F(w[1])); break;
            // Name, component type and field must be single words; the rest of the line is the
            // value, so "set Ship Mover speed 2.5" sets speed to "2.5".
            case "set": Set(w[1], w[2], w[3], string.Join(" ", w, 4, w.Length - 4)); break;
            default: output.WriteLine("unknown command: " + w[0]); break;
        }
        // Report runs after every echoed command, unknown ones included.
        Report();
    }

    static string Rest(string[] w) { return string.Join(" ", w, 1, w.Length - 1); }
    /// <summary>
    /// The invariant culture makes "0.5" parse the same way whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public void Wait(float seconds)
    {
        // The result is rounded to whole frames: if FrameLength is 1/60, then "wait 0.5" runs 30
        // frames, and a wait under half a frame runs none.
        int frames = (int)Math.Round(seconds / Engine.FrameLength);
        for (int i = 0; i < frames; i++) Frame();
    }

    void Frame(params Touch[] extra)
    {
        List<Touch> all = new List<Touch>();
        // Every held finger is sent again each frame as Stationary with zero delta, so scripts
        // still see it down.
        foreach (Touch t in held) { Touch s = t; s.phase = TouchPhase.Stationary; s.deltaPosition = Vector2.zero; all.Add(s); }
        foreach (Touch t in extra)
        {
            // An extra touch replaces the held copy with the same finger id, so a release's Ended
            // touch supersedes its Stationary one.
            all.RemoveAll(h => h.fingerId == t.fingerId);
            all.Add(t);
        }
        all.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
        Input.touches = all.ToArray();
        Engine.Step();
        // Touches are cleared after the step so they do not linger into frames that send none,
        // such as those run by tilt or wait.
        Input.touches = new Touch[0];
    }

    int FreeFinger()
    {
        // This picks the lowest id no held finger uses: with fingers 0 and 2 held it returns 1.
        int id = 0;
        while (held.Exists(t => t.fingerId == id)) id++;
        return id;
    }

    // A finger down (and/or up) on the collider named name, at its point on the screen of the camera showing it.
    void Touch(string name, bool down, bool up)
    {
        Vector2 p;
        int id;
        if (down)
        {
            // If the collider is not visible, no touch is sent at all.
            if (!ScreenPointOf(name, out p)) { output.WriteLine("nothing named " + name + " on the screen"); return; }
            id = FreeFinger();
            Touch t = new Touch { fingerId = id, position = p, phase = TouchPhase.Began, tapCount = 1 };
            Frame(t);
            // A press stops after the Began frame and remembers the finger; a tap goes on to an
            // Ended frame, so it spans two frames.
            if (!up) { held.Add(t); heldNames[name] = id; return; }
        }
        else
        {
            if (!heldNames.TryGetValue(name, out id)) { output.WriteLine(name + " is not pressed"); return; }
            heldNames.Remove(name);
            // The release happens where the press was, even if the collider has moved since.
            p = held.Find(h => h.fingerId == id).position;
            held.RemoveAll(h => h.fingerId == id);
        }
        Frame(new Touch { fingerId = id, position = p, phase = TouchPhase.Ended, tapCount = 1 });
    }

    void Drag(float x1, float y1, float x2, float y2)
    {
        int id = FreeFinger();
        Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2), last = from;
        // Drag touches keep the default tapCount and are not added to held, so they are not
        // repeated by other frames.
        Frame(new Touch { fingerId = id, position = from, phase = TouchPhase.Began });
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            // The stroke is cut into ten equal steps: from (0,0) to (100,50), step 1 is at (10,5)
            // with delta (10,5).
            Vector2 now = from + (to - from) * (i / (float)steps);
            Frame(new Touch { fingerId = id, position = now, deltaPosition = now - last, phase = TouchPhase.Moved });
            last = now;
        }
        Frame(new Touch { fingerId = id, position = to, phase = TouchPhase.Ended });
    }

    // Sets a public field of a component on the active object named name, as the inspector does.
    void Set(string name, string type, string field, string value)
    {
        // This takes the first active object with that name, in SceneObjects order.
        GameObject g = new List<GameObject>(Engine.SceneObjects()).Find(o => o.name == name && o.activeInHierarchy);
        Component c = g ? g.GetComponent(type) : null;
        FieldInfo f = c ? c.GetType().GetField(field) : null;
        // The checks run in order, so only the first missing piece is reported.
        if (!g) output.WriteLine("nothing named " + name);
        else if (!c) output.WriteLine(name + " has no " + type);
        else if (f == null) output.WriteLine(type + " has no field " + field);
        else f.SetValue(c, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
    }

    public static Collider FindCollider(string name)
    {
        foreach (GameObject g in Engine.SceneObjects())
        {
            Collider c = g.GetComponent<Collider>();
            // A match needs the name, an enabled collider and an active object; the first match in
            // scene order wins.
            if (g.name == name && c && c.enabled && g.activeInHierarchy) return c;
        }
        return null;
    }

    public static bool ScreenPointOf(string name, out Vector2 point)
    {
        point = Vector2.zero;
        Collider c = FindCollider(name);
        if (c == null) return false;
        // The touch aims at the collider's center, mapped to world space.
        Vector3 w = c.transform.TransformPoint(c.center);
        List<Camera> cams = new List<Camera>(Camera.allCameras);
        // The main camera is tried first, then the rest in allCameras order, and the first whose
        // Sees check passes for the point and layer is used.
        if (Camera.main) { cams.Remove(Camera.main); cams.Insert(0, Camera.main); }
        foreach (Camera cam in cams)
            if (cam.Sees(w, c.gameObject.layer))
            {
                Vector3 s = cam.WorldToScreenPoint(w);
                point = new Vector2(s.x, s.y);
                return true;
            }
        return false;
    }

    // Prints what changed since the last report.
    public void Report()
    {
        foreach (string l in loaded) output.WriteLine("level loaded: " + l);
        // After a level load, the watches are forgotten so that each one prints again for the new
        // level.
        if (loaded.Count > 0) watched.Clear();
        loaded.Clear();
        List<exSpriteFont> seen = new List<exSpriteFont>();
        foreach (GameObject g in Engine.SceneObjects())
        {
            if (!g.activeInHierarchy) continue;
            exSpriteFont f = g.GetComponent<exSpriteFont>();
            if (f == null || !f.enabled) continue;
            seen.Add(f);
            string old;
            // A font that is already known and has unchanged text is skipped; new fonts and
            // changed text are recorded.
            if (texts.TryGetValue(f, out old) && old == f.text) continue;
            texts[f] = f.text;
            // Empty text is recorded but not printed.
            if (!string.IsNullOrEmpty(f.text)) output.WriteLine(g.name + ": " + f.text);
        }
        // Fonts that are no longer active or enabled are forgotten, so they print again when they
        // come back.
        foreach (exSpriteFont f in new List<exSpriteFont>(texts.Keys)) if (!seen.Contains(f)) texts.Remove(f);
        foreach (KeyValuePair<string, Func<string>> w in Levels.Watches())
        {
            string v, old;
            // A watch that throws is skipped for this report; a null value leaves the previous one
            // in place.
            try { v = w.Value(); } catch (Exception) { continue; }
            if (v == null || (watched.TryGetValue(w.Key, out old) && old == v)) continue;
            watched[w.Key] = v;
            output.WriteLine(w.Key + ": " + v);
        }
        // Only the entries added since the last report are printed.
        for (; urls < Application.openedUrls.Count; urls++) output.WriteLine("open url: " + Application.openedUrls[urls]);
        for (; purchases < GoogleIAB.requested.Count; purchases++) output.WriteLine("billing asked for: " + GoogleIAB.requested[purchases]);
        for (; exceptions < Debug.exceptions.Count; exceptions++) output.WriteLine("exception: " + Debug.exceptions[exceptions].GetType().Name + ": " + Debug.exceptions[exceptions].Message);
    }
}
