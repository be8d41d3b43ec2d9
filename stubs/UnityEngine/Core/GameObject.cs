// Stand-in for Unity's UnityEngine.GameObject (engine not available here): components, activation with the
// Awake/OnEnable/OnDisable messages, destruction with OnDestroy, lookups by name and tag, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal SceneData sceneData; // the scene of a root object; children belong to their root's scene
        internal bool active = true;
        Transform tr;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Host.assetDepth > 0;
            sceneData = Host.building ?? Host.activeScene;
            tr = (Transform)Attach(typeof(Transform));
            Host.objects.Add(this);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in its
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here; Unity only accepts layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public Scene scene { get { return new Scene(tr.root.gameObject.sceneData); } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentT)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Not an asset, not destroyed.</summary>
        internal bool Live { get { return !isAsset && !destroyed; } }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (value && !was)
            {
                Activate();
            }
            else if (!value && was)
            {
                Deactivate();
            }
        }

        // ---- components ----------------------------------------------------------------------------------------------

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the [RequireComponent] types first; Awake and OnEnable run at once on an active live object
        /// (deferred while its scene is being built).</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return UseRectTransform();
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            Component c = Attach(componentType);
            c.Wake();
            return c;
        }

        internal Component Attach(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            Host.comps.Add(c);
            return c;
        }

        RectTransform UseRectTransform()
        {
            if (tr is RectTransform had)
            {
                return had;
            }
            RectTransform rt = (RectTransform)Attach(typeof(RectTransform));
            components.Remove(rt);
            rt.TakeOver(tr);
            components[0] = rt;
            tr.destroyed = true;
            tr = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>Self first, then children depth first; inactive children are skipped unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Gather(this, found, includeInactive);
            return found.ToArray();
        }

        static void Gather<T>(GameObject g, List<T> found, bool includeInactive)
        {
            // The object's own components are gathered whatever its active state. In Unity,
            // without includeInactive, the components of an inactive calling object are left out
            // as well.
            found.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.tr.children)
            {
                if (includeInactive || child.gameObject.active)
                {
                    Gather(child.gameObject, found, includeInactive);
                }
            }
        }

        // ---- messages ------------------------------------------------------------------------------------------------

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, false);
        }

        /// <summary>To every MonoBehaviour on this object (private methods and disabled scripts included).</summary>
        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, true);
        }

        void SendMessage(string methodName, object value, bool withValue)
        {
            bool received = false;
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
            {
                received |= withValue && Host.InvokeMessage(m, methodName, new[] { value }) || Host.InvokeMessage(m, methodName, null);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- finding -------------------------------------------------------------------------------------------------

        /// <summary>An active live object by name; a path with '/' walks children from an object named by its first part.</summary>
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject g in Host.objects)
            {
                if (g.Live && g.name == parts[0] && g.activeInHierarchy && (!rootOnly || g.tr.parentT is null))
                {
                    Transform t = parts.Length == 1 ? g.tr : g.tr.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(g => g.Live && g.tag == tag && g.activeInHierarchy).ToArray();
        }

        // ---- lifecycle -----------------------------------------------------------------------------------------------

        /// <summary>Messages may run: live, active in the hierarchy, and not in a scene whose builder is still running.</summary>
        internal bool CanRun
        {
            get { return Live && activeInHierarchy && (Host.building == null || tr.root.gameObject.sceneData != Host.building); }
        }

        /// <summary>Awake (first time) and OnEnable of this object's components, then of its active children.</summary>
        internal void Activate()
        {
            if (!CanRun)
            {
                return;
            }
            WakeSelf();
            foreach (Transform child in tr.children.ToArray())
            {
                child.gameObject.Activate();
            }
        }

        internal void WakeSelf()
        {
            foreach (Component c in components.ToArray())
            {
                c.Wake();
            }
        }

        /// <summary>OnDisable of enabled components down the hierarchy; their coroutines stop.</summary>
        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
            {
                if (c.on)
                {
                    c.on = false;
                    Host.Call(c, c.Messages.OnDisable, null);
                }
            }
            foreach (Coroutine co in Host.coroutines)
            {
                if (co.owner.go == this)
                {
                    co.done = true;
                }
            }
            foreach (Transform child in tr.children.ToArray())
            {
                child.gameObject.Deactivate();
            }
        }

        internal void DestroyTree()
        {
            if (CanRun)
            {
                Deactivate();
            }
            MarkDestroyed();
            tr.Attach(null);
        }

        void MarkDestroyed()
        {
            foreach (Component c in components.ToArray())
            {
                if (c.awoken && !c.destroyed)
                {
                    Host.Call(c, c.Messages.OnDestroy, null);
                }
                c.on = false;
                c.destroyed = true;
            }
            destroyed = true;
            foreach (Transform child in tr.children.ToArray())
            {
                child.gameObject.MarkDestroyed();
            }
        }
    }
}
