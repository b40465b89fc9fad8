// Stand-in for Unity's physics (no engine here): sphere and world-aligned box colliders on the ground plane, rigidbodies that slide and stop, contact messages.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        internal float m_Pushed;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Rigidbody Body
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                    t = t.parent;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
        public Vector3 center;

        internal Vector3 WorldHalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(System.Math.Abs(size.x * s.x) * 0.5f, System.Math.Abs(size.y * s.y) * 0.5f, System.Math.Abs(size.z * s.z) * 0.5f);
            }
        }
    }

    public struct ContactPoint
    {
        private Vector3 m_Normal;
        private Vector3 m_Point;
        private Collider m_OtherCollider;

        internal ContactPoint(Vector3 normal, Vector3 point, Collider otherCollider)
        {
            m_Normal = normal;
            m_Point = point;
            m_OtherCollider = otherCollider;
        }

        public Vector3 normal { get { return m_Normal; } }
        public Vector3 point { get { return m_Point; } }
        public Collider otherCollider { get { return m_OtherCollider; } }
    }

    public class Collision
    {
        private readonly ContactPoint[] m_Contacts;

        internal Collision(ContactPoint contact)
        {
            m_Contacts = new[] { contact };
        }

        public Collider collider { get { return m_Contacts[0].otherCollider; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
    }

    internal static class PhysicsWorld
    {
        private const float k_ContactOffset = 0.01f;
        private const float k_Margin = 1f;
        private const float k_Friction = 2f;
        private const float k_Braking = 1f;

        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b)
            {
                return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        private struct Contact
        {
            public Collider a;
            public Collider b;
            public Vector3 normal;
            public Vector3 point;
            public bool trigger;
        }

        // A collider's world shape, worked out once a step; a sphere keeps its radius in every component of half.
        private sealed class Shape
        {
            public int index;
            public Collider collider;
            public Rigidbody body;
            public bool sphere;
            public Vector3 local;
            public Vector3 half;
            public Vector3 center;
            public int version = -1;

            // Pushes move their bodies' shapes: look again after one.
            public void Place()
            {
                if (version != s_Version)
                {
                    center = collider.transform.TransformPoint(local);
                    version = s_Version;
                }
            }
        }

        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>(new PairComparer());
        private static int s_Version;
        private static bool s_TestAll;

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Shape> shapes = new List<Shape>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in Engine.Objects)
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    Collider collider = c as Collider;
                    SphereCollider sphere = c as SphereCollider;
                    BoxCollider box = c as BoxCollider;
                    if (c is Rigidbody)
                    {
                        bodies.Add((Rigidbody)c);
                    }
                    else if (collider != null && collider.enabled && (sphere != null || box != null))
                    {
                        float r = sphere != null ? sphere.WorldRadius : 0f;
                        shapes.Add(new Shape { index = shapes.Count, collider = collider, body = collider.Body, sphere = sphere != null,
                            local = sphere != null ? sphere.center : box.center, half = sphere != null ? new Vector3(r, r, r) : box.WorldHalfSize });
                    }
                }
            }

            foreach (Rigidbody body in bodies)
            {
                body.m_Pushed = 0f;
                Move(body, dt);
            }

            // Broad phase: sweep along x for the pairs with a body that could touch, even after pushes of up to k_Margin per body.
            int n = shapes.Count;
            foreach (Shape s in shapes)
            {
                s.Place();
            }
            Shape[] sorted = shapes.ToArray();
            System.Array.Sort(sorted, (p, q) => (p.center.x - p.half.x).CompareTo(q.center.x - q.half.x));
            float reach = 2f * (k_ContactOffset + k_Margin);
            List<long> pairs = new List<long>();
            for (int k = 0; k < n; k++)
            {
                Shape a = sorted[k];
                for (int m = k + 1; m < n && sorted[m].center.x - sorted[m].half.x <= a.center.x + a.half.x + reach; m++)
                {
                    Shape b = sorted[m];
                    if ((a.body != null || b.body != null) && System.Math.Abs(a.center.z - b.center.z) <= a.half.z + b.half.z + reach
                        && System.Math.Abs(a.center.y - b.center.y) <= a.half.y + b.half.y + reach)
                    {
                        pairs.Add((long)System.Math.Min(a.index, b.index) * n + System.Math.Max(a.index, b.index));
                    }
                }
            }
            pairs.Sort();

            // Narrow phase in collider order, as before; once a body has been pushed further than k_Margin, every remaining pair.
            List<Contact> contacts = new List<Contact>();
            s_TestAll = false;
            int next = 0;
            for (int i = 0; i < n; i++)
            {
                Shape a = shapes[i];
                for (int j = i + 1; j < n; j++)
                {
                    if (!s_TestAll)
                    {
                        if (next == pairs.Count || pairs[next] / n != i)
                        {
                            break;
                        }
                        j = (int)(pairs[next++] % n);
                    }
                    Shape b = shapes[j];
                    if (a.collider.gameObject == b.collider.gameObject || (a.body == null && b.body == null) || (a.body != null && ReferenceEquals(a.body, b.body)))
                    {
                        continue;
                    }
                    a.Place();
                    b.Place();
                    Vector3 normal;
                    Vector3 point;
                    float depth;
                    if (!Overlap(a, b, out normal, out point, out depth))
                    {
                        continue;
                    }
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    if (!trigger && depth > 0f)
                    {
                        Separate(a.body, b.body, normal, depth);
                    }
                    contacts.Add(new Contact { a = a.collider, b = b.collider, normal = normal, point = point, trigger = trigger });
                }
            }

            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());
            foreach (Contact c in contacts)
            {
                if (!Live(c.a) || !Live(c.b))
                {
                    continue;
                }
                bool stay = s_Touching.Contains((c.a, c.b));
                touching.Add((c.a, c.b));
                if (c.trigger)
                {
                    if (!stay)
                    {
                        Send(c.a, "OnTriggerEnter", c.b);
                        if (Live(c.a) && Live(c.b))
                        {
                            Send(c.b, "OnTriggerEnter", c.a);
                        }
                    }
                    continue;
                }
                string message = stay ? "OnCollisionStay" : "OnCollisionEnter";
                Send(c.a, message, new Collision(new ContactPoint(c.normal, c.point, c.b)));
                if (Live(c.a) && Live(c.b))
                {
                    Send(c.b, message, new Collision(new ContactPoint(new Vector3(0f - c.normal.x, 0f, 0f - c.normal.z), c.point, c.a)));
                }
            }
            s_Touching = touching;
        }

        internal static void Reset()
        {
            s_Touching.Clear();
        }

        private static void Move(Rigidbody body, float dt)
        {
            if (body.isKinematic)
            {
                return;
            }
            Vector3 v = body.velocity;
            if (v.x != 0f || v.z != 0f)
            {
                Vector3 p = body.transform.position;
                body.transform.position = new Vector3(p.x + v.x * dt, p.y, p.z + v.z * dt);
            }
            float speed = (float)System.Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            if (speed == 0f)
            {
                return;
            }
            float slowed = speed - (speed * k_Friction + k_Braking) * dt;
            float f = slowed > 0f ? slowed / speed : 0f;
            body.velocity = new Vector3(v.x * f, v.y * f, v.z * f);
        }

        private static bool Live(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static void Send(Collider c, string message, object arg)
        {
            GameObject target = c.gameObject;
            Rigidbody body = c.Body;
            Engine.SendMessage(target, message, arg);
            if (body != null && body.gameObject != target && Live(c))
            {
                Engine.SendMessage(body.gameObject, message, arg);
            }
        }

        private static bool Dynamic(Rigidbody body)
        {
            return body != null && !body.isKinematic;
        }

        // Pushes the dynamic bodies apart along the flat normal (from b towards a) and stops their approach.
        private static void Separate(Rigidbody bodyA, Rigidbody bodyB, Vector3 normal, float depth)
        {
            bool dynA = Dynamic(bodyA);
            bool dynB = Dynamic(bodyB);
            if (!dynA && !dynB)
            {
                return;
            }
            float shareA = dynA && dynB ? 0.5f : (dynA ? 1f : 0f);
            if (dynA)
            {
                Push(bodyA, normal, depth * shareA);
            }
            if (dynB)
            {
                Push(bodyB, new Vector3(0f - normal.x, 0f, 0f - normal.z), depth * (1f - shareA));
            }
        }

        private static void Push(Rigidbody body, Vector3 normal, float distance)
        {
            body.transform.position = body.transform.position + new Vector3(normal.x * distance, 0f, normal.z * distance);
            s_Version++;
            body.m_Pushed += distance;
            s_TestAll |= body.m_Pushed > k_Margin;
            Vector3 v = body.velocity;
            float into = v.x * normal.x + v.z * normal.z;
            if (into < 0f)
            {
                body.velocity = new Vector3(v.x - normal.x * into, v.y, v.z - normal.z * into);
            }
        }

        // Touching within the contact offset; normal is flat, unit, from b towards a; depth is the flat push that separates them.
        private static bool Overlap(Shape a, Shape b, out Vector3 normal, out Vector3 point, out float depth)
        {
            if (a.sphere && b.sphere)
            {
                return SphereSphere(a.center, a.half.x, b.center, b.half.x, out normal, out point, out depth);
            }
            if (a.sphere)
            {
                return SphereBox(a.center, a.half.x, b.center, b.half, out normal, out point, out depth);
            }
            if (b.sphere)
            {
                bool hit = SphereBox(b.center, b.half.x, a.center, a.half, out normal, out point, out depth);
                normal = new Vector3(0f - normal.x, 0f, 0f - normal.z);
                return hit;
            }
            return BoxBox(a.center, a.half, b.center, b.half, out normal, out point, out depth);
        }

        private static Vector3 Flat(float x, float z, Vector3 fallback)
        {
            float length = (float)System.Math.Sqrt(x * x + z * z);
            if (length < 1e-6f)
            {
                return fallback;
            }
            return new Vector3(x / length, 0f, z / length);
        }

        private static bool SphereSphere(Vector3 ca, float ra, Vector3 cb, float rb, out Vector3 normal, out Vector3 point, out float depth)
        {
            float dx = ca.x - cb.x;
            float dy = ca.y - cb.y;
            float dz = ca.z - cb.z;
            float sum = ra + rb;
            normal = Flat(dx, dz, new Vector3(0f, 0f, 1f));
            float t = sum > 0f ? rb / sum : 0.5f;
            point = new Vector3(cb.x + dx * t, cb.y + dy * t, cb.z + dz * t);
            float reach = sum + k_ContactOffset;
            if (dx * dx + dy * dy + dz * dz >= reach * reach)
            {
                depth = 0f;
                return false;
            }
            float flatNeeded = (float)System.Math.Sqrt(System.Math.Max(0f, sum * sum - dy * dy));
            depth = System.Math.Max(0f, flatNeeded - (float)System.Math.Sqrt(dx * dx + dz * dz));
            return true;
        }

        private static bool SphereBox(Vector3 c, float r, Vector3 bc, Vector3 h, out Vector3 normal, out Vector3 point, out float depth)
        {
            float px = System.Math.Clamp(c.x, bc.x - h.x, bc.x + h.x);
            float py = System.Math.Clamp(c.y, bc.y - h.y, bc.y + h.y);
            float pz = System.Math.Clamp(c.z, bc.z - h.z, bc.z + h.z);
            point = new Vector3(px, py, pz);
            float dx = c.x - px;
            float dy = c.y - py;
            float dz = c.z - pz;
            float reach = r + k_ContactOffset;
            if (dx * dx + dy * dy + dz * dz >= reach * reach)
            {
                normal = new Vector3(0f, 0f, 1f);
                depth = 0f;
                return false;
            }
            if (dx * dx + dz * dz > 1e-12f)
            {
                // Center outside the box's footprint: push out along the flat direction to the nearest point.
                normal = Flat(dx, dz, new Vector3(0f, 0f, 1f));
                float flatNeeded = (float)System.Math.Sqrt(System.Math.Max(0f, r * r - dy * dy));
                depth = System.Math.Max(0f, flatNeeded - (float)System.Math.Sqrt(dx * dx + dz * dz));
                return true;
            }
            // Center inside the footprint: leave by the nearer side, x or z (no push when it only touches from above or below).
            float outX = h.x - System.Math.Abs(c.x - bc.x);
            float outZ = h.z - System.Math.Abs(c.z - bc.z);
            if (outX < outZ)
            {
                normal = new Vector3(c.x >= bc.x ? 1f : -1f, 0f, 0f);
                depth = outX + r;
            }
            else
            {
                normal = new Vector3(0f, 0f, c.z >= bc.z ? 1f : -1f);
                depth = outZ + r;
            }
            if (dy != 0f)
            {
                depth = 0f;
            }
            return true;
        }

        private static bool BoxBox(Vector3 ca, Vector3 ha, Vector3 cb, Vector3 hb, out Vector3 normal, out Vector3 point, out float depth)
        {
            float ox = ha.x + hb.x - System.Math.Abs(ca.x - cb.x);
            float oy = ha.y + hb.y - System.Math.Abs(ca.y - cb.y);
            float oz = ha.z + hb.z - System.Math.Abs(ca.z - cb.z);
            float minX = System.Math.Max(ca.x - ha.x, cb.x - hb.x);
            float maxX = System.Math.Min(ca.x + ha.x, cb.x + hb.x);
            float minY = System.Math.Max(ca.y - ha.y, cb.y - hb.y);
            float maxY = System.Math.Min(ca.y + ha.y, cb.y + hb.y);
            float minZ = System.Math.Max(ca.z - ha.z, cb.z - hb.z);
            float maxZ = System.Math.Min(ca.z + ha.z, cb.z + hb.z);
            point = new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (minZ + maxZ) * 0.5f);
            if (ox <= -k_ContactOffset || oy <= -k_ContactOffset || oz <= -k_ContactOffset)
            {
                normal = new Vector3(0f, 0f, 1f);
                depth = 0f;
                return false;
            }
            if (ox < oz)
            {
                normal = new Vector3(ca.x >= cb.x ? 1f : -1f, 0f, 0f);
                depth = System.Math.Max(0f, ox);
            }
            else
            {
                normal = new Vector3(0f, 0f, ca.z >= cb.z ? 1f : -1f);
                depth = System.Math.Max(0f, oz);
            }
            if (oy < System.Math.Min(ox, oz))
            {
                depth = 0f;
            }
            return true;
        }
    }
}
