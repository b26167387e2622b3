// Stand-in for the Unity engine: rigid bodies, colliders, joints, contacts and queries. No gravity; the game plays on the XY plane.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Simulates rigid bodies in fixed steps: FixedStep applies queued forces, drag and constraints
    /// to velocities, moves the bodies, and snaps jointed bodies to the pose recorded when
    /// connectedBody was set. It then pushes overlapping sphere and box colliders apart with a
    /// sweep along x and a mass-split correction, and sends OnCollisionEnter for pairs that newly
    /// touch. Rigidbody, Collider and Joint instances join static lists when attached. Physics
    /// filters those lists on each use, keeping only live, active objects. Raycasts, sphere casts
    /// and overlap tests refresh each collider's world shape from its transform at query time and
    /// honour layer masks.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints { FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32 }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> itsBodies = new List<Rigidbody>();

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public int solverIterations = 6;

        internal Vector3 itsVelocityChange, itsAngularChange;
        internal Vector3 itsStartPosition, itsContactVelocity;
        internal Quaternion itsStartRotation;
        internal int itsDepth, itsAnchorStep;
        internal Rigidbody itsAnchor;

        internal float InverseMass
        {
            get { return 1 / Math.Max(mass, 1e-7f); }
        }

        internal bool Frozen(RigidbodyConstraints flag)
        {
            return (constraints & flag) != 0;
        }

        // Forces wait for the next physics step. Torque takes the mass as its inertia.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            itsVelocityChange += Change(force, mode);
        }

        /// <summary>
        /// Unity divides torque by the body's inertia tensor rather than its mass, so the same
        /// torque spins a body differently here than in the engine.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            itsAngularChange += Change(torque, mode);
        }

        private Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Engine.itsDeltaTime * InverseMass);
                case ForceMode.Acceleration: return f * Engine.itsDeltaTime;
                case ForceMode.Impulse: return f * InverseMass;
                default: return f;
            }
        }

        internal override void Attached()
        {
            itsBodies.Add(this);
        }

        internal override void Detached()
        {
            itsBodies.Remove(this);
        }

        internal override void Cloned(Func<Object, Object> remap)
        {
            velocity = angularVelocity = itsVelocityChange = itsAngularChange = Vector3.zero;
            itsAnchor = null;
            itsAnchorStep = 0;
        }
    }

    public struct ContactPoint
    {
        internal Vector3 itsPoint;

        public Vector3 point
        {
            get { return itsPoint; }
        }
    }

    // What one side of a contact is told about the other side.
    public class Collision
    {
        internal Rigidbody itsRigidbody;
        internal Transform itsTransform;
        internal GameObject itsGameObject;
        internal Vector3 itsRelativeVelocity;
        internal ContactPoint[] itsContacts;

        public Rigidbody rigidbody
        {
            get { return itsRigidbody; }
        }

        public Transform transform
        {
            get { return itsTransform; }
        }

        public GameObject gameObject
        {
            get { return itsGameObject; }
        }

        public Vector3 relativeVelocity
        {
            get { return itsRelativeVelocity; }
        }

        public ContactPoint[] contacts
        {
            get { return itsContacts; }
        }
    }

    public struct RaycastHit
    {
        internal Collider itsCollider;
        internal Vector3 itsPoint, itsNormal;
        internal float itsDistance;

        public Collider collider
        {
            get { return itsCollider; }
        }

        public Vector3 point
        {
            get { return itsPoint; }
        }

        public Vector3 normal
        {
            get { return itsNormal; }
        }

        public float distance
        {
            get { return itsDistance; }
        }

        public Rigidbody rigidbody
        {
            get { return itsCollider != null ? itsCollider.FindBody() : null; }
        }

        public Transform transform
        {
            get
            {
                if (itsCollider == null)
                    return null;
                Rigidbody body = itsCollider.FindBody();
                return body != null ? body.transform : itsCollider.transform;
            }
        }
    }

    // A collider keeps its world shape from the last UpdateShape: a sphere, or a box with its
    // three world axes and half extents.
    public class Collider : Component
    {
        internal static readonly List<Collider> itsColliders = new List<Collider>();

        private bool itsEnabled = true;
        internal bool itsIsBox;
        internal Vector3 itsCenter, itsHalf, itsAxisX, itsAxisY, itsAxisZ;
        internal float itsRadius, itsBound;
        internal Rigidbody itsBody, itsAnchor;
        internal bool itsDynamic;

        public bool enabled
        {
            get { return itsEnabled; }
            set { itsEnabled = value; }
        }

        public Bounds bounds
        {
            get
            {
                UpdateShape();
                if (!itsIsBox)
                    return new Bounds(itsCenter, new Vector3(2, 2, 2) * itsRadius);
                Vector3 e = new Vector3(
                    Math.Abs(itsAxisX.x) * itsHalf.x + Math.Abs(itsAxisY.x) * itsHalf.y + Math.Abs(itsAxisZ.x) * itsHalf.z,
                    Math.Abs(itsAxisX.y) * itsHalf.x + Math.Abs(itsAxisY.y) * itsHalf.y + Math.Abs(itsAxisZ.y) * itsHalf.z,
                    Math.Abs(itsAxisX.z) * itsHalf.x + Math.Abs(itsAxisY.z) * itsHalf.y + Math.Abs(itsAxisZ.z) * itsHalf.z);
                return new Bounds(itsCenter, e * 2);
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }

        internal bool Live
        {
            get { return IsAlive && itsEnabled && itsGameObject.activeInHierarchy; }
        }

        // The body on this object or the nearest ancestor; none makes the collider static.
        internal Rigidbody FindBody()
        {
            for (Transform t = transform; t != null; t = t.itsParent)
            {
                Rigidbody body = t.itsGameObject.GetComponent<Rigidbody>();
                if (body != null)
                    return body;
            }
            return null;
        }

        internal virtual void UpdateShape()
        {
            itsIsBox = false;
            itsCenter = transform.position;
            itsRadius = itsBound = 0;
        }

        internal Vector3 ToLocal(Vector3 p)
        {
            Vector3 d = p - itsCenter;
            return new Vector3(Vector3.Dot(d, itsAxisX), Vector3.Dot(d, itsAxisY), Vector3.Dot(d, itsAxisZ));
        }

        internal Vector3 ToWorld(Vector3 l)
        {
            return itsCenter + itsAxisX * l.x + itsAxisY * l.y + itsAxisZ * l.z;
        }

        internal Vector3 Clamp(Vector3 l)
        {
            return new Vector3(Mathf.Clamp(l.x, -itsHalf.x, itsHalf.x), Mathf.Clamp(l.y, -itsHalf.y, itsHalf.y), Mathf.Clamp(l.z, -itsHalf.z, itsHalf.z));
        }

        internal Vector3 Axis(int i)
        {
            return i == 0 ? itsAxisX : i == 1 ? itsAxisY : itsAxisZ;
        }

        internal static float Get(Vector3 v, int i)
        {
            return i == 0 ? v.x : i == 1 ? v.y : v.z;
        }

        internal static Vector3 Set(Vector3 v, int i, float value)
        {
            if (i == 0)
                v.x = value;
            else if (i == 1)
                v.y = value;
            else
                v.z = value;
            return v;
        }

        internal bool Overlaps(Vector3 p, float r)
        {
            if (!itsIsBox)
                return (p - itsCenter).sqrMagnitude <= (itsRadius + r) * (itsRadius + r);
            Vector3 l = ToLocal(p);
            return (l - Clamp(l)).sqrMagnitude <= r * r;
        }

        // A ray (r = 0) or a swept sphere along the unit direction d. A shape the cast starts
        // inside of is not hit, as in the engine.
        internal bool Cast(Vector3 o, Vector3 d, float r, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float t;
            Vector3 point, normal;
            if (!itsIsBox)
            {
                float reach = itsRadius + r;
                Vector3 m = o - itsCenter;
                float c = m.sqrMagnitude - reach * reach;
                float b = Vector3.Dot(m, d);
                if (c <= 0 || b > 0)
                    return false;
                float disc = b * b - c;
                if (disc < 0)
                    return false;
                t = -b - (float)Math.Sqrt(disc);
                if (t > maxDistance)
                    return false;
                normal = reach > 0 ? (o + d * t - itsCenter) / reach : -d;
                point = itsCenter + normal * itsRadius;
            }
            else
            {
                Vector3 lo = ToLocal(o);
                Vector3 ld = new Vector3(Vector3.Dot(d, itsAxisX), Vector3.Dot(d, itsAxisY), Vector3.Dot(d, itsAxisZ));
                if ((lo - Clamp(lo)).sqrMagnitude <= r * r)
                    return false;
                float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
                int face = 0;
                for (int i = 0; i < 3; i++)
                {
                    float h = Get(itsHalf, i) + r, oi = Get(lo, i), di = Get(ld, i);
                    if (Math.Abs(di) < 1e-9f)
                    {
                        if (oi < -h || oi > h)
                            return false;
                        continue;
                    }
                    float t1 = (-h - oi) / di, t2 = (h - oi) / di;
                    if (t1 > t2)
                        (t1, t2) = (t2, t1);
                    if (t1 > tMin)
                    {
                        tMin = t1;
                        face = i;
                    }
                    tMax = Math.Min(tMax, t2);
                    if (tMin > tMax)
                        return false;
                }
                if (tMax < 0)
                    return false;
                t = Math.Max(tMin, 0);
                Vector3 p = lo + ld * t, q = Clamp(p);
                if (r > 0)
                {
                    // Near edges and corners the rounded box is smaller than the grown one: step on
                    // by the distance still to go, which never passes the surface.
                    float dist = (p - q).magnitude;
                    for (int n = 0; n < 64 && dist > r + 1e-4f; n++)
                    {
                        t += dist - r;
                        if (t > tMax || t > maxDistance)
                            return false;
                        p = lo + ld * t;
                        q = Clamp(p);
                        dist = (p - q).magnitude;
                    }
                    if (dist > r + 1e-3f)
                        return false;
                }
                if (t > maxDistance)
                    return false;
                Vector3 ln = p - q;
                if (ln.sqrMagnitude < 1e-12f)
                    ln = Set(Vector3.zero, face, Get(p, face) >= 0 ? 1 : -1);
                ln = ln.normalized;
                normal = itsAxisX * ln.x + itsAxisY * ln.y + itsAxisZ * ln.z;
                point = ToWorld(q);
            }
            hit.itsCollider = this;
            hit.itsDistance = t;
            hit.itsPoint = point;
            hit.itsNormal = normal;
            return true;
        }

        internal override void Attached()
        {
            itsColliders.Add(this);
        }

        internal override void Detached()
        {
            itsColliders.Remove(this);
        }

        internal override void Cloned(Func<Object, Object> remap)
        {
            itsBody = itsAnchor = null;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void UpdateShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            itsIsBox = false;
            itsCenter = t.TransformPoint(center);
            itsRadius = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            itsBound = itsRadius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void UpdateShape()
        {
            Transform t = transform;
            Quaternion q = t.rotation;
            Vector3 s = t.lossyScale;
            itsIsBox = true;
            itsCenter = t.TransformPoint(center);
            itsAxisX = q * Vector3.right;
            itsAxisY = q * Vector3.up;
            itsAxisZ = q * Vector3.forward;
            itsHalf = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            itsBound = itsHalf.magnitude;
        }
    }

    public class Joint : Component
    {
        internal static readonly List<Joint> itsJoints = new List<Joint>();

        private Rigidbody itsConnectedBody;
        internal Vector3 itsRelativePosition;
        internal Quaternion itsRelativeRotation = Quaternion.identity;
        internal bool itsHasPose;
        internal int itsPass;
        internal Rigidbody itsBody;

        public Vector3 axis = new Vector3(1, 0, 0);
        /// <summary>
        /// Neither break limit is ever checked, so a joint in this stub never breaks. In Unity the
        /// joint breaks and OnJointBreak is sent once the force or torque exceeds the limit.
        /// </summary>
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
        public bool enablePreprocessing = true;

        // The pose relative to the connected body when it is set is what the joint keeps.
        public Rigidbody connectedBody
        {
            get { return itsConnectedBody; }
            set
            {
                itsConnectedBody = value;
                itsHasPose = value != null;
                if (itsHasPose)
                {
                    Quaternion inverse = Quaternion.Inverse(value.transform.rotation);
                    itsRelativePosition = inverse * (transform.position - value.transform.position);
                    itsRelativeRotation = inverse * transform.rotation;
                }
            }
        }

        internal override void Attached()
        {
            itsJoints.Add(this);
        }

        internal override void Detached()
        {
            itsJoints.Remove(this);
        }

        internal override void Cloned(Func<Object, Object> remap)
        {
            itsConnectedBody = remap(itsConnectedBody) as Rigidbody;
            itsPass = 0;
        }
    }

    // The spring and limits are kept for the scripts to read; the hinge holds like a fixed joint.
    public class HingeJoint : Joint
    {
        public bool useSpring;
        public JointSpring spring;
        public bool useLimits;
        public JointLimits limits;
    }

    public class FixedJoint : Joint
    {
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    public struct JointLimits
    {
        public float min;
        public float max;
    }

    public static class Physics
    {
        private const int itsDefaultRaycastLayers = ~(1 << 2);
        private const float itsContactOffset = 0.01f;
        private const float itsMaxAngularVelocity = 7;

        private static readonly int[] itsLayerCollisions = NewLayerMatrix();
        private static readonly HashSet<long> itsIgnoredPairs = new HashSet<long>();
        private static HashSet<long> itsTouching = new HashSet<long>();
        private static HashSet<long> itsTouchingNow = new HashSet<long>();
        private static readonly List<Rigidbody> itsLiveBodies = new List<Rigidbody>();
        private static readonly List<Collider> itsLiveColliders = new List<Collider>();
        private static readonly List<(Collider, Collider, Vector3)> itsEntered = new List<(Collider, Collider, Vector3)>();
        private static readonly List<Joint> itsLiveJoints = new List<Joint>();
        private static int itsStep, itsJointPass;

        private static int[] NewLayerMatrix()
        {
            int[] m = new int[32];
            for (int n = 0; n < 32; n++)
                m[n] = -1;
            return m;
        }

        private static long PairKey(Collider a, Collider b)
        {
            int x = Math.Min(a.itsId, b.itsId), y = Math.Max(a.itsId, b.itsId);
            return ((long)x << 32) | (uint)y;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            if (collider1 == null || collider2 == null)
                throw new ArgumentNullException(collider1 == null ? "collider1" : "collider2");
            itsIgnoredPairs.Add(PairKey(collider1, collider2));
        }

        // The layer collision matrix of the project settings; it lasts across scenes.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore)
            {
                itsLayerCollisions[layer1] &= ~(1 << layer2);
                itsLayerCollisions[layer2] &= ~(1 << layer1);
            }
            else
            {
                itsLayerCollisions[layer1] |= 1 << layer2;
                itsLayerCollisions[layer2] |= 1 << layer1;
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Cast(origin, 0, direction, maxDistance, itsDefaultRaycastLayers, null, out RaycastHit hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, 0, direction, maxDistance, itsDefaultRaycastLayers, null, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, 0, direction, maxDistance, layerMask, null, out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            List<RaycastHit> all = new List<RaycastHit>();
            Cast(origin, 0, direction, maxDistance, itsDefaultRaycastLayers, all, out RaycastHit hit);
            return all.ToArray();
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, radius, direction, maxDistance, layerMask, null, out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> all = new List<RaycastHit>();
            Cast(origin, radius, direction, maxDistance, layerMask, all, out RaycastHit hit);
            return all.ToArray();
        }

        // Unlike the casts, an overlap test takes every layer by default, as in the engine.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, -1);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.itsGameObject.layer)) == 0)
                    continue;
                c.UpdateShape();
                if (c.Overlaps(position, radius))
                    found.Add(c);
            }
            return found.ToArray();
        }

        private static List<Collider> LiveColliders()
        {
            itsLiveColliders.Clear();
            foreach (Collider c in Collider.itsColliders)
                if (c.Live)
                    itsLiveColliders.Add(c);
            return itsLiveColliders;
        }

        private static bool Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, List<RaycastHit> all, out RaycastHit closest)
        {
            List<Collider> shapes = LiveColliders();
            foreach (Collider c in shapes)
                c.UpdateShape();
            return CastShapes(shapes, origin, radius, direction, maxDistance, layerMask, all, out closest);
        }

        // Shapes must be up to date. Gives the nearest hit, and every hit when a list is given.
        internal static bool CastShapes(List<Collider> shapes, Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, List<RaycastHit> all, out RaycastHit closest)
        {
            closest = default(RaycastHit);
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0 || !(maxDistance >= 0))
                return false;
            bool found = false;
            foreach (Collider c in shapes)
            {
                if ((layerMask & (1 << c.itsGameObject.layer)) == 0)
                    continue;
                float mx = c.itsCenter.x - origin.x, my = c.itsCenter.y - origin.y, mz = c.itsCenter.z - origin.z;
                float along = Math.Clamp(mx * d.x + my * d.y + mz * d.z, 0, maxDistance);
                float ex = mx - d.x * along, ey = my - d.y * along, ez = mz - d.z * along, reach = c.itsBound + radius;
                if (ex * ex + ey * ey + ez * ez > reach * reach)
                    continue;
                if (!c.Cast(origin, d, radius, maxDistance, out RaycastHit hit))
                    continue;
                all?.Add(hit);
                if (!found || hit.itsDistance < closest.itsDistance)
                    closest = hit;
                found = true;
            }
            return found;
        }

        // The live colliders with their shapes brought up to date, for the particles of a frame.
        internal static List<Collider> Shapes()
        {
            List<Collider> shapes = new List<Collider>(LiveColliders());
            foreach (Collider c in shapes)
                c.UpdateShape();
            return shapes;
        }

        internal static void Clear()
        {
            itsIgnoredPairs.Clear();
            itsTouching.Clear();
            itsTouchingNow.Clear();
        }

        // One fixed step: bodies move, joints carry their bodies, touching colliders are pushed
        // apart, joints again, then OnCollisionEnter for pairs that began to touch.
        internal static void FixedStep()
        {
            itsStep++;
            itsLiveBodies.Clear();
            foreach (Rigidbody body in Rigidbody.itsBodies)
                if (body.IsAlive && body.itsGameObject.activeInHierarchy)
                    itsLiveBodies.Add(body);
            Integrate();
            FixJoints();
            Collide();
            FixJoints();
            SendEntered();
        }

        private static void Integrate()
        {
            float dt = Engine.itsDeltaTime;
            foreach (Rigidbody body in itsLiveBodies)
            {
                body.itsDepth = 0;
                for (Transform t = body.transform.itsParent; t != null; t = t.itsParent)
                    body.itsDepth++;
                body.itsStartPosition = body.transform.position;
                body.itsStartRotation = body.transform.rotation;
            }
            // Parents first: a body keeps its own world pose whatever its parent body did.
            itsLiveBodies.Sort((a, b) => a.itsDepth.CompareTo(b.itsDepth));
            foreach (Rigidbody body in itsLiveBodies)
            {
                Vector3 v = body.velocity + body.itsVelocityChange, w = body.angularVelocity + body.itsAngularChange;
                body.itsVelocityChange = body.itsAngularChange = Vector3.zero;
                if (body.isKinematic)
                    continue;
                v *= Math.Max(0, 1 - body.drag * dt);
                w *= Math.Max(0, 1 - body.angularDrag * dt);
                if (body.Frozen(RigidbodyConstraints.FreezePositionZ))
                    v.z = 0;
                if (body.Frozen(RigidbodyConstraints.FreezeRotationX))
                    w.x = 0;
                if (body.Frozen(RigidbodyConstraints.FreezeRotationY))
                    w.y = 0;
                float spin = w.magnitude;
                if (spin > itsMaxAngularVelocity)
                {
                    w *= itsMaxAngularVelocity / spin;
                    spin = itsMaxAngularVelocity;
                }
                body.velocity = v;
                body.angularVelocity = w;
                Transform t = body.transform;
                Vector3 position = body.itsStartPosition + v * dt;
                Quaternion rotation = spin > 0 ? Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, w) * body.itsStartRotation : body.itsStartRotation;
                if (v.sqrMagnitude > 0 || spin > 0 || t.position != body.itsStartPosition || !SameRotation(t.rotation, body.itsStartRotation))
                {
                    t.position = position;
                    t.rotation = rotation;
                }
            }
        }

        private static bool SameRotation(Quaternion a, Quaternion b)
        {
            return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
        }

        /// <summary>
        /// A joint with no connected body holds nothing in this stub. In Unity, a null
        /// connectedBody attaches the joint to a fixed point in the world.
        /// </summary>
        private static bool Holds(Joint j)
        {
            return j.IsAlive && j.itsHasPose && j.itsGameObject.activeInHierarchy && j.itsBody != null && !j.itsBody.isKinematic
                && j.connectedBody != null && j.connectedBody.itsGameObject.activeInHierarchy && j.connectedBody != j.itsBody;
        }

        private static void FixJoints()
        {
            itsJointPass++;
            itsLiveJoints.Clear();
            foreach (Joint j in Joint.itsJoints)
            {
                j.itsBody = j.itsGameObject.GetComponent<Rigidbody>();
                if (Holds(j))
                    itsLiveJoints.Add(j);
            }
            foreach (Joint j in itsLiveJoints)
                Fix(j);
        }

        // The connected body is put in place first, so chains of joints hold from their root.
        private static void Fix(Joint j)
        {
            if (j.itsPass == itsJointPass)
                return;
            j.itsPass = itsJointPass;
            Rigidbody connected = j.connectedBody;
            foreach (Joint k in itsLiveJoints)
                if (k.itsBody == connected)
                    Fix(k);
            Transform ct = connected.transform, t = j.itsBody.transform;
            Quaternion cr = ct.rotation;
            t.position = ct.position + cr * j.itsRelativePosition;
            t.rotation = cr * j.itsRelativeRotation;
            j.itsBody.velocity = connected.velocity;
            j.itsBody.angularVelocity = connected.angularVelocity;
        }

        // The body that moves for this one in a contact: along joints to the body they hang on, and
        // from a kinematic body to the nearest moving body above it.
        private static Rigidbody Anchor(Rigidbody body)
        {
            if (body.itsAnchorStep == itsStep)
                return body.itsAnchor;
            Rigidbody anchor = body;
            for (int n = 0; n < 32; n++)
            {
                Rigidbody next = null;
                if (anchor.isKinematic)
                {
                    for (Transform t = anchor.transform.itsParent; t != null && next == null; t = t.itsParent)
                    {
                        Rigidbody above = t.itsGameObject.GetComponent<Rigidbody>();
                        if (above != null && !above.isKinematic)
                            next = above;
                    }
                }
                else
                {
                    foreach (Joint j in itsLiveJoints)
                        if (j.itsBody == anchor)
                            next = j.connectedBody;
                }
                if (next == null)
                    break;
                anchor = next;
            }
            body.itsAnchor = anchor;
            body.itsAnchorStep = itsStep;
            return anchor;
        }

        private static void Collide()
        {
            foreach (Rigidbody body in itsLiveBodies)
                body.itsContactVelocity = body.velocity;
            List<Collider> shapes = LiveColliders();
            foreach (Collider c in shapes)
            {
                c.UpdateShape();
                c.itsBody = c.FindBody();
                c.itsAnchor = c.itsBody != null ? Anchor(c.itsBody) : null;
                c.itsDynamic = c.itsAnchor != null && !c.itsAnchor.isKinematic;
            }
            // Sweep along x over the bounding spheres.
            shapes.Sort((a, b) => (a.itsCenter.x - a.itsBound).CompareTo(b.itsCenter.x - b.itsBound));
            itsEntered.Clear();
            for (int i = 0; i < shapes.Count; i++)
            {
                Collider a = shapes[i];
                float reach = a.itsCenter.x + a.itsBound + itsContactOffset;
                for (int k = i + 1; k < shapes.Count; k++)
                {
                    Collider b = shapes[k];
                    if (b.itsCenter.x - b.itsBound > reach)
                        break;
                    TestPair(a, b);
                }
            }
            (itsTouching, itsTouchingNow) = (itsTouchingNow, itsTouching);
            itsTouchingNow.Clear();
        }

        private static void TestPair(Collider a, Collider b)
        {
            if (!a.itsDynamic && !b.itsDynamic)
                return;
            if (a.itsAnchor == b.itsAnchor && a.itsAnchor != null)
                return;
            if ((itsLayerCollisions[a.itsGameObject.layer] & (1 << b.itsGameObject.layer)) == 0)
                return;
            float reach = a.itsBound + b.itsBound + itsContactOffset;
            if ((a.itsCenter - b.itsCenter).sqrMagnitude > reach * reach)
                return;
            long key = PairKey(a, b);
            if (itsIgnoredPairs.Contains(key))
                return;
            if (!Contact(a, b, out Vector3 normal, out float depth, out Vector3 point) || depth < -itsContactOffset)
                return;
            itsTouchingNow.Add(key);
            if (!itsTouching.Contains(key))
                itsEntered.Add((a, b, point));
            Resolve(a, b, normal, depth);
        }

        // The normal points from a to b; depth is how far they overlap (negative: the gap).
        private static bool Contact(Collider a, Collider b, out Vector3 normal, out float depth, out Vector3 point)
        {
            if (!a.itsIsBox && !b.itsIsBox)
            {
                Vector3 d = b.itsCenter - a.itsCenter;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector3.right;
                depth = a.itsRadius + b.itsRadius - dist;
                point = a.itsCenter + normal * (a.itsRadius - depth * 0.5f);
                return true;
            }
            if (!a.itsIsBox)
            {
                SphereBox(a, b, out normal, out depth, out point);
                normal = -normal;
                return true;
            }
            if (!b.itsIsBox)
            {
                SphereBox(b, a, out normal, out depth, out point);
                return true;
            }
            return BoxBox(a, b, out normal, out depth, out point);
        }

        // How far a body must move in the play plane to undo an overlap along this axis.
        private static float PlaneCost(float overlap, Vector3 axis)
        {
            float planar = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y);
            return planar > 0.1f ? overlap / planar : float.PositiveInfinity;
        }

        // The normal points from the box to the sphere.
        private static void SphereBox(Collider s, Collider box, out Vector3 normal, out float depth, out Vector3 point)
        {
            Vector3 l = box.ToLocal(s.itsCenter), q = box.Clamp(l);
            Vector3 gap = l - q;
            if (gap.sqrMagnitude > 1e-12f)
            {
                float dist = gap.magnitude;
                gap /= dist;
                normal = box.itsAxisX * gap.x + box.itsAxisY * gap.y + box.itsAxisZ * gap.z;
                depth = s.itsRadius - dist;
                point = box.ToWorld(q);
                return;
            }
            int best = 0;
            float bestCost = float.PositiveInfinity, bestPlain = float.PositiveInfinity;
            int plain = 0;
            for (int i = 0; i < 3; i++)
            {
                float overlap = Collider.Get(box.itsHalf, i) - Math.Abs(Collider.Get(l, i)) + s.itsRadius;
                float cost = PlaneCost(overlap, box.Axis(i));
                if (cost < bestCost)
                {
                    bestCost = cost;
                    best = i;
                }
                if (overlap < bestPlain)
                {
                    bestPlain = overlap;
                    plain = i;
                }
            }
            if (float.IsPositiveInfinity(bestCost))
                best = plain;
            float sign = Collider.Get(l, best) >= 0 ? 1 : -1;
            normal = box.Axis(best) * sign;
            depth = Collider.Get(box.itsHalf, best) - Math.Abs(Collider.Get(l, best)) + s.itsRadius;
            point = box.ToWorld(Collider.Set(l, best, sign * Collider.Get(box.itsHalf, best)));
        }

        // Separating axes of the two boxes' faces: enough to push apart and report a point.
        private static bool BoxBox(Collider a, Collider b, out Vector3 normal, out float depth, out Vector3 point)
        {
            Vector3 d = b.itsCenter - a.itsCenter;
            normal = Vector3.right;
            depth = float.PositiveInfinity;
            point = Vector3.zero;
            float bestCost = float.PositiveInfinity;
            Vector3 plainAxis = Vector3.right;
            float plainDepth = float.PositiveInfinity;
            for (int n = 0; n < 6; n++)
            {
                Vector3 axis = n < 3 ? a.Axis(n) : b.Axis(n - 3);
                float ra = Reach(a, axis), rb = Reach(b, axis), sep = Vector3.Dot(d, axis);
                float overlap = ra + rb - Math.Abs(sep);
                if (overlap < -itsContactOffset)
                    return false;
                Vector3 toward = sep >= 0 ? axis : -axis;
                float cost = PlaneCost(overlap, axis);
                if (cost < bestCost)
                {
                    bestCost = cost;
                    normal = toward;
                    depth = overlap;
                }
                if (overlap < plainDepth)
                {
                    plainDepth = overlap;
                    plainAxis = toward;
                }
            }
            if (float.IsPositiveInfinity(bestCost))
            {
                normal = plainAxis;
                depth = plainDepth;
            }
            Vector3 pa = a.ToWorld(a.Clamp(a.ToLocal(b.itsCenter))), pb = b.ToWorld(b.Clamp(b.ToLocal(a.itsCenter)));
            point = (pa + pb) * 0.5f;
            return true;
        }

        private static float Reach(Collider box, Vector3 axis)
        {
            return box.itsHalf.x * Math.Abs(Vector3.Dot(box.itsAxisX, axis)) + box.itsHalf.y * Math.Abs(Vector3.Dot(box.itsAxisY, axis))
                + box.itsHalf.z * Math.Abs(Vector3.Dot(box.itsAxisZ, axis));
        }

        // Splits the push by mass and takes away the speed at which the two approach.
        private static void Resolve(Collider a, Collider b, Vector3 normal, float depth)
        {
            // Contacts here get no friction and no bounce. Unity's default physic material applies
            // friction.
            Rigidbody ba = a.itsDynamic ? a.itsAnchor : null, bb = b.itsDynamic ? b.itsAnchor : null;
            float ia = ba != null ? ba.InverseMass : 0, ib = bb != null ? bb.InverseMass : 0, sum = ia + ib;
            if (sum <= 0)
                return;
            if (depth > 0)
            {
                if (ba != null)
                    Move(ba, normal * (-depth * ia / sum));
                if (bb != null)
                    Move(bb, normal * (depth * ib / sum));
            }
            Vector3 va = ba != null ? ba.velocity : Vector3.zero, vb = bb != null ? bb.velocity : Vector3.zero;
            float approach = Vector3.Dot(vb - va, normal);
            if (approach >= 0)
                return;
            float j = -approach / sum;
            if (ba != null)
                ba.velocity = Planar(ba, ba.velocity - normal * (j * ia));
            if (bb != null)
                bb.velocity = Planar(bb, bb.velocity + normal * (j * ib));
        }

        private static Vector3 Planar(Rigidbody body, Vector3 v)
        {
            if (body.Frozen(RigidbodyConstraints.FreezePositionZ))
                v.z = 0;
            return v;
        }

        private static void Move(Rigidbody body, Vector3 delta)
        {
            body.transform.position += Planar(body, delta);
        }

        /// <summary>
        /// Only OnCollisionEnter is sent. This stub never sends OnCollisionStay, OnCollisionExit or
        /// any trigger messages, all of which Unity sends.
        /// </summary>
        private static void SendEntered()
        {
            foreach ((Collider a, Collider b, Vector3 point) in itsEntered)
            {
                ContactPoint[] contacts = { new ContactPoint { itsPoint = point } };
                Tell(a, b, contacts);
                Tell(b, a, contacts);
            }
            itsEntered.Clear();
        }

        // OnCollisionEnter goes to the collider's object and to its body's object.
        private static void Tell(Collider self, Collider other, ContactPoint[] contacts)
        {
            Vector3 mine = self.itsBody != null ? self.itsBody.itsContactVelocity : Vector3.zero;
            Vector3 theirs = other.itsBody != null ? other.itsBody.itsContactVelocity : Vector3.zero;
            Collision collision = new Collision
            {
                itsGameObject = other.itsGameObject,
                itsRigidbody = other.itsBody,
                itsTransform = other.itsBody != null ? other.itsBody.transform : other.transform,
                itsRelativeVelocity = mine - theirs,
                itsContacts = (ContactPoint[])contacts.Clone(),
            };
            GameObject go = self.itsGameObject;
            if (go.IsAlive)
                Messages.Send(go, "OnCollisionEnter", collision);
            if (self.itsBody != null && self.itsBody.itsGameObject != go && self.itsBody.itsGameObject.IsAlive)
                Messages.Send(self.itsBody.itsGameObject, "OnCollisionEnter", collision);
        }
    }
}
