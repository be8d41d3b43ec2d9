// Stand-in helper, not a Unity API (the Unity engine is not available here): UnityEngine.Host plays the engine's
// host part for the stand-ins. It owns the one static world: objects, the frame loop, invokes, coroutines, deferred
// destroys, scene loading, prefabs, and name-based message dispatch by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Every Frame advances exactly 1/60 s of unscaled time, unlike Unity, whose frame time varies
    /// from frame to frame. Each phase calls components in the order they stand in comps. Unity
    /// gives no order between scripts unless a script execution order is set.
    /// </summary>
    public static class Host
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(Object obj, double due)> timedDestroy = new List<(Object, double)>();
        static readonly List<(int index, LoadSceneMode mode, AsyncOperation op)> loads = new List<(int, LoadSceneMode, AsyncOperation)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, Msgs> msgs = new Dictionary<Type, Msgs>();
        static List<MethodInfo> resetHooks;

        internal static readonly SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
        internal static SceneData activeScene;
        internal static SceneData building;
        internal static int assetDepth;

        public static bool IsPlaying { get; set; } = true;
        public static bool QuitRequested { get; internal set; }

        /// <summary>null: PlayerPrefs kept in memory only. A path: loaded from it, and every change written through.</summary>
        public static string PrefsFile
        {
            get { return PlayerPrefs.file; }
            set { PlayerPrefs.Open(value); }
        }

        /// <summary>A clean world; then every static HostReset() of the stand-ins runs.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    c.on = false;
                }
            }
            objects.Clear();
            comps.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            loads.Clear();
            scenes.Clear();
            loadedScenes.Clear();
            prefabs.Clear();
            activeScene = null;
            building = null;
            assetDepth = 0;
            Time.Clear();
            Input.Clear();
            PlayerPrefs.Open(null);
            PlayerPrefs.data.Clear();
            SceneManager.ClearHandlers();
            IsPlaying = true;
            QuitRequested = false;
            if (resetHooks == null)
            {
                resetHooks = typeof(Host).Assembly.GetTypes()
                    .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(m => m.Name == "HostReset" && m.GetParameters().Length == 0 && !m.ContainsGenericParameters).ToList();
            }
            foreach (MethodInfo m in resetHooks)
            {
                m.Invoke(null, null);
            }
        }

        // ---- the frame loop ------------------------------------------------------------------------------------------

        /// <summary>One frame of 1/60 s unscaled time.</summary>
        public static void Frame()
        {
            Time.Advance(1f / 60f);
            RunStarts();
            while (Time.ft + Time.fixedDeltaTime <= Time.t + 1e-6)
            {
                Time.ft += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    Phase(m => m.FixedUpdate);
                    Physics.RunFixedStep();
                }
                finally
                {
                    Time.inFixed = false;
                }
            }
            RunStarts();
            Phase(m => m.Update);
            RunInvokes();
            RunCoroutines();
            Phase(m => m.LateUpdate);
            EndOfFrame();
        }

        /// <summary>Frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = Time.ut + seconds - 1e-6;
            while (Time.ut < end)
            {
                Frame();
            }
        }

        static void RunStarts()
        {
            for (int i = 0; i < comps.Count; i++)
            {
                Component c = comps[i];
                if (c.on && !c.started)
                {
                    c.started = true;
                    Call(c, c.Messages.Start, null);
                }
            }
        }

        static void Phase(Func<Msgs, MethodInfo> pick)
        {
            // Callbacks here run in list order, which is the order components were registered.
            // Unity promises no order between different scripts.
            for (int i = 0, n = comps.Count; i < n; i++)
            {
                Component c = comps[i];
                if (c.on && c.started)
                {
                    MethodInfo m = pick(c.Messages);
                    if (m != null)
                    {
                        Call(c, m, null);
                    }
                }
            }
        }

        static void RunInvokes()
        {
            List<Invocation> due = invokes.Where(v => !v.dead && v.frame < Time.frameCount && v.due <= Time.t + 1e-6)
                .OrderBy(v => v.due).ToList();
            foreach (Invocation v in due)
            {
                if (v.dead)
                {
                    continue;
                }
                if (v.target.destroyed)
                {
                    v.dead = true;
                    continue;
                }
                if (v.repeat > 0)
                {
                    v.due += v.repeat;
                }
                else
                {
                    v.dead = true;
                }
                if (!InvokeMessage(v.target, v.name, null))
                {
                    Debug.LogError("Trying to Invoke method: " + v.target.GetType().Name + "." + v.name + " couldn't be called.");
                    v.dead = true;
                }
            }
            invokes.RemoveAll(v => v.dead);
        }

        static void RunCoroutines()
        {
            for (int i = 0, n = coroutines.Count; i < n; i++)
            {
                Coroutine co = coroutines[i];
                if (co.done || co.frame >= Time.frameCount)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (co.Ready)
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        static void EndOfFrame()
        {
            foreach (var t in timedDestroy.Where(t => t.due <= Time.t + 1e-6).ToList())
            {
                timedDestroy.Remove(t);
                pendingDestroy.Add(t.obj);
            }
            FlushDestroys();
            ProcessLoads();
            FlushDestroys();
            objects.RemoveAll(g => g.destroyed);
            comps.RemoveAll(c => c.destroyed);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        // ---- lifetime --------------------------------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                timedDestroy.Add((obj, Time.t + t));
            }
            else
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o))
            {
                return;
            }
            if (o is GameObject g)
            {
                g.DestroyTree();
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (o is Component c)
            {
                if (c.on)
                {
                    c.on = false;
                    Call(c, c.Messages.OnDisable, null);
                }
                if (c.awoken)
                {
                    Call(c, c.Messages.OnDestroy, null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        // ---- scenes ----------------------------------------------------------------------------------------------------

        /// <summary>Registers a scene; its build index is the registration order. build runs on each load.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        internal static int SceneIndex(string name)
        {
            int i = scenes.FindIndex(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            }
            return i;
        }

        internal static AsyncOperation QueueLoad(int index, LoadSceneMode mode, bool async)
        {
            if (index < 0 || index >= scenes.Count)
            {
                if (index >= scenes.Count)
                {
                    Debug.LogError("Cannot load scene: invalid build index " + index);
                }
                return null;
            }
            AsyncOperation op = async ? new AsyncOperation() : null;
            loads.Add((index, mode, op));
            return op;
        }

        static void ProcessLoads()
        {
            var pending = loads.ToList();
            loads.Clear();
            int i = 0;
            for (; i < pending.Count; i++)
            {
                AsyncOperation op = pending[i].op;
                if (op != null)
                {
                    // An async load here jumps straight to progress 0.9. If activation is allowed,
                    // it finishes at the next end of frame. Unity instead loads in the background
                    // over several frames, with progress rising step by step.
                    op.progress = 0.9f;
                    if (!op.allowSceneActivation)
                    {
                        break;
                    }
                }
                LoadNow(pending[i].index, pending[i].mode);
                if (op != null)
                {
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            loads.InsertRange(0, pending.Skip(i));
        }

        static void LoadNow(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                // As in Unity, an unloading scene's objects see it unloaded (scene.isLoaded) in their OnDestroy.
                foreach (SceneData s in loadedScenes)
                {
                    s.loaded = false;
                }
                foreach (GameObject root in objects.Where(g => g.Live && g.transform.parent is null && g.sceneData != dontDestroyScene).ToList())
                {
                    DestroyNow(root);
                }
                loadedScenes.Clear();
            }
            SceneData d = new SceneData(scenes[index].name, index);
            loadedScenes.Add(d);
            if (mode == LoadSceneMode.Single || activeScene == null || !activeScene.loaded)
            {
                activeScene = d;
            }
            building = d;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = null;
            }
            foreach (GameObject g in objects.Where(g => g.Live && g.scene.d == d).ToList())
            {
                g.WakeSelf();
            }
            SceneManager.RaiseLoaded(new Scene(d), mode);
        }

        // ---- prefabs ---------------------------------------------------------------------------------------------------

        /// <summary>Everything created inside is an asset (never awakened, updated or found); the root is registered by name.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            assetDepth++;
            try
            {
                GameObject root = build();
                prefabs[root.name] = root;
                return root;
            }
            finally
            {
                assetDepth--;
            }
        }

        internal static GameObject FindPrefab(string name)
        {
            return prefabs.TryGetValue(name, out GameObject g) ? g : null;
        }

        internal static IEnumerable<GameObject> LiveObjects
        {
            get { return objects.Where(g => g.Live).ToList(); }
        }

        // ---- input -----------------------------------------------------------------------------------------------------

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        public static void SetButton(string name, bool down)
        {
            Input.Set(Input.buttons, name, down);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.Set(Input.keys, key, down);
        }

        /// <summary>Input.anyKeyDown is true during the next frame only.</summary>
        public static void PressAnyKey()
        {
            Input.anyFrame = Time.frameCount + 1;
        }

        // ---- messages by name ------------------------------------------------------------------------------------------

        /// <summary>Calls that method on every MonoBehaviour (disabled ones too) of every active live GameObject.</summary>
        internal static void Broadcast(string method, params object[] args)
        {
            foreach (GameObject g in objects.Where(g => g.Live && g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
                {
                    InvokeMessage(m, method, args);
                }
            }
        }

        /// <summary>Calls a method of that name (any visibility, declared on the type or a base) with that many
        /// parameters; exceptions are logged as Unity does. False when there is no such method.</summary>
        internal static bool InvokeMessage(object target, string method, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args == null ? 0 : args.Length);
            if (m == null)
            {
                return false;
            }
            Call(target, m, args);
            return true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.ContainsGenericParameters);
                }
                methods[key] = found;
            }
            return found;
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static Msgs MessagesOf(Type t)
        {
            if (!msgs.TryGetValue(t, out Msgs m))
            {
                msgs[t] = m = new Msgs(t);
            }
            return m;
        }
    }

    /// <summary>The engine messages a component type declares (any visibility, on the type or a base).</summary>
    internal sealed class Msgs
    {
        internal readonly MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy;

        internal Msgs(Type t)
        {
            Awake = Host.FindMethod(t, "Awake", 0);
            OnEnable = Host.FindMethod(t, "OnEnable", 0);
            OnDisable = Host.FindMethod(t, "OnDisable", 0);
            Start = Host.FindMethod(t, "Start", 0);
            Update = Host.FindMethod(t, "Update", 0);
            LateUpdate = Host.FindMethod(t, "LateUpdate", 0);
            FixedUpdate = Host.FindMethod(t, "FixedUpdate", 0);
            OnDestroy = Host.FindMethod(t, "OnDestroy", 0);
        }
    }

    internal sealed class Invocation
    {
        internal MonoBehaviour target;
        internal string name;
        internal double due;
        internal double repeat;
        internal int frame;
        internal bool dead;
    }
}
