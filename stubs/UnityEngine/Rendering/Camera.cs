// Stand-in for Unity's UnityEngine.Camera and GeometryUtility (engine not available here): a camera's
// settings, a count of explicit Render() calls, and real view-frustum maths.
namespace UnityEngine
{
    [System.Flags]
    public enum DepthTextureMode
    {
        Depth = 1
    }

    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_Aspect = 16f / 9f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] DepthTextureMode m_DepthTextureMode;
        [SerializeField] Color m_BackgroundColor;
        [SerializeField] float[] m_LayerCullDistances = new float[32];
        [SerializeField] RenderTexture m_TargetTexture;

        /// <summary>The first enabled camera on an active live object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.LiveObjects)
                {
                    if (!go.activeInHierarchy || !go.CompareTag("MainCamera"))
                    {
                        continue;
                    }
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        /// <summary>
        /// Aspect, near and far planes are read-only here and keep their serialized values (16:9,
        /// 0.3, 1000 by default). Unity's Camera has setters for all three, and its aspect follows
        /// the screen or target texture unless set.
        /// </summary>
        public float aspect { get { return m_Aspect; } }
        public float nearClipPlane { get { return m_NearClipPlane; } }
        public float farClipPlane { get { return m_FarClipPlane; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public DepthTextureMode depthTextureMode { get { return m_DepthTextureMode; } set { m_DepthTextureMode = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        public float[] layerCullDistances
        {
            get { return (float[])m_LayerCullDistances.Clone(); }
            set { m_LayerCullDistances = (float[])value.Clone(); }
        }

        /// <summary>Stand-in helper: how many times Render() was called on this camera.</summary>
        public int RenderCount { get; private set; }

        /// <summary>Stand-in helper: the culling mask used by the last Render() call.</summary>
        public int LastRenderedMask { get; private set; }

        public void Render()
        {
            RenderCount++;
            LastRenderedMask = m_CullingMask;
            if (m_TargetTexture != null)
            {
                m_TargetTexture.RenderCount++;
            }
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes, normals pointing into the frustum.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position;
            Vector3 f = t.forward;
            Vector3 u = t.up;
            Vector3 r = t.TransformDirection(new Vector3(1f, 0f, 0f));
            float tanV = (float)System.Math.Tan(camera.fieldOfView * 0.5 * System.Math.PI / 180.0);
            float tanH = tanV * camera.aspect;
            return new Plane[]
            {
                new Plane(Cross(u, f - r * tanH), p),
                new Plane(Cross(f + r * tanH, u), p),
                new Plane(Cross(f - u * tanV, r), p),
                new Plane(Cross(r, f + u * tanV), p),
                new Plane(f, p + f * camera.nearClipPlane),
                new Plane(-f, p + f * camera.farClipPlane)
            };
        }

        /// <summary>False when the box lies wholly on the outer side of any plane.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center;
            Vector3 e = bounds.extents;
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                float reach = e.x * System.Math.Abs(n.x) + e.y * System.Math.Abs(n.y) + e.z * System.Math.Abs(n.z);
                float distance = n.x * c.x + n.y * c.y + n.z * c.z + plane.distance;
                if (distance + reach < 0f)
                {
                    return false;
                }
            }
            return true;
        }

        static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }
}
