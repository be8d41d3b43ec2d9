// Stand-in for Unity's UnityEngine.Collider, SphereCollider, CapsuleCollider, BoxCollider, Rigidbody and RaycastHit
// (engine not available here): colliders are axis-aligned boxes or spheres taken from the transform's world position
// (+center) and lossy scale; rotation only turns the center offset. A Rigidbody only marks its object as moving.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// <summary>The Rigidbody on this object or the nearest parent that has one; null when none.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Physics.Shape s = GetShape();
                return new Bounds(s.Center, s.Half * 2f);
            }
        }

        /// <summary>The collider's world shape; a plain Collider is a point.</summary>
        internal virtual Physics.Shape GetShape()
        {
            return Physics.Shape.Box(this, transform.position, Vector3.zero);
        }

        internal Vector3 WorldCenter(Vector3 center)
        {
            Vector3 position = transform.position;
            return center == Vector3.zero ? position : position + transform.TransformDirection(Vector3.Scale(center, LossyScale()));
        }

        /// <summary>Product of the local scales up the parent chain (rotations ignored), as magnitudes.</summary>
        internal Vector3 LossyScale()
        {
            Vector3 s = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent)
            {
                s = Vector3.Scale(s, t.localScale);
            }
            return new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z));
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField]
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override Physics.Shape GetShape()
        {
            Vector3 s = LossyScale();
            float r = m_Radius * System.Math.Max(s.x, System.Math.Max(s.y, s.z));
            return Physics.Shape.Sphere(this, WorldCenter(Vector3.zero), r);
        }
    }

    /// <summary>Upright (Y axis) capsule, taken as the box around it.</summary>
    public class CapsuleCollider : Collider
    {
        [SerializeField]
        private float m_Radius = 0.5f;
        [SerializeField]
        private float m_Height = 2f;
        [SerializeField]
        private Vector3 m_Center;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        internal override Physics.Shape GetShape()
        {
            Vector3 s = LossyScale();
            float r = m_Radius * System.Math.Max(s.x, s.z);
            float h = System.Math.Max(m_Height * 0.5f * s.y, r);
            return Physics.Shape.Box(this, WorldCenter(m_Center), new Vector3(r, h, r));
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Size = Vector3.one;
        [SerializeField]
        private Vector3 m_Center;

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        internal override Physics.Shape GetShape()
        {
            Vector3 half = Vector3.Scale(m_Size, LossyScale()) * 0.5f;
            half = new Vector3(System.Math.Abs(half.x), System.Math.Abs(half.y), System.Math.Abs(half.z));
            return Physics.Shape.Box(this, WorldCenter(m_Center), half);
        }
    }

    /// <summary>Not simulated (no gravity or forces); it makes its colliders able to raise trigger messages.</summary>
    public class Rigidbody : Component
    {
        [SerializeField]
        private bool m_IsKinematic;

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }
    }

    public struct RaycastHit
    {
        private Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
    }
}
