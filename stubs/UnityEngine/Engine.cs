// Stand-in for Unity's player loop and its host side: levels built in code, frames stepped at a fixed
// length, messages found by name, invokes and coroutines on scaled time, destroy at frame end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every stepped frame lasts exactly this much unscaled time, while a Unity frame lasts as
        /// long as real time took.
        /// </summary>
        public const float FrameLength = 0.02f;
        static List<GameObject> objects = new List<GameObject>();
        static Dictionary<string, Action> levelBuilders = new Dictionary<string, Action>();
        static List<string> levelOrder = new List<string>();
        static bool building;
        static string pendingLevel;
        static List<Component> pendingAwake = new List<Component>();
        static List<Object> destroyQueue = new List<Object>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        public static Action<string> LevelLoaded;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }

        // ---- host side ----
        public static void RegisterLevel(string name, Action builder) { levelBuilders[name] = builder; levelOrder.Add(name); }
        public static string LevelName(int index) { return index >= 0 && index < levelOrder.Count ? levelOrder[index] : null; }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (g && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); levelBuilders.Clear(); levelOrder.Clear(); pendingAwake.Clear();
            destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); pendingLevel = null;
            Time.Reset(); Input.Reset(); Physics.Reset(); Application.Reset(); Camera.Reset(); AudioSource.playedAtPoint.Clear();
            LevelLoaded = null;
        }

        public static void LoadLevelNow(string name)
        {
            foreach (GameObject g in objects.ToArray())
                if (g && !g.isPrefab && g.transform.parent == null && !g.keep) DestroyNow(g);
            foreach (GameObject g in objects.ToArray())
                if (g && g.isPrefab && !g.keep) DestroyNow(g);
            Application.loadedLevelName = name;
            building = true;
            try { levelBuilders[name](); }
            finally { building = false; }
            List<Component> list = new List<Component>(pendingAwake);
            pendingAwake.Clear();
            foreach (Component c in list) Awaken(c);
            if (LevelLoaded != null) LevelLoaded(name);
        }

        // Marks an object (with its children) as a prefab: kept out of the running scene, only cloned.
        public static GameObject Prefab(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(go, all, false);
            foreach (GameObject g in all)
            {
                g.isPrefab = true;
                pendingAwake.RemoveAll(c => c.gameObject == g);
            }
            return go;
        }

        public static void Step()
        {
            Time.Advance(FrameLength);
            StartPass();
            if (Time.timeScale > 0f)
            {
                // Runs once per stepped frame whatever fixedDeltaTime holds. Unity runs
                // FixedUpdate as many times as fixed steps fit into the elapsed time, which may be
                // none or several.
                Pass("FixedUpdate");
                Physics.Simulate();
            }
            Pass("Update");
            RunInvokes();
            RunCoroutines();
            Pass("LateUpdate");
            Camera.UpdateVisibility();
            EndOfFrame();
        }
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameLength);
            for (int i = 0; i < frames; i++) Step();
        }

        // ---- scene bookkeeping ----
        internal static void Register(GameObject g) { objects.Add(g); }
        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject g in objects.ToArray()) if (g && !g.isPrefab) yield return g;
        }
        internal static void Collect(GameObject g, List<GameObject> into, bool activeOnly)
        {
            if (activeOnly && !g.activeInHierarchy) return;
            into.Add(g);
            foreach (Transform c in g.transform.children.ToArray()) Collect(c.gameObject, into, activeOnly);
        }
        internal static List<GameObject> ActiveTree(GameObject g)
        {
            List<GameObject> l = new List<GameObject>();
            Collect(g, l, true);
            return l;
        }
        static bool Live(GameObject g) { return g && !g.isPrefab; }

        internal static void ActivationChanged(List<GameObject> before, List<GameObject> after)
        {
            foreach (GameObject g in before)
                if (!after.Contains(g) && Live(g))
                {
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour) Disable((MonoBehaviour)c);
                    StopCoroutines(g);
                }
            foreach (GameObject g in after)
                if (!before.Contains(g) && Live(g) && !building)
                    foreach (Component c in g.components.ToArray()) Awaken(c);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isPrefab) return;
            if (building) { pendingAwake.Add(c); return; }
            Awaken(c);
        }

        static void Awaken(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (m == null || c.destroyed || !c.gameObject.activeInHierarchy || c.gameObject.isPrefab) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake", null);
            }
            if (m.enabled && m.gameObject.activeInHierarchy && !m.enabledCalled)
            {
                m.enabledCalled = true;
                Call(m, "OnEnable", null);
            }
        }
        static void Disable(MonoBehaviour m)
        {
            if (!m.enabledCalled) return;
            m.enabledCalled = false;
            Call(m, "OnDisable", null);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour m = b as MonoBehaviour;
            if (m == null || !Live(m.gameObject) || building) return;
            if (m.enabled) Awaken(m); else Disable(m);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> l = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (Live(g) && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour m = c as MonoBehaviour;
                        if (m != null && !m.destroyed && m.enabled && m.awoken) l.Add(m);
                    }
            return l;
        }
        static void StartPass()
        {
            foreach (MonoBehaviour m in Behaviours()) StartIfNeeded(m);
        }
        static void StartIfNeeded(MonoBehaviour m)
        {
            if (m.started || !m || !m.enabled || !m.gameObject.activeInHierarchy) return;
            m.started = true;
            object r = Call(m, "Start", null);
            if (r is IEnumerator) StartCoroutine(m, (IEnumerator)r);
        }
        static void Pass(string message)
        {
            foreach (MonoBehaviour m in Behaviours())
                if (m.started && m && m.enabled && m.gameObject.activeInHierarchy) Call(m, message, null);
        }

        // ---- messages ----
        static MethodInfo Find(Type t, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!methodCache.TryGetValue(t, out d)) methodCache[t] = d = new Dictionary<string, MethodInfo>();
            MethodInfo mi;
            if (d.TryGetValue(name, out mi)) return mi;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && mi == null; k = k.BaseType)
                foreach (MethodInfo cand in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (cand.Name == name && cand.GetParameters().Length <= 1) { mi = cand; break; }
            d[name] = mi;
            return mi;
        }

        // Calls a message method by name; an exception is logged, as Unity's console does.
        public static object Call(Component c, string name, object arg)
        {
            MethodInfo mi = Find(c.GetType(), name);
            if (mi == null) return null;
            try
            {
                return mi.Invoke(c, mi.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- invokes and coroutines ----
        internal static void AddInvoke(MonoBehaviour m, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = m, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour m, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)m && (method == null || e.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour m, string method)
        {
            return invokes.Exists(e => e.owner == (object)m && e.method == method);
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || Time.time < e.at - 1e-5f) continue;
                if (!e.owner) { invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.at += e.repeat; else invokes.Remove(e);
                Call(e.owner, e.method, null);
            }
        }

        // As in Unity, a behaviour on an inactive object starts no coroutine: it logs an error and returns null.
        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
        {
            if (!m.gameObject.activeInHierarchy)
            {
                Debug.Log("No coroutine started: '" + m.gameObject.name + "' is inactive.");
                return null;
            }
            Coroutine co = new Coroutine(m, routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }
        static void Resume(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            object y = co.routine.Current;
            co.waitFor = null;
            co.yieldFrame = Time.frameCount;
            co.resumeAt = Time.time;
            // Only WaitForSeconds, a Coroutine and a nested IEnumerator are told apart here, and
            // any other yielded value waits one frame. Unity resumes a WaitForEndOfFrame yield at
            // the end of the same frame.
            if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is Coroutine) co.waitFor = (Coroutine)y;
            else if (y is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)y);
        }
        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.waitFor == null && Time.time < co.resumeAt - 1e-5f) continue;
                if (co.yieldFrame == Time.frameCount) continue;
                Resume(co);
            }
        }
        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)m) { co.done = true; coroutines.Remove(co); }
        }
        // A deactivated object's coroutines stop; its invokes go on (Unity ties Invoke to the object's life only).
        static void StopCoroutines(GameObject g)
        {
            foreach (Component c in g.components)
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object o, float t)
        {
            o.destroyAt = Time.time + t;
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }
        static void EndOfFrame()
        {
            foreach (Object o in destroyQueue.ToArray())
                if (Time.time >= o.destroyAt - 1e-5f)
                {
                    destroyQueue.Remove(o);
                    if (o is GameObject) DestroyNow((GameObject)o);
                    else if (o is Component) DestroyComponent((Component)o);
                    else o.destroyed = true;
                }
            if (pendingLevel != null)
            {
                string l = pendingLevel;
                pendingLevel = null;
                LoadLevelNow(l);
            }
        }
        static void DestroyNow(GameObject g)
        {
            if (!g) return;
            bool live = Live(g);
            foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
            if (live) Camera.RendererDestroyed(g);
            foreach (Component c in g.components.ToArray())
            {
                if (live && c is MonoBehaviour)
                {
                    Disable((MonoBehaviour)c);
                    if (((MonoBehaviour)c).awoken) Call(c, "OnDestroy", null);
                    StopCoroutines((MonoBehaviour)c);
                    CancelInvoke((MonoBehaviour)c, null);
                }
                c.destroyed = true;
            }
            if (g.transform.parentField != null) g.transform.parentField.children.Remove(g.transform);
            g.destroyed = true;
            objects.Remove(g);
        }
        static void DestroyComponent(Component c)
        {
            if (c is Transform) { DestroyNow(c.gameObject); return; }
            if (c is MonoBehaviour)
            {
                Disable((MonoBehaviour)c);
                if (((MonoBehaviour)c).awoken) Call(c, "OnDestroy", null);
                StopCoroutines((MonoBehaviour)c);
                CancelInvoke((MonoBehaviour)c, null);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void RequestLevel(string name)
        {
            // An unknown level throws here, whereas Unity logs an error and keeps the current
            // level.
            if (!levelBuilders.ContainsKey(name)) throw new ArgumentException("Level '" + name + "' couldn't be loaded");
            pendingLevel = name;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        internal static void Advance(float frame)
        {
            deltaTime = frame * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public static class Debug
    {
        public static List<Exception> exceptions = new List<Exception>();
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { exceptions.Add(e); Console.Error.WriteLine("Exception: " + e); }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static int targetFrameRate = -1;
        /// <summary>
        /// This is a fixed, assignable value, while Unity reports the platform the player actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static List<string> openedUrls = new List<string>();
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static void LoadLevel(int index) { Engine.RequestLevel(Engine.LevelName(index)); }
        /// <summary>
        /// The stub only records the address for the host to read, whereas Unity hands it to the
        /// system to open.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); }
        /// <summary>
        /// The stub only saves PlayerPrefs and the program keeps running, whereas Unity's Quit
        /// closes the player.
        /// </summary>
        public static void Quit() { PlayerPrefs.Save(); }
        public static void DontDestroyOnLoad(Object o) { Object.DontDestroyOnLoad(o); }
        internal static void Reset() { loadedLevelName = ""; openedUrls.Clear(); targetFrameRate = -1; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, assignable sizes, while in Unity they are read-only and give the real
        /// screen size.
        /// </summary>
        public static int width = 960;
        public static int height = 640;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration = new Vector3(0, 0, -1);
        public static int touchCount { get { return touches.Length; } }
        internal static void Reset() { touches = new Touch[0]; acceleration = new Vector3(0, 0, -1); }
    }

    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values;
        public static string FilePath
        {
            // Prefs live in a tab-separated text file with one key per line, by default in the
            // temp folder, instead of the platform store Unity uses.
            get { return path ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "warplane-playerprefs.txt"); }
            set { path = value; values = null; }
        }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(FilePath))
                    foreach (string line in System.IO.File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                return values;
            }
        }
        static System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int d) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : d; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float d) { string v; float r; return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, inv, out r) ? r : d; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string d) { string v; return Values.TryGetValue(key, out v) ? v : d; }
        public static void SetInt(string key, int v) { Values[key] = v.ToString(inv); }
        public static void SetFloat(string key, float v) { Values[key] = v.ToString("R", inv); }
        /// <summary>
        /// Newlines and tabs become spaces so the one-line-per-key file format survives, whereas
        /// Unity stores the string unchanged.
        /// </summary>
        public static void SetString(string key, string v) { Values[key] = (v ?? "").Replace("\n", " ").Replace("\t", " "); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
            System.IO.File.WriteAllLines(FilePath, lines.ToArray());
        }
    }
}
