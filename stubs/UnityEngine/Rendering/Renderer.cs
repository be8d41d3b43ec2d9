// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer, LineRenderer and Light (engine not available
// here): enabled/visible state, per-renderer material copies, bounds from the transform, line positions.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        // Materials this renderer copied for itself; a copy of the object starts with none.
        readonly HashSet<Material> own = new HashSet<Material>(ReferenceEqualityComparer.Instance);

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }

        /// <summary>Centred on the transform, sized by its lossy scale.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Vector3 ps = t.localScale;
                    s = new Vector3(s.x * ps.x, s.y * ps.y, s.z * ps.z);
                }
                s = new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z));
                return new Bounds(transform.position, s);
            }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] list = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                list[0] = value;
                m_Materials = list;
            }
        }

        /// <summary>The renderer's own copy of its first material, made on first access.</summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    Material blank = new Material((Shader)null);
                    own.Add(blank);
                    m_Materials = new Material[] { blank };
                }
                return materials[0];
            }
            set { sharedMaterial = value; }
        }

        /// <summary>A new array holding the renderer's own copies of all its materials.</summary>
        public Material[] materials
        {
            get
            {
                Material[] list = (Material[])m_Materials.Clone();
                for (int i = 0; i < list.Length; i++)
                {
                    if (list[i] != null && !own.Contains(list[i]))
                    {
                        list[i] = new Material(list[i]);
                        list[i].name = m_Materials[i].name + " (Instance)";
                        own.Add(list[i]);
                    }
                }
                m_Materials = list;
                return (Material[])list.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds");
                return;
            }
            Vector3[] list = (Vector3[])m_Positions.Clone();
            list[index] = position;
            m_Positions = list;
        }
    }

    public class Light : Behaviour
    {
    }
}
