// Stand-in for Unity's physics (Collider, Rigidbody, Physics.Raycast, trigger messages) without a physics
// engine: colliders are boxes (centre and size in local space) turned and scaled with their transform, as Unity's
// BoxCollider is.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r) return r;
                }
                return null;
            }
        }
        internal bool Live { get { return this && enabled && gameObject.activeInHierarchy && !gameObject.isPrefab; } }

        public void WorldBounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(corner);
                min = Vector3.Min(min, w); max = Vector3.Max(max, w);
            }
        }

        // The box in the world: its centre, its axes (scaled by its half sizes along them).
        void Box(out Vector3 c, out Vector3 x, out Vector3 y, out Vector3 z)
        {
            Quaternion r = transform.rotation;
            Vector3 h = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            c = transform.TransformPoint(center);
            x = r * new Vector3(h.x, 0, 0); y = r * new Vector3(0, h.y, 0); z = r * new Vector3(0, 0, h.z);
        }

        internal bool RayHit(Ray ray, float maxDistance, out float distance)
        {
            Quaternion r = transform.rotation;
            Vector3 c = transform.TransformPoint(center), h = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            Vector3[] axes = { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            float t0 = 0f, t1 = maxDistance;
            for (int a = 0; a < 3; a++)
            {
                float half = Math.Abs(h[a]), o = Vector3.Dot(ray.origin - c, axes[a]), d = Vector3.Dot(ray.direction, axes[a]);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < -half || o > half) { distance = 0; return false; }
                    continue;
                }
                float ta = (-half - o) / d, tb = (half - o) / d;
                if (ta > tb) { float s = ta; ta = tb; tb = s; }
                t0 = Math.Max(t0, ta); t1 = Math.Min(t1, tb);
                if (t0 > t1) { distance = 0; return false; }
            }
            // When the ray starts inside the box, t0 stays 0 and a hit at distance 0 is reported;
            // Unity's raycasts do not detect a collider that contains the ray origin.
            distance = t0;
            return true;
        }

        // Two boxes overlap unless one of the 15 axes of the separating-axis test parts them (the three world
        // axes, their bounds, first).
        internal static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca, ax, ay, az, cb, bx, by, bz;
            a.Box(out ca, out ax, out ay, out az);
            b.Box(out cb, out bx, out by, out bz);
            Vector3 d = cb - ca;
            if (Parted(d, Vector3.right, ax, ay, az, bx, by, bz) || Parted(d, Vector3.up, ax, ay, az, bx, by, bz)
                || Parted(d, Vector3.forward, ax, ay, az, bx, by, bz)) return false;
            Vector3[] us = { ax, ay, az }, vs = { bx, by, bz };
            foreach (Vector3 u in us) if (Parted(d, u, ax, ay, az, bx, by, bz)) return false;
            foreach (Vector3 v in vs) if (Parted(d, v, ax, ay, az, bx, by, bz)) return false;
            foreach (Vector3 u in us) foreach (Vector3 v in vs) if (Parted(d, Vector3.Cross(u, v), ax, ay, az, bx, by, bz)) return false;
            return true;
        }

        static bool Parted(Vector3 d, Vector3 l, Vector3 ax, Vector3 ay, Vector3 az, Vector3 bx, Vector3 by, Vector3 bz)
        {
            if (l.sqrMagnitude < 1e-12f) return false;
            float ra = Math.Abs(Vector3.Dot(ax, l)) + Math.Abs(Vector3.Dot(ay, l)) + Math.Abs(Vector3.Dot(az, l));
            float rb = Math.Abs(Vector3.Dot(bx, l)) + Math.Abs(Vector3.Dot(by, l)) + Math.Abs(Vector3.Dot(bz, l));
            return Math.Abs(Vector3.Dot(d, l)) > ra + rb;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
        // the layer collision matrix: for each layer, the layers it ignores
        static int[] ignoredLayers = new int[32];

        internal static void Reset() { touching.Clear(); Array.Clear(ignoredLayers, 0, 32); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers[layer1] |= 1 << layer2; ignoredLayers[layer2] |= 1 << layer1; }
            else { ignoredLayers[layer1] &= ~(1 << layer2); ignoredLayers[layer2] &= ~(1 << layer1); }
        }

        static List<Collider> LiveColliders()
        {
            List<Collider> l = new List<Collider>();
            foreach (GameObject g in Engine.SceneObjects())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is Collider && ((Collider)c).Live) l.Add((Collider)c);
            return l;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                float d;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.RayHit(ray, distance, out d)) continue;
                hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            }
            // Hits come back sorted nearest first; Unity does not guarantee any order for
            // RaycastAll.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        /// <summary>
        /// A mask of -1 takes in every layer, the Ignore Raycast layer too, here and in the Raycast
        /// overloads below; Unity's default mask leaves that layer out.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            RaycastHit[] all = RaycastAll(ray, distance, layerMask);
            hit = all.Length > 0 ? all[0] : new RaycastHit();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
        }

        // One physics step: rigidbodies move by their velocity, then trigger enter/exit messages go out (not between
        // layers that ignore each other).
        internal static void Simulate()
        {
            foreach (GameObject g in Engine.SceneObjects())
                if (g.activeInHierarchy)
                {
                    Rigidbody r = g.GetComponent<Rigidbody>();
                    // Bodies move only by the velocity already set: no gravity, drag or collision
                    // response is applied, unlike Unity's non-kinematic rigidbodies.
                    if (r && !r.isKinematic && r.velocity != Vector3.zero) r.transform.position += r.velocity * Time.deltaTime;
                }
            List<Collider> cs = LiveColliders();
            // each collider's rigidbody and world bounds, found once for the step
            Rigidbody[] body = new Rigidbody[cs.Count];
            Vector3[] min = new Vector3[cs.Count], max = new Vector3[cs.Count];
            for (int i = 0; i < cs.Count; i++) { body[i] = cs[i].attachedRigidbody; cs[i].WorldBounds(out min[i], out max[i]); }
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    // Only pairs with a trigger are tracked, so OnCollisionEnter and
                    // OnCollisionExit, which Unity sends for solid contacts, never go out from
                    // this stub.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = body[i], rb = body[j];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if ((ignoredLayers[a.gameObject.layer] & (1 << b.gameObject.layer)) != 0) continue;
                    if (min[i].x <= max[j].x && max[i].x >= min[j].x && min[i].y <= max[j].y && max[i].y >= min[j].y && min[i].z <= max[j].z && max[i].z >= min[j].z
                        && Collider.Overlap(a, b))
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            List<KeyValuePair<Collider, Collider>> exits = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Collider> p in touching)
                if (!now.Contains(p) && p.Key.Live && p.Value.Live) exits.Add(p);
            List<KeyValuePair<Collider, Collider>> enters = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Collider> p in now) if (!touching.Contains(p)) enters.Add(p);
            touching = now;
            // Only enter and exit messages are sent; Unity also sends OnTriggerStay on each
            // physics step while a pair keeps touching.
            foreach (KeyValuePair<Collider, Collider> p in enters) Send(p, "OnTriggerEnter");
            foreach (KeyValuePair<Collider, Collider> p in exits) Send(p, "OnTriggerExit");
        }

        static void Send(KeyValuePair<Collider, Collider> p, string message)
        {
            SendTo(p.Key, p.Value, message);
            SendTo(p.Value, p.Key, message);
        }
        static void SendTo(Collider self, Collider other, string message)
        {
            if (!self || !other) return;
            Rigidbody r = self.attachedRigidbody;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            if (r && r.gameObject != self.gameObject) targets.Add(r.gameObject);
            foreach (GameObject g in targets)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour && c && g.activeInHierarchy) Engine.Call(c, message, other);
        }
    }
}
