// Stand-in for Unity's UnityEngine Application, Debug, SystemInfo, ScriptableObject, the inspector attributes and
// the yield instructions (engine not available here). Debug writes to standard error.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// Several types here keep less than Unity's: Quit only sets a flag, and deviceModel reports
    /// the operating system rather than the hardware model. Some attribute constructors drop their
    /// arguments.
    /// </summary>
    public static class Application
    {
        public static bool isPlaying { get { return Host.IsPlaying; } }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return RuntimeInformation.OSDescription; } }
    }

    /// <summary>
    /// Empty in this stub, so there is no CreateInstance. Unity's ScriptableObject provides
    /// CreateInstance and is not meant to be created with new.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is ignored here, whereas Unity's HeaderAttribute keeps it in its header
        /// field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    /// <summary>GameObject.AddComponent adds the required types first when the object lacks them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only a one-type constructor exists here. Unity's RequireComponent also accepts two or
        /// three types, in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>Waits on scaled time; the wait is kept by the coroutine, so one instance can be reused.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;

        internal bool Ready
        {
            get
            {
                switch (wait)
                {
                    case WaitForSeconds _: return Time.t >= until - 1e-6;
                    case Coroutine c: return c.done;
                    case AsyncOperation a: return a.isDone;
                    default: return true;
                }
            }
        }

        /// <summary>Runs to the next yield that waits (null: the next frame).</summary>
        internal void Step()
        {
            frame = Time.frameCount;
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception x)
                {
                    Host.LogException(x);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    wait = null;
                    continue;
                }
                if (e.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = e.Current;
                if (wait is WaitForSeconds w)
                {
                    until = Time.t + w.seconds;
                }
                return;
            }
        }
    }
}
