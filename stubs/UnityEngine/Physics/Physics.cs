// Stand-in for Unity's UnityEngine.Physics (engine not available here): ray, sphere-cast and overlap queries against
// the enabled colliders of active live objects (boxes and spheres, see Colliders.cs), nearest hit first, triggers
// included as in Unity's default; a collider the query starts inside is not hit. RunFixedStep finds trigger overlaps
// after each fixed step and sends OnTriggerEnter/Stay/Exit(Collider).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Physics
    {
        private const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// Every ray and overlap test here uses Half as half extents along the world axes, so boxes
        /// behave as axis-aligned. Unity tests a rotated BoxCollider in its own orientation.
        /// </summary>
        internal struct Shape
        {
            public Collider Collider;
            public bool IsSphere;
            public Vector3 Center;
            public Vector3 Half;
            public float Radius;

            public static Shape Sphere(Collider c, Vector3 center, float radius)
            {
                return new Shape { Collider = c, IsSphere = true, Center = center, Radius = radius, Half = new Vector3(radius, radius, radius) };
            }

            public static Shape Box(Collider c, Vector3 center, Vector3 half)
            {
                return new Shape { Collider = c, Center = center, Half = half };
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Shape s in Gather(layerMask))
            {
                if (Overlaps(s, Shape.Sphere(null, position, radius)))
                {
                    found.Add(s.Collider);
                }
            }
            return found.ToArray();
        }

        /// <summary>Casts a ray (radius 0) or a sphere: each shape is grown by the radius and hit by the centre ray.</summary>
        private static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            if (direction.sqrMagnitude < 1e-12f)
            {
                return false;
            }
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool any = false;
            foreach (Shape s in Gather(layerMask))
            {
                float t;
                Vector3 n;
                // A box is grown by the radius on every side into a larger box with square edges
                // and corners. Unity sweeps the sphere against the real shape, so near a box
                // corner this cast can hit where Unity misses, or report a shorter distance.
                bool hit = s.IsSphere
                    ? RaySphere(origin, dir, s.Center, s.Radius + radius, out t, out n)
                    : RayBox(origin, dir, s.Center - s.Half - Vector3.one * radius, s.Center + s.Half + Vector3.one * radius, out t, out n);
                if (hit && t <= best)
                {
                    best = t;
                    any = true;
                    hitInfo = new RaycastHit(s.Collider, origin + dir * t - n * radius, n, t);
                }
            }
            return any;
        }

        private static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 n)
        {
            t = 0f;
            n = Vector3.zero;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d);
            float cc = oc.sqrMagnitude - r * r;
            float disc = b * b - cc;
            if (cc <= 0f || b > 0f || disc < 0f)
            {
                return false;
            }
            t = -b - (float)System.Math.Sqrt(disc);
            n = (o + d * t - c).normalized;
            return true;
        }

        private static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 n)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = 0;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = Get(o, i), di = Get(d, i), lo = Get(min, i), hi = Get(max, i);
                if (System.Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi)
                    {
                        tMin = float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    sign = di > 0f ? -1f : 1f;
                }
                tMax = System.Math.Min(tMax, t2);
            }
            t = tMin;
            n = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            // A start inside the box (tMin < 0) is no hit, as in Unity.
            return tMin >= 0f && tMin <= tMax && !float.IsInfinity(tMin);
        }

        private static float Get(Vector3 v, int i)
        {
            return i == 0 ? v.x : (i == 1 ? v.y : v.z);
        }

        private static bool Overlaps(Shape a, Shape b)
        {
            if (a.IsSphere && b.IsSphere)
            {
                float r = a.Radius + b.Radius;
                return (a.Center - b.Center).sqrMagnitude <= r * r;
            }
            if (!a.IsSphere && !b.IsSphere)
            {
                Vector3 d = a.Center - b.Center;
                return System.Math.Abs(d.x) <= a.Half.x + b.Half.x && System.Math.Abs(d.y) <= a.Half.y + b.Half.y
                    && System.Math.Abs(d.z) <= a.Half.z + b.Half.z;
            }
            Shape box = a.IsSphere ? b : a, sphere = a.IsSphere ? a : b;
            Vector3 lo = box.Center - box.Half, hi = box.Center + box.Half, p = sphere.Center;
            Vector3 closest = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
            return (closest - p).sqrMagnitude <= sphere.Radius * sphere.Radius;
        }

        /// <summary>The shapes of enabled colliders on active live objects whose layer is in the mask.</summary>
        private static List<Shape> Gather(int layerMask)
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Component comp in Host.comps)
            {
                Collider c = comp as Collider;
                if (c == null || !c.enabled)
                {
                    continue;
                }
                GameObject go = c.gameObject;
                if (go.Live && ((1 << go.layer) & layerMask) != 0 && go.activeInHierarchy)
                {
                    shapes.Add(c.GetShape());
                }
            }
            return shapes;
        }

        // ---- trigger messages -------------------------------------------------------------------------------------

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

        private static HashSet<(Collider, Collider)> s_Inside = new HashSet<(Collider, Collider)>(new PairComparer());

        private static void HostReset()
        {
            s_Inside.Clear();
        }

        /// <summary>Called by the core's frame loop after each fixed step's FixedUpdate calls.</summary>
        internal static void RunFixedStep()
        {
            // All layers are gathered and every pair is tested, with no layer collision matrix.
            // Unity drops trigger messages between layers that are set not to collide.
            List<Shape> shapes = Gather(~0);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(new PairComparer());
            List<(string, Collider, Collider)> events = new List<(string, Collider, Collider)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Collider a = shapes[i].Collider, b = shapes[j].Collider;
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Overlaps(shapes[i], shapes[j]))
                    {
                        continue;
                    }
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ReferenceEquals(ra, rb))
                    {
                        continue;
                    }
                    (Collider, Collider) key = s_Inside.Contains((b, a)) ? (b, a) : (a, b);
                    now.Add(key);
                    events.Add((s_Inside.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter", key.Item1, key.Item2));
                }
            }
            foreach ((Collider, Collider) pair in s_Inside)
            {
                // A pair whose collider got disabled, deactivated or destroyed ends without a message.
                if (!now.Contains(pair) && Usable(pair.Item1) && Usable(pair.Item2))
                {
                    events.Add(("OnTriggerExit", pair.Item1, pair.Item2));
                }
            }
            s_Inside = now;
            foreach ((string message, Collider a, Collider b) in events)
            {
                Send(a, message, b);
                Send(b, message, a);
            }
        }

        private static bool Usable(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        /// <summary>To every script (disabled ones too) on the collider's object and on its Rigidbody's object.</summary>
        private static void Send(Collider self, string message, Collider other)
        {
            if (self == null || other == null)
            {
                return;
            }
            Rigidbody body = self.attachedRigidbody;
            GameObject first = self.gameObject;
            GameObject second = body != null && body.gameObject != first ? body.gameObject : null;
            foreach (GameObject go in new[] { first, second })
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                {
                    if (script != null)
                    {
                        Host.InvokeMessage(script, message, new object[] { other });
                    }
                }
            }
        }
    }
}
