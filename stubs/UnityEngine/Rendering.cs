// Stand-in for Unity's cameras, renderers, lights, particles, animation and audio: they keep the state the
// game sets and render or play nothing. Cameras project points with a real perspective (or orthographic) view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;

        static Dictionary<Renderer, bool> seen = new Dictionary<Renderer, bool>();
        internal static void Reset() { seen.Clear(); }

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> l = new List<Camera>();
                foreach (GameObject g in Engine.SceneObjects())
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c && c.enabled && g.activeInHierarchy) l.Add(c);
                }
                return l.ToArray();
            }
        }

        float aspect { get { return (float)Screen.width / Screen.height; } }
        float HalfHeightAt(float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = 2f * p.x / Screen.width - 1f, ny = 2f * p.y / Screen.height - 1f;
            Transform t = transform;
            if (orthographic)
                return new Ray(t.position + t.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0), t.forward);
            float h = HalfHeightAt(1f);
            return new Ray(t.position, t.rotation * new Vector3(nx * h * aspect, ny * h, 1f));
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float nx = 2f * p.x / Screen.width - 1f, ny = 2f * p.y / Screen.height - 1f;
            float h = HalfHeightAt(p.z);
            return transform.TransformPointUnscaled(new Vector3(nx * h * aspect, ny * h, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float h = HalfHeightAt(l.z);
            if (Math.Abs(h) < 1e-9f) h = 1e-9f;
            return new Vector3((l.x / (h * aspect) + 1f) * 0.5f * Screen.width, (l.y / h + 1f) * 0.5f * Screen.height, l.z);
        }
        public bool Sees(Vector3 w, int layer)
        {
            if ((cullingMask & (1 << layer)) == 0) return false;
            Vector3 s = WorldToScreenPoint(w);
            return s.z >= nearClipPlane && s.z <= farClipPlane && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
        }

        internal static void UpdateVisibility()
        {
            Camera[] cams = allCameras;
            foreach (GameObject g in Engine.SceneObjects())
            {
                Renderer r = g.GetComponent<Renderer>();
                if (!r) continue;
                bool vis = false;
                if (r.enabled && g.activeInHierarchy)
                    foreach (Camera c in cams) if (c.Sees(g.transform.position, g.layer)) { vis = true; break; }
                bool was;
                seen.TryGetValue(r, out was);
                if (vis == was) continue;
                seen[r] = vis;
                g.SendMessage(vis ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        // A renderer destroyed while seen is no longer seen: its scripts get OnBecameInvisible, as when disabled.
        internal static void RendererDestroyed(GameObject g)
        {
            Renderer r = g.GetComponent<Renderer>();
            bool was;
            if (!r || !seen.TryGetValue(r, out was)) return;
            seen.Remove(r);
            if (was) g.SendMessage("OnBecameInvisible");
        }
    }

    public static class TransformExtensions
    {
        internal static Vector3 TransformPointUnscaled(this Transform t, Vector3 p) { return t.position + t.rotation * p; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public int renderQueue = 2000;
        Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { color = source.color; mainTextureOffset = source.mainTextureOffset; properties = new Dictionary<string, object>(source.properties); }
        public void SetColor(string n, Color c) { properties[n] = c; if (n == "_Color") color = c; }
        public void SetFloat(string n, float f) { properties[n] = f; }
        public void SetTextureOffset(string n, Vector2 o) { properties[n + "_ST_offset"] = o; if (n == "_MainTex") mainTextureOffset = o; }
        public void SetTextureScale(string n, Vector2 s) { properties[n + "_ST_scale"] = s; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;
        public Material sharedMaterial;
        Material instance;
        public Material material
        {
            get
            {
                // Unlike Unity, the copy is not handed back to sharedMaterial: after this getter
                // sharedMaterial still refers to the source material, while in Unity it returns
                // the new instance.
                if (instance == null) instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                return instance;
            }
            set { instance = value; sharedMaterial = value; }
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startRotation;
        public float startSize = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public string playing;
        public bool Play() { isPlaying = true; return true; }
        /// <summary>
        /// Always true here, while Unity returns false when no clip has the given name.
        /// </summary>
        public bool Play(string clip) { isPlaying = true; playing = clip; return true; }
        public void Stop() { isPlaying = false; }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        public static List<AudioClip> playedAtPoint = new List<AudioClip>();
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        /// <summary>
        /// Only records the clip and ignores the position and volume, where Unity creates a
        /// temporary object that plays the clip at that point.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { playedAtPoint.Add(clip); }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static Material skybox;
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing in this stub, while Unity draws the sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
