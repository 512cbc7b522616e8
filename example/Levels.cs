// The levels as Unity's scenes would hold them, built in code: the registry of level builders, the watch list
// of UI objects the session reports on, and the small helpers the builders share.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Levels
{
    /// <summary>
    /// Layer 8 holds every touch button and the panel walls. The mission UI camera renders only
    /// this layer, and the player's plane and start cameras render everything except it.
    /// </summary>
    public const int ButtonLayer = 8;
    /// <summary>
    /// Pairs of a label and a getter that the session reads. Begin clears the list before each
    /// level build. Most getters return null once the object they read has been destroyed.
    /// </summary>
    static List<KeyValuePair<string, Func<string>>> watches = new List<KeyValuePair<string, Func<string>>>();
    /// <summary>
    /// The next free slot on Button's grid. Begin resets it to 0.
    /// </summary>
    static int cell;
    /// <summary>
    /// The world point the button grid is laid out from. Begin sets it to zero, and BuildMission
    /// moves it to where the UI camera sits.
    /// </summary>
    static Vector3 screenOrigin;

    public static void Register()
    {
        // Each builder calls Begin first, so no watches, grid slots or origin from the previous
        // level carry over.
        Engine.RegisterLevel("Splash", () => { Begin(); BuildSplash(); });
        Engine.RegisterLevel("MainMenu", () => { Begin(); BuildMainMenu(); });
        for (int i = 1; i <= 5; i++)
        {
            // Each iteration gets its own copy for the lambda to capture, so level "1" builds
            // mission 0 and level "5" builds mission 4.
            int index = i - 1;
            Engine.RegisterLevel(i.ToString(), () => { Begin(); BuildMission(index); });
        }
        // the project's physics settings: the triggers that only the player can reach meet only the player's plane
        for (int l = 0; l < 32; l++) if (l != PlayerLayer) Physics.IgnoreLayerCollision(PlayerTriggerLayer, l);
    }

    static void Begin()
    {
        watches.Clear();
        cell = 0;
        screenOrigin = Vector3.zero;
    }

    /// <summary>
    /// ToArray hands out a copy, so a Watch added while the caller is enumerating does not disturb
    /// the enumeration.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, Func<string>>> Watches() { return watches.ToArray(); }

    public static void Watch(string label, Func<string> value) { watches.Add(new KeyValuePair<string, Func<string>>(label, value)); }
    /// <summary>
    /// Uses activeSelf, the object's own flag, so a child of a hidden parent still reads "shown". A
    /// destroyed object tests false and yields null.
    /// </summary>
    public static void WatchShown(string label, GameObject g) { Watch(label, () => g ? (g.activeSelf ? "shown" : "hidden") : null); }

    public static GameObject Obj(string name, Transform parent, float x, float y, float z)
    {
        GameObject g = new GameObject(name);
        // With no parent the object stays at the root, so the local position set next is also its
        // world position.
        if (parent) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }
    public static GameObject Obj(string name, Transform parent) { return Obj(name, parent, 0, 0, 0); }
    /// <summary>
    /// Returns the same object, so calls can be nested as Off(Obj(...)).
    /// </summary>
    public static GameObject Off(GameObject g) { g.SetActive(false); return g; }

    public static exSpriteFont Font(string name, Transform parent, string text)
    {
        exSpriteFont f = Obj(name, parent).AddComponent<exSpriteFont>();
        f.text = text;
        return f;
    }
    public static exSprite Sprite(string name, Transform parent)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<Renderer>();
        return g.AddComponent<exSprite>();
    }
    public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    // A touch button: a box collider on the button layer at the next free place on the screen's grid.
    public static GameObject Button(string name, Transform parent)
    {
        // The grid has 12 columns, 8 apart, counting down from the top row. Slot 0 lands at (-44,
        // 28) and slot 13 at (-36, 20), both at z 10 from screenOrigin.
        int k = cell++;
        GameObject g = Obj(name, parent);
        // Sets the world position, so the grid place does not depend on where the parent sits.
        g.transform.position = screenOrigin + new Vector3(-44 + (k % 12) * 8, 28 - (k / 12) * 8, 10);
        g.layer = ButtonLayer;
        Collider c = g.AddComponent<Collider>();
        c.size = new Vector3(4, 4, 1);
        return g;
    }
    public static ButtonUIState UIButton(string name, Transform parent)
    {
        GameObject g = Button(name, parent);
        ButtonUIState b = g.AddComponent<ButtonUIState>();
        // The two state objects are children named "<name> on" and "<name> off".
        b.clickOnUI = Obj(name + " on", g.transform);
        b.clickOutUI = Obj(name + " off", g.transform);
        b.clickOnSound = AudioClipSound.Button;
        return b;
    }

    public static BlackWall Wall(string name, Transform parent, float delayOpen)
    {
        GameObject g = Obj(name, parent);
        BlackWall w = g.AddComponent<BlackWall>();
        w.blackWallBG = g.AddComponent<exSprite>();
        // The wall starts fully transparent black and inactive. BlackWall receives delayOpen, and
        // the session's black-wall watch reads it as "open" until it becomes active.
        w.blackWallBG.color = new Color(0, 0, 0, 0);
        w.delayOpen = delayOpen;
        g.SetActive(false);
        return w;
    }

    public static Camera MakeCamera(string name, string tag, bool orthographic)
    {
        GameObject g = Obj(name, null);
        g.tag = tag;
        Camera c = g.AddComponent<Camera>();
        c.orthographic = orthographic;
        // The size is set even when the camera is not orthographic. At half-height 32, the grid's
        // top row at y 28 lies inside the view.
        c.orthographicSize = 32;
        return c;
    }
}
