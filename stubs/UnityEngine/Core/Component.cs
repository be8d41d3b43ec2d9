// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (engine not available here). Engine
// messages (Awake, OnEnable, Start, Update, ...) are found by name on the concrete type, any visibility; none is
// declared here. Invoke family and coroutines run on the Host's frame loop.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, on, started; // on: OnEnable ran and OnDisable has not since
        Msgs msgs;

        internal Msgs Messages { get { return msgs ?? (msgs = Host.MessagesOf(GetType())); } }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
        }

        /// <summary>Behaviours have their own flag; other components count as enabled.</summary>
        internal virtual bool EnabledFlag { get { return true; } }

        /// <summary>Awake on first activation, then OnEnable when enabled; nothing unless the object can run.</summary>
        internal void Wake()
        {
            if (destroyed || !go.CanRun)
            {
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Host.Call(this, Messages.Awake, null);
                if (destroyed || !go.CanRun)
                {
                    return;
                }
            }
            if (!on && EnabledFlag)
            {
                on = true;
                Host.Call(this, Messages.OnEnable, null);
            }
        }

        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        internal override bool EnabledFlag { get { return m_Enabled; } }

        /// <summary>OnEnable/OnDisable at once; a disabled script gets no Update, LateUpdate or FixedUpdate.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (value)
                {
                    Wake();
                }
                else if (on)
                {
                    on = false;
                    Host.Call(this, Messages.OnDisable, null);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method by name after time seconds of scaled time; survives disabling.</summary>
        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Invocation { target = this, name = methodName, due = Time.t + time, repeat = repeatRate, frame = Time.frameCount });
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Invocation v in Host.invokes)
            {
                v.dead |= v.target == this && v.name == methodName;
            }
        }

        /// <summary>Runs to its first yield at once; stops when the object is deactivated or destroyed.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.CanRun)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Host.coroutines)
            {
                if (co.owner == this)
                {
                    co.done = true;
                }
            }
        }
    }
}
