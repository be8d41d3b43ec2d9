// Stand-in for Unity's UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour (engine not available here):
// the Animator is a parameter store (no clips or states are played); a parameter set by name and by
// StringToHash(name) is the same slot.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField]
        private bool m_ApplyRootMotion;

        private Dictionary<int, float> m_Values;

        public bool applyRootMotion
        {
            get { return m_ApplyRootMotion; }
            set { m_ApplyRootMotion = value; }
        }

        private Dictionary<int, float> Values
        {
            get { return m_Values ?? (m_Values = new Dictionary<int, float>()); }
        }

        /// <summary>A stable 32-bit FNV-1a hash of the name's UTF-16 code units.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char ch in name)
                {
                    h = (h ^ ch) * 16777619;
                }
                return (int)h;
            }
        }

        public void SetFloat(int id, float value)
        {
            Values[id] = value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public float GetFloat(int id)
        {
            float v;
            return Values.TryGetValue(id, out v) ? v : 0f;
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public void SetBool(int id, bool value)
        {
            Values[id] = value ? 1f : 0f;
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }
    }

    public struct AnimatorStateInfo
    {
    }

    /// <summary>No state machine runs here; a host or test calls OnStateEnter itself.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
