// Stand-in for Unity's physics (engine; not rebuilt): UnityEngine.Collider, BoxCollider, CapsuleCollider, Rigidbody,
// ForceMode, Collision, Physics, Ray, RaycastHit, HingeJoint and JointSpring. Plain: Physics.Simulate (called by the
// engine each frame) moves rigidbodies by their velocity (and gravity) and sends OnTrigger*/OnCollision* messages for
// overlapping collider boxes, by Unity's rules; there is no collision response and joints only hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // An oriented box in world space (colliders, renderers).
    internal struct Box
    {
        public Vector3 center;
        public Vector3 axisX;
        public Vector3 axisY;
        public Vector3 axisZ;
        public Vector3 half;

        // The local box (center, size) of a transform, placed by its position, rotation and lossy scale.
        public static Box Of(Transform t, Vector3 localCenter, Vector3 localSize)
        {
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            Box b = new Box();
            b.center = t.TransformPoint(localCenter);
            b.axisX = r * Vector3.right;
            b.axisY = r * Vector3.up;
            b.axisZ = r * Vector3.forward;
            b.half = new Vector3(Math.Abs(localSize.x * s.x), Math.Abs(localSize.y * s.y), Math.Abs(localSize.z * s.z)) / 2f;
            return b;
        }

        public Vector3 Axis(int i)
        {
            return i == 0 ? axisX : i == 1 ? axisY : axisZ;
        }

        public Vector3[] Corners()
        {
            Vector3[] corners = new Vector3[8];
            int n = 0;
            for (int i = -1; i <= 1; i += 2)
            {
                for (int j = -1; j <= 1; j += 2)
                {
                    for (int k = -1; k <= 1; k += 2)
                    {
                        corners[n++] = center + axisX * (half.x * i) + axisY * (half.y * j) + axisZ * (half.z * k);
                    }
                }
            }
            return corners;
        }

        float Radius(Vector3 axis)
        {
            return half.x * Math.Abs(Vector3.Dot(axisX, axis)) + half.y * Math.Abs(Vector3.Dot(axisY, axis)) + half.z * Math.Abs(Vector3.Dot(axisZ, axis));
        }

        // Separating-axis test of two oriented boxes (touching faces do not count).
        public bool Overlaps(Box o)
        {
            Vector3 d = o.center - center;
            for (int i = 0; i < 15; i++)
            {
                Vector3 axis;
                if (i < 3)
                {
                    axis = Axis(i);
                }
                else if (i < 6)
                {
                    axis = o.Axis(i - 3);
                }
                else
                {
                    axis = Vector3.Cross(Axis((i - 6) / 3), o.Axis((i - 6) % 3));
                    if (axis.sqrMagnitude < 1e-8f)
                    {
                        continue;
                    }
                }
                if (Math.Abs(Vector3.Dot(d, axis)) >= Radius(axis) + o.Radius(axis))
                {
                    return false;
                }
            }
            return true;
        }

        public bool Contains(Vector3 p)
        {
            Vector3 d = p - center;
            return Math.Abs(Vector3.Dot(d, axisX)) <= half.x && Math.Abs(Vector3.Dot(d, axisY)) <= half.y && Math.Abs(Vector3.Dot(d, axisZ)) <= half.z;
        }

        // Slab test in the box's frame; gives the entry distance.
        public bool Raycast(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            Vector3 d = origin - center;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = Axis(i);
                float h = half[i];
                float o = Vector3.Dot(d, axis);
                float v = Vector3.Dot(direction, axis);
                if (Math.Abs(v) < 1e-9f)
                {
                    if (o < -h || o > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h - o) / v;
                float t2 = (h - o) / v;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (tMin < 0f)
            {
                return false;
            }
            distance = tMin;
            return true;
        }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest one above it.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        // A unit box around the transform; the shaped colliders override it.
        internal virtual Box WorldBox()
        {
            return Box.Of(transform, Vector3.zero, Vector3.one);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Box WorldBox()
        {
            return Box.Of(transform, center, size);
        }
    }

    // Treated as its bounding box: radius across, height along its direction (0 = x, 1 = y, 2 = z).
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override Box WorldBox()
        {
            Vector3 size = Vector3.one * (radius * 2f);
            size[direction] = Math.Max(height, radius * 2f);
            return Box.Of(transform, center, size);
        }
    }

    /// <summary>
    /// Unity has four modes: Impulse (1) and Acceleration (5) are missing here, so code that uses
    /// them will not compile against this stub.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        // Accumulated since the last step: forces act over the step, velocity changes at once (unit mass and inertia).
        Vector3 m_Acceleration;
        Vector3 m_VelocityChange;
        Vector3 m_AngularAcceleration;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z), ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.VelocityChange)
            {
                m_VelocityChange += force;
            }
            else
            {
                m_Acceleration += force;
            }
        }

        // Torque changes angular velocity (radians per second) over the step.
        public void AddTorque(Vector3 torque)
        {
            m_AngularAcceleration += torque;
        }

        internal void Step(float dt)
        {
            if (isKinematic)
            {
                m_Acceleration = Vector3.zero;
                m_VelocityChange = Vector3.zero;
                m_AngularAcceleration = Vector3.zero;
                return;
            }
            // Unity also damps velocity by drag and angular velocity by angularDrag (0 and 0.05 by
            // default). This stub has neither, so a spinning body keeps its angular velocity until
            // a torque changes it.
            Vector3 v = velocity + m_VelocityChange + m_Acceleration * dt;
            if (useGravity)
            {
                v += Physics.gravity * dt;
            }
            velocity = v;
            angularVelocity += m_AngularAcceleration * dt;
            m_Acceleration = Vector3.zero;
            m_VelocityChange = Vector3.zero;
            m_AngularAcceleration = Vector3.zero;
            transform.position += velocity * dt;
            Vector3 w = angularVelocity;
            float speed = w.magnitude;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
            }
        }
    }

    // What the other side of a contact looks like to a receiver.
    public class Collision
    {
        /// <summary>
        /// Offers only transform and gameObject. Unity's contacts, relativeVelocity, collider and
        /// rigidbody members are absent.
        /// </summary>
        readonly Collider m_Collider;
        readonly Rigidbody m_Rigidbody;

        internal Collision(Collider other, Rigidbody otherBody)
        {
            m_Collider = other;
            m_Rigidbody = otherBody;
        }

        public Transform transform
        {
            get { return m_Rigidbody ? m_Rigidbody.transform : m_Collider.transform; }
        }

        public GameObject gameObject
        {
            get { return m_Rigidbody ? m_Rigidbody.gameObject : m_Collider.gameObject; }
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    /// <summary>
    /// Only point, rigidbody and transform are kept. Unity's distance, normal and collider members
    /// are absent.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;

        public Vector3 point
        {
            get { return m_Point; }
        }

        public Rigidbody rigidbody
        {
            get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                return rb ? rb.transform : m_Collider != null ? m_Collider.transform : null;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Pairs touching at the last step, and whether they were a trigger pair.
        static Dictionary<ColliderPair, bool> s_Touching = new Dictionary<ColliderPair, bool>();

        struct ColliderPair : IEquatable<ColliderPair>
        {
            public readonly Collider a;
            public readonly Collider b;

            public ColliderPair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(ColliderPair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

            public override bool Equals(object obj)
            {
                return obj is ColliderPair && Equals((ColliderPair)obj);
            }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
            }
        }

        struct Message
        {
            public GameObject target;
            public string method;
            public object argument;
        }

        static bool Live(Collider c)
        {
            return c && c.enabled && c.gameObject.activeInHierarchy;
        }

        // Engine hook (not Unity API): one physics step of dt seconds.
        public static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                rb.Step(dt);
            }

            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            List<Box> boxes = new List<Box>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled)
                {
                    colliders.Add(c);
                    bodies.Add(c.attachedRigidbody);
                    boxes.Add(c.WorldBox());
                }
            }

            Dictionary<ColliderPair, bool> touching = new Dictionary<ColliderPair, bool>();
            List<Message> messages = new List<Message>();
            // Each pair once, and only pairs with a body on at least one side.
            for (int i = 0; i < colliders.Count; i++)
            {
                Rigidbody ra = bodies[i];
                if (!ra)
                {
                    continue;
                }
                for (int j = 0; j < colliders.Count; j++)
                {
                    Rigidbody rb = bodies[j];
                    if (j == i || (rb && (j < i || ReferenceEquals(ra, rb))))
                    {
                        continue;
                    }
                    bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                    // Contacts need a moving (non-kinematic) body; triggers any body.
                    if (!trigger && ra.isKinematic && (!rb || rb.isKinematic))
                    {
                        continue;
                    }
                    if (!boxes[i].Overlaps(boxes[j]))
                    {
                        continue;
                    }
                    ColliderPair pair = new ColliderPair(colliders[i], colliders[j]);
                    touching[pair] = trigger;
                    bool wasTrigger;
                    bool was = s_Touching.TryGetValue(pair, out wasTrigger) && wasTrigger == trigger;
                    if (was)
                    {
                        s_Touching.Remove(pair);
                    }
                    string phase = was ? "Stay" : "Enter";
                    AddMessages(messages, colliders[i], ra, colliders[j], rb, trigger, phase);
                }
            }
            // Pairs no longer touching exit; a collider that was disabled, deactivated or destroyed leaves silently.
            foreach (KeyValuePair<ColliderPair, bool> old in s_Touching)
            {
                Collider a = old.Key.a;
                Collider b = old.Key.b;
                if (Live(a) && Live(b))
                {
                    AddMessages(messages, a, a.attachedRigidbody, b, b.attachedRigidbody, old.Value, "Exit");
                }
            }
            s_Touching = touching;

            foreach (Message m in messages)
            {
                if (m.target && m.target.activeInHierarchy)
                {
                    m.target.SendMessage(m.method, m.argument);
                }
            }
        }

        static void AddMessages(List<Message> messages, Collider a, Rigidbody ra, Collider b, Rigidbody rb, bool trigger, string phase)
        {
            if (trigger)
            {
                AddTo(messages, a, ra, "OnTrigger" + phase, b);
                AddTo(messages, b, rb, "OnTrigger" + phase, a);
            }
            else
            {
                AddTo(messages, a, ra, "OnCollision" + phase, new Collision(b, rb));
                AddTo(messages, b, rb, "OnCollision" + phase, new Collision(a, ra));
            }
        }

        // To the collider's object, and to its rigidbody's object when that is another one (compound colliders).
        static void AddTo(List<Message> messages, Collider c, Rigidbody body, string method, object argument)
        {
            messages.Add(new Message { target = c.gameObject, method = method, argument = argument });
            if (body && !ReferenceEquals(body.gameObject, c.gameObject))
            {
                messages.Add(new Message { target = body.gameObject, method = method, argument = argument });
            }
        }

        // Nearest enabled collider box on an active object along the ray, within maxDistance; boxes holding the origin
        // are not hit (as Unity).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // Unity has overloads that take a layer mask and a trigger setting. This single
            // overload checks no layers and hits trigger colliders too, as Unity does by default.
            hitInfo = new RaycastHit();
            Vector3 origin = ray.origin;
            Vector3 dir = ray.direction;
            if (dir == Vector3.zero)
            {
                return false;
            }
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled)
                {
                    continue;
                }
                Box box = c.WorldBox();
                if (box.Contains(origin))
                {
                    continue;
                }
                float distance;
                if (box.Raycast(origin, dir, out distance) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo.m_Collider = c;
                    hitInfo.m_Point = origin + dir * distance;
                }
            }
            return found;
        }

        internal static void ResetState()
        {
            s_Touching = new Dictionary<ColliderPair, bool>();
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    // Holds its settings; the hinge does not move anything.
    public class HingeJoint : Component
    {
        public JointSpring spring { get; set; }
        public bool useSpring { get; set; }
        public bool useLimits { get; set; }
    }
}
