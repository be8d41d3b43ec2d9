// Stand-in for Unity's UnityEngine.Time and UnityEngine.Input (engine not available here): frame clocks driven
// by Host.Frame (1/60 s unscaled per frame), and input state that the host sets through Host.SetAxis/SetButton/SetKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut, ft;
        internal static float dt, udt;
        internal static bool inFixed;
        static int frames;

        public static float time { get { return (float)(inFixed ? ft : t); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
        /// <summary>
        /// Read-only here; Unity's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float fixedTime { get { return (float)ft; } }
        public static float unscaledTime { get { return (float)ut; } }
        public static float unscaledDeltaTime { get { return udt; } }
        /// <summary>
        /// Here it is the summed unscaled frame steps, unlike Unity's real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)ut; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return frames; } }

        internal static void Advance(float unscaled)
        {
            frames++;
            udt = unscaled;
            ut += unscaled;
            dt = unscaled * timeScale;
            t += dt;
        }

        internal static void Clear()
        {
            t = ut = ft = 0;
            dt = udt = 0f;
            inFixed = false;
            frames = 0;
            timeScale = 1f;
        }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        // held buttons and keys, with the frame in which their press shows as "down"
        internal static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        internal static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        internal static int anyFrame = -1;

        public static bool anyKeyDown { get { return anyFrame == Time.frameCount; } }

        public static float GetAxis(string axisName)
        {
            // Unset axes give 0 here; Unity throws an ArgumentException for names missing from its
            // input settings.
            return axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        public static bool GetButton(string buttonName)
        {
            // Unknown buttons give false here, where Unity throws.
            return buttons.ContainsKey(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttons.TryGetValue(buttonName, out int f) && f == Time.frameCount;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.TryGetValue(key, out int f) && f == Time.frameCount;
        }

        internal static void Set<T>(Dictionary<T, int> held, T id, bool down)
        {
            if (!down)
            {
                held.Remove(id);
            }
            else if (!held.ContainsKey(id))
            {
                held[id] = anyFrame = Time.frameCount + 1;
            }
        }

        internal static void Clear()
        {
            axes.Clear();
            buttons.Clear();
            keys.Clear();
            anyFrame = -1;
        }
    }

    public enum KeyCode
    {
        Escape = 27, F = 102,
    }
}
