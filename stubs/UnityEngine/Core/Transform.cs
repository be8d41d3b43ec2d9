// Stand-in for Unity's UnityEngine.Transform, RectTransform and Space (engine not available here): a parent/child
// hierarchy with local pose; world pose composed through the parents (scale composed component-wise, "lossy").
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self exists here; Unity also has World, which makes Translate and Rotate use world
    /// axes.
    /// </summary>
    public enum Space
    {
        Self = 1,
    }

    public class Transform : Component
    {
        [SerializeField]
        Vector3 m_LocalPosition;
        [SerializeField]
        Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        Vector3 m_LocalScale = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return parentT is null ? m_LocalPosition : parentT.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? m_LocalRotation : parentT.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parentT is null ? m_LocalScale : Mul(parentT.lossyScale, m_LocalScale); } }

        /// <summary>
        /// Read-only here; Unity's eulerAngles and localEulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // ---- hierarchy -----------------------------------------------------------------------------------------------

        /// <summary>Setting it keeps the world pose.</summary>
        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!(t.parentT is null))
                {
                    t = t.parentT;
                }
                return t;
            }
        }

        /// <summary>
        /// Out of range, the list throws ArgumentOutOfRangeException here; Unity throws a
        /// UnityException.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A descendant by path ("a/b"), each part a direct child by name; inactive ones included.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT))
            {
                return;
            }
            if (ReferenceEquals(parent, this))
            {
                // Unity refuses it too.
                Debug.LogError("Cannot set the parent of '" + name + "' to itself");
                return;
            }
            GameObject g = gameObject;
            bool was = g.activeInHierarchy;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            Attach(parent);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                m_LocalScale = parent is null ? s : Div(s, parent.lossyScale);
            }
            bool now = g.activeInHierarchy;
            if (was && !now)
            {
                g.Deactivate();
            }
            else if (!was && now)
            {
                g.Activate();
            }
        }

        /// <summary>Relinks without touching the local pose or sending messages; a new root keeps its old root's scene.</summary>
        internal void Attach(Transform parent)
        {
            if (!(parentT is null))
            {
                gameObject.sceneData = root.gameObject.sceneData;
                parentT.children.Remove(this);
            }
            parentT = parent;
            parent?.children.Add(this);
        }

        /// <summary>Used when a RectTransform replaces this Transform on its object.</summary>
        internal void TakeOver(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            parentT = old.parentT;
            if (!(parentT is null))
            {
                parentT.children[parentT.children.IndexOf(old)] = this;
            }
            children.AddRange(old.children);
            foreach (Transform c in children)
            {
                c.parentT = this;
            }
        }

        // ---- space conversions and motion ----------------------------------------------------------------------------

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Mul(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position = position + TransformDirection(translation);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 eulers)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    /// <summary>
    /// Adds none of Unity's RectTransform members such as anchors, pivot or sizeDelta, so it acts
    /// as a plain Transform here.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }
    }
}
