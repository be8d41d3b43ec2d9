// Stand-in for Unity's UnityEngine.Object (engine not available here): identity with "fake null" for destroyed
// objects, Instantiate (deep copy of a GameObject hierarchy), Destroy, DestroyImmediate, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Object keeps Unity's fake null through == and the bool conversion. Equals and name treat a
    /// destroyed object differently from Unity. Copier accepts some field types that Unity's
    /// serializer skips, and it leaves null plain class fields null.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object still returns its stored name here, whereas Unity throws when name is
        /// read on a destroyed object.
        /// </summary>
        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        /// <summary>
        /// This is plain reference equality, so a destroyed object's Equals(null) is false. Unity's
        /// Equals uses the same fake-null comparison as ==, so it returns true there.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>At the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                Host.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(g))
            {
                return;
            }
            if (!(g.transform.parent is null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            g.sceneData = Host.dontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Copy(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Copy(original, position, rotation, null);
        }

        /// <summary>Like Instantiate; beforeAwake(copy) runs after the copy is made and before any Awake/OnEnable.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Action<GameObject> beforeAwake)
        {
            return (GameObject)Copy(original, position, rotation, beforeAwake);
        }

        static Object Copy(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeAwake)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject g)
            {
                return Copier.CopyTree(g, position, rotation, beforeAwake);
            }
            if (original is Component c)
            {
                GameObject copy = Copier.CopyTree(c.gameObject, position, rotation, beforeAwake);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            Object o = (Object)Copier.New(original.GetType());
            Copier.CopyFields(original, o, null, 0);
            o.name = original.name + "(Clone)";
            return o;
        }
    }

    /// <summary>Instantiate's copier: serialized fields (public or [SerializeField], instance, not readonly, not
    /// [NonSerialized], of a serializable type) are copied; Object references into the copied hierarchy are remapped.</summary>
    internal static class Copier
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject CopyTree(GameObject original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeAwake)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(GameObject src, GameObject dst)>();
            Collect(original, null, map, pairs);
            foreach (var p in pairs)
            {
                for (int i = 0; i < p.src.components.Count; i++)
                {
                    CopyFields(p.src.components[i], p.dst.components[i], map, 0);
                }
            }
            GameObject root = pairs[0].dst;
            root.name = original.name + "(Clone)";
            if (position.HasValue)
            {
                root.transform.localPosition = position.Value;
                root.transform.localRotation = rotation.Value;
            }
            beforeAwake?.Invoke(root);
            foreach (var p in pairs)
            {
                p.dst.active = p.src.active;
            }
            root.Activate();
            return root;
        }

        static void Collect(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<(GameObject, GameObject)> pairs)
        {
            GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = false };
            if (src.transform is RectTransform)
            {
                dst.AddComponent<RectTransform>();
            }
            if (parent != null)
            {
                dst.transform.Attach(parent.transform);
            }
            map[src] = dst;
            map[src.transform] = dst.transform;
            for (int i = 1; i < src.components.Count; i++)
            {
                map[src.components[i]] = dst.Attach(src.components[i].GetType());
            }
            pairs.Add((src, dst));
            foreach (Transform child in src.transform.children)
            {
                Collect(child.gameObject, dst, map, pairs);
            }
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(Host.AnyInstance & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, Value(f.GetValue(src), map, depth));
            }
        }

        static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out FieldInfo[] list))
            {
                var found = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Host.AnyInstance))
                    {
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType))
                        {
                            found.Add(f);
                        }
                    }
                }
                fields[type] = list = found.ToArray();
            }
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray)
            {
                // Jagged arrays pass this check because the element type is tested recursively, so
                // int[][] is copied. Unity's serializer does not serialize jagged arrays.
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                // Nested lists such as List<List<int>> pass this check recursively and are copied.
                // Unity's serializer does not serialize nested lists.
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || PlainSerializable(t);
        }

        static bool PlainSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a plain serializable class stays null in the copy. Unity's
            // serializer gives such a field a new default instance instead.
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object o)
            {
                return map != null && map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (v is Array a)
            {
                Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    r.SetValue(Value(a.GetValue(i), map, depth), i);
                }
                return r;
            }
            if (v is IList list)
            {
                IList r = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list)
                {
                    r.Add(Value(e, map, depth));
                }
                return r;
            }
            if (depth > 7 || !PlainSerializable(v.GetType()))
            {
                return null;
            }
            object c = New(v.GetType());
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
