// Stand-in for Unity's physics; not a physics engine. Rigidbodies integrate their velocity (gravity,
// frozen axes), forces change velocity, colliders are world-space boxes, and each fixed step sends
// trigger and collision messages for overlapping pairs, pushing a body out along the axis of least
// overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        public float mass = 1;
        public Vector3 centerOfMass;
        public RigidbodyConstraints constraints;
        internal Vector3 angularVelocity;
        Vector3? moveTo;

        public Vector3 position { get { return transform.position; } }
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
        /// <summary>Takes effect in the next physics step, as in Unity.</summary>
        public void MovePosition(Vector3 p) { moveTo = p; }

        // A force acts over one fixed step, as ForceMode.Force does.
        public void AddForce(Vector3 force) { velocity += force / mass * Engine.FixedStep; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        /// <summary>
        /// Divides by mass alone, where Unity divides by the body's inertia tensor.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque) { angularVelocity += transform.rotation * torque / mass * Engine.FixedStep; }

        /// <summary>Pushes away from the point, fading linearly to nothing at the radius.</summary>
        public void AddExplosionForce(float force, Vector3 at, float radius, float upwardsModifier)
        {
            at.y -= upwardsModifier;
            Vector3 away = worldCenterOfMass - at;
            float d = away.magnitude;
            if (radius > 0 && d > radius) return;
            float fall = radius > 0 ? 1 - d / radius : 1;
            // Only a linear push through the centre of mass results, with distance taken from that
            // centre. Unity measures to the collider surface and applies the force there, which
            // can also spin the body.
            AddForce((d > 1e-5f ? away / d : Vector3.up) * force * fall);
        }

        internal bool Frozen(int axis) { return (constraints & (RigidbodyConstraints)(2 << axis)) != 0; }

        internal void Integrate(float dt)
        {
            if (moveTo.HasValue) transform.position = moveTo.Value;
            moveTo = null;
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            for (int i = 0; i < 3; i++)
            {
                if (Frozen(i)) velocity[i] = 0;
                if ((constraints & (RigidbodyConstraints)(16 << i)) != 0) angularVelocity[i] = 0;
            }
            transform.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 1e-5f) transform.rotation = Quaternion.AngleAxis(speed * dt / Mathf.Deg2Rad, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        static int count;
        internal readonly int id = ++count;
        public bool isTrigger;

        public Bounds bounds { get { return WorldBounds(); } }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        public Vector3 ClosestPointOnBounds(Vector3 p) { return bounds.Closest(p); }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds() { return transform.LocalToWorld.Box(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds WorldBounds()
        {
            Affine m = transform.LocalToWorld;
            float scale = Math.Max(m.Vector(Vector3.right).magnitude, Math.Max(m.Vector(Vector3.up).magnitude, m.Vector(Vector3.forward).magnitude));
            // The sphere is tested as its bounding cube, so objects near the cube's corners touch
            // here where Unity's sphere would not.
            return new Bounds(m.Point(center), Vector3.one * (2 * radius * scale));
        }
    }

    /// <summary>
    /// Carries only the other object, while Unity's Collision also gives contact points, relative
    /// velocity and more.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        static bool Alive(Collider c)
        {
            Rigidbody r = c ? c.attachedRigidbody : null;
            return c && !c.gameObject.isAsset && (!r || r.detectCollisions);
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody r in Engine.All<Rigidbody>()) r.Integrate(dt);

            Collider[] colliders = Engine.All<Collider>().Where(Alive).OrderBy(c => c.id).ToArray();
            Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((!ra && !rb) || ReferenceEquals(ra, rb)) continue;
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    if (ignored.Contains((Math.Min(la, lb), Math.Max(la, lb)))) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    if (!Overlap(ba, bb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !PushOut(ra, ba, rb, bb)) continue;
                    now[(a, b)] = trigger;
                }
            }

            foreach (var pair in now)
            {
                bool stay = touching.ContainsKey(pair.Key);
                if (pair.Value) Trigger(pair.Key, stay ? "OnTriggerStay" : "OnTriggerEnter");
                else Touch(pair.Key, stay ? "OnCollisionStay" : "OnCollisionEnter");
            }
            // A pair that ends while both still exist gets its exit; a destroyed object raises none.
            foreach (var pair in touching.Where(p => p.Value && !now.ContainsKey(p.Key) && Alive(p.Key.Item1) && Alive(p.Key.Item2)).ToArray())
                Trigger(pair.Key, "OnTriggerExit");
            // Only trigger pairs get an exit message, so solid pairs that part send no
            // OnCollisionExit, unlike Unity.
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>Moves the dynamic body (the faster one if both are) out along its free axis of least overlap.</summary>
        static bool PushOut(Rigidbody ra, Bounds ba, Rigidbody rb, Bounds bb)
        {
            bool da = ra && !ra.isKinematic, db = rb && !rb.isKinematic;
            if (!da && !db) return false;
            // Mass is not weighed, and no bounce or friction applies. Only one body moves, and
            // only its velocity along the chosen axis is zeroed.
            bool moveA = da && (!db || ra.velocity.sqrMagnitude >= rb.velocity.sqrMagnitude);
            Rigidbody mover = moveA ? ra : rb;
            Bounds m = moveA ? ba : bb, o = moveA ? bb : ba;
            int axis = -1;
            float least = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float overlap = Math.Min(m.max[i], o.max[i]) - Math.Max(m.min[i], o.min[i]);
                if (!mover.Frozen(i) && overlap < least) { least = overlap; axis = i; }
            }
            if (axis < 0) return true;
            Vector3 shift = Vector3.zero;
            shift[axis] = m.center[axis] >= o.center[axis] ? least : -least;
            mover.transform.position += shift;
            Vector3 v = mover.velocity;
            v[axis] = 0;
            mover.velocity = v;
            return true;
        }

        static void Trigger((Collider a, Collider b) pair, string message)
        {
            Deliver(pair.a, message, pair.b);
            Deliver(pair.b, message, pair.a);
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            Deliver(pair.a, message, new Collision { gameObject = pair.b.gameObject });
            Deliver(pair.b, message, new Collision { gameObject = pair.a.gameObject });
        }

        /// <summary>To the collider's own object and to the object of its rigidbody when that is an ancestor.</summary>
        static void Deliver(Collider to, string message, object other)
        {
            if (!to) return;
            Engine.Send(to.gameObject, message, other);
            Rigidbody r = to.attachedRigidbody;
            if (r && r.gameObject != to.gameObject) Engine.Send(r.gameObject, message, other);
        }
    }
}
