// Stand-in for the Unity engine: plain physics. Colliders are world-space axis-aligned boxes; rigidbodies
// move by velocity, forces and gravity in the fixed step with no collision response; trigger-stay and
// collision-enter messages are sent when colliders overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public struct RaycastHit
    {
        internal Collider mCollider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return mCollider; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public class Collider : Component
    {
        bool mEnabled = true;
        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        /// <summary>
        /// Colliders that do not override these count as a unit box centred on the transform.
        /// Unity's sphere, capsule and mesh colliders have their own shapes instead.
        /// </summary>
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        /// <summary>
        /// The box is the local size scaled by lossyScale around the transformed centre, and the
        /// rotation is left out. A unit BoxCollider turned 45 degrees about Y therefore keeps a
        /// width of 1 on X and Z here. Unity's bounds enclose the rotated shape, so they would be
        /// about 1.41 wide.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                var s = Vector3.Scale(LocalSize, transform.lossyScale);
                return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic, freezeRotation;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        internal Vector3 force, torque;
        bool sleeping;

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: force += f; break;
                case ForceMode.Acceleration: force += f * mass; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                case ForceMode.VelocityChange: velocity += f; break;
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic || sleeping) { force = torque = Vector3.zero; return; }
            velocity += force / mass * dt;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Math.Max(0f, 1f - drag * dt);
            angularVelocity += torque / mass * dt;
            angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
            force = torque = Vector3.zero;
            var c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            if (freezeRotation) c |= RigidbodyConstraints.FreezeRotation;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
            if (velocity != Vector3.zero) transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        internal static void ResetAll() { gravity = new Vector3(0, -9.81f, 0); touching.Clear(); ignoredLayers.Clear(); }

        static List<Collider> Colliders(int mask)
        {
            var list = new List<Collider>();
            foreach (var g in Engine.objects)
            {
                if (g.destroyed || !g.activeInHierarchy || (mask & (1 << g.layer)) == 0) continue;
                foreach (var c in g.components) if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            }
            return list;
        }

        // Slab test of a ray against a collider's box; rays starting inside a box do not hit it.
        internal static bool Cast(Collider c, Vector3 o, Vector3 dir, float maxDist, out RaycastHit hit)
        {
            hit = new RaycastHit();
            dir.Normalize();
            var b = c.bounds; Vector3 mn = b.min, mx = b.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
                float t1 = (mn[i] - o[i]) / dir[i], t2 = (mx[i] - o[i]) / dir[i];
                float s = -1f;
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
            }
            if (tmin > tmax || tmin < 0 || tmin > maxDist || axis < 0) return false;
            var n = Vector3.zero; n[axis] = sign;
            hit = new RaycastHit { mCollider = c, point = o + dir * tmin, distance = tmin, normal = n };
            return true;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask)) if (Cast(c, origin, direction, distance, out var h)) hits.Add(h);
            // Hits are sorted nearest first here, so index 0 is the closest one. Unity's
            // RaycastAll returns hits in no guaranteed order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            hit = all.Length > 0 ? all[0] : new RaycastHit();
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return Raycast(origin, direction, out _, distance, layerMask); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Linecast(start, end, out hit, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
        {
            return Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var list = new List<Collider>();
            foreach (var c in Colliders(layerMask)) if (c.bounds.SqrDistance(position) <= radius * radius) list.Add(c);
            return list.ToArray();
        }

        // One fixed step: move rigidbodies, then send trigger-stay and collision-enter for overlapping colliders.
        internal static void Step(float dt)
        {
            foreach (var g in Engine.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                var rb = g.GetComponent<Rigidbody>();
                if (rb != null) rb.Step(dt);
            }
            var cols = Colliders(AllLayers);
            var now = new HashSet<(Collider, Collider)>();
            var boxes = cols.ConvertAll(c => c.bounds);
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !boxes[i].Intersects(boxes[j])) continue;
                    if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra != null && ra == rb) continue;
                    // Overlapping trigger pairs get OnTriggerStay on every step, even when neither
                    // side has a rigidbody. Unity sends trigger messages only when one side has a
                    // rigidbody, and it also sends OnTriggerEnter and OnTriggerExit, which are
                    // never sent here.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Message(a, "OnTriggerStay", b);
                        Message(b, "OnTriggerStay", a);
                        continue;
                    }
                    if (ra == null && rb == null) continue;
                    now.Add((a, b));
                    // A pair gets OnCollisionEnter once and then nothing more until it stops
                    // overlapping. Unity also sends OnCollisionStay and OnCollisionExit.
                    if (touching.Contains((a, b))) continue;
                    // The single contact point is the midpoint of the two box centres, and its
                    // normal runs along the line between those centres. Unity reports real surface
                    // contacts, often several.
                    var point = (boxes[i].center + boxes[j].center) * 0.5f;
                    var va = ra != null ? ra.velocity : Vector3.zero; var vb = rb != null ? rb.velocity : Vector3.zero;
                    Message(a, "OnCollisionEnter", MakeCollision(a, b, point, va - vb));
                    Message(b, "OnCollisionEnter", MakeCollision(b, a, point, vb - va));
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static Collision MakeCollision(Collider self, Collider other, Vector3 point, Vector3 rel)
        {
            var n = (self.bounds.center - other.bounds.center).normalized;
            return new Collision
            {
                collider = other, relativeVelocity = rel,
                contacts = new[] { new ContactPoint { point = point, normal = n, thisCollider = self, otherCollider = other } }
            };
        }

        static void Message(Collider self, string message, object arg)
        {
            if (!Object.Alive(self)) return;
            Engine.Send(self.gameObject, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.Send(rb.gameObject, message, arg);
        }
    }
}
