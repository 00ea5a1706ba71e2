// Stand-in for Unity's trigger physics: UnityEngine.Collider, BoxCollider, SphereCollider and Rigidbody, and
// the per-frame trigger test (OnTriggerEnter on first overlap, OnTriggerExit on separation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_enabled = true;
        [SerializeField] bool m_isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

        // The Rigidbody on this object or the nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    Rigidbody rb = t.go.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool Live { get { return !destroyed && m_enabled && go.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_center = Vector3.zero;
        [SerializeField] Vector3 m_size = Vector3.one;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public Vector3 size { get { return m_size; } set { m_size = value; } }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_center = Vector3.zero;
        [SerializeField] float m_radius = 0.5f;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public float radius { get { return m_radius; } set { m_radius = value; } }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Both fields are only stored and nothing here moves a body, while Unity applies gravity
        /// and forces to non-kinematic bodies.
        /// </summary>
        public bool isKinematic;
        public bool useGravity = true;
    }

    internal static class Triggers
    {
        struct Pair
        {
            public Collider a, b;
        }

        static List<Pair> touching = new List<Pair>();

        internal static void Clear() { touching.Clear(); }

        internal static void Check()
        {
            List<Collider> live = Engine.colliders.FindAll(c => c.Live);
            List<Pair> now = new List<Pair>();
            HashSet<long> seen = new HashSet<long>();
            foreach (Collider a in live)
            {
                Rigidbody ra = a.attachedRigidbody;
                if (ra == null) continue;
                foreach (Collider b in live)
                {
                    // A pair is formed only when b is a trigger and a has a Rigidbody; Unity also
                    // sends trigger messages when the Rigidbody's own collider is the trigger and
                    // the other is a plain collider without a Rigidbody.
                    if (ReferenceEquals(a, b) || !b.isTrigger) continue;
                    if (ra == b.attachedRigidbody) continue;
                    int lo = Math.Min(a.instanceId, b.instanceId), hi = Math.Max(a.instanceId, b.instanceId);
                    if (!seen.Add(((long)lo << 32) | (uint)hi)) continue;
                    if (Overlap(a, b)) now.Add(new Pair { a = a, b = b });
                }
            }
            List<Pair> before = touching;
            touching = now;
            foreach (Pair p in before)
                if (!Contains(now, p)) Send(p, "OnTriggerExit");
            // Only Enter and Exit are sent here; Unity also sends OnTriggerStay to each pair that
            // keeps touching, on every physics step.
            foreach (Pair p in now)
                if (!Contains(before, p)) Send(p, "OnTriggerEnter");
        }

        static bool Contains(List<Pair> list, Pair p)
        {
            foreach (Pair q in list)
                if ((ReferenceEquals(q.a, p.a) && ReferenceEquals(q.b, p.b)) || (ReferenceEquals(q.a, p.b) && ReferenceEquals(q.b, p.a)))
                    return true;
            return false;
        }

        static void Send(Pair p, string message)
        {
            SendTo(p.a, p.b, message);
            SendTo(p.b, p.a, message);
        }

        // To the collider's object, and to its Rigidbody's object when that is another one.
        static void SendTo(Collider self, Collider other, string message)
        {
            if ((object)self.go == null) return;
            Engine.Notify(self.go, message, other);
            Rigidbody rb = self.destroyed ? null : self.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.go, self.go)) Engine.Notify(rb.go, message, other);
        }

        // ---- geometry ----

        struct Box
        {
            public Vector3 c;
            public Vector3[] axes;
            public float[] half;
        }

        static Box ToBox(BoxCollider b)
        {
            Transform t = b.transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            return new Box
            {
                c = t.TransformPoint(b.center),
                axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
                half = new[] { Math.Abs(b.size.x * s.x) * 0.5f, Math.Abs(b.size.y * s.y) * 0.5f, Math.Abs(b.size.z * s.z) * 0.5f }
            };
        }

        static void ToSphere(SphereCollider sc, out Vector3 c, out float r)
        {
            Transform t = sc.transform;
            Vector3 s = t.lossyScale;
            c = t.TransformPoint(sc.center);
            r = sc.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider && b is SphereCollider)
            {
                Vector3 ca, cb; float ra, rb;
                ToSphere((SphereCollider)a, out ca, out ra);
                ToSphere((SphereCollider)b, out cb, out rb);
                return (ca - cb).sqrMagnitude < (ra + rb) * (ra + rb);
            }
            if (a is SphereCollider && b is BoxCollider) return SphereBox((SphereCollider)a, ToBox((BoxCollider)b));
            if (a is BoxCollider && b is SphereCollider) return SphereBox((SphereCollider)b, ToBox((BoxCollider)a));
            if (a is BoxCollider && b is BoxCollider) return BoxBox(ToBox((BoxCollider)a), ToBox((BoxCollider)b));
            return false;
        }

        static bool SphereBox(SphereCollider s, Box box)
        {
            Vector3 c; float r;
            ToSphere(s, out c, out r);
            Vector3 d = c - box.c;
            Vector3 closest = box.c;
            for (int i = 0; i < 3; i++)
            {
                float dist = Mathf.Clamp(Vector3.Dot(d, box.axes[i]), -box.half[i], box.half[i]);
                closest += box.axes[i] * dist;
            }
            return (c - closest).sqrMagnitude < r * r;
        }

        // Separating axis test of two oriented boxes.
        static bool BoxBox(Box a, Box b)
        {
            List<Vector3> axes = new List<Vector3>(a.axes);
            axes.AddRange(b.axes);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Vector3 x = Vector3.Cross(a.axes[i], b.axes[j]);
                    if (x.sqrMagnitude > 1e-6f) axes.Add(x.normalized);
                }
            Vector3 d = b.c - a.c;
            foreach (Vector3 axis in axes)
            {
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += a.half[i] * Math.Abs(Vector3.Dot(a.axes[i], axis));
                    rb += b.half[i] * Math.Abs(Vector3.Dot(b.axes[i], axis));
                }
                if (Math.Abs(Vector3.Dot(d, axis)) >= ra + rb) return false;
            }
            return true;
        }
    }
}
