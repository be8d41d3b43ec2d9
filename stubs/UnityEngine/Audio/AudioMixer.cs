// Stand-in for Unity's UnityEngine.Audio.AudioMixer and AudioMixerSnapshot (engine not available here): the mixer
// keeps its float parameters (every name counts as exposed) and remembers which of its snapshots was last
// transitioned to; no sound is mixed. The host makes a mixer with `new AudioMixer()` and its snapshots with
// FindSnapshot(name), as Unity's API names it.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();

        /// <summary>Stand-in helper (not Unity's): the snapshot last transitioned to, or null.</summary>
        public AudioMixerSnapshot activeSnapshot { get; internal set; }

        public bool SetFloat(string name, float value)
        {
            m_Floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return m_Floats.TryGetValue(name, out value);
        }

        /// <summary>The snapshot of that name, made on first use.</summary>
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            foreach (AudioMixerSnapshot s in m_Snapshots)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            AudioMixerSnapshot snapshot = new AudioMixerSnapshot(this);
            snapshot.name = name;
            m_Snapshots.Add(snapshot);
            return snapshot;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer mixer)
        {
            audioMixer = mixer;
        }

        public AudioMixer audioMixer { get; private set; }

        /// <summary>Takes effect at once (no fade): the mixer records this snapshot as active.</summary>
        public void TransitionTo(float timeToReach)
        {
            audioMixer.activeSnapshot = this;
        }
    }
}
