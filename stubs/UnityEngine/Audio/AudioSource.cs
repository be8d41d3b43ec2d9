// Stand-in for Unity's UnityEngine.AudioBehaviour, AudioClip, AudioSource and AudioSettings (engine not available
// here): no sound is made; a source plays its clip on the audio (DSP) clock, which is unscaled time, so isPlaying is
// true from Play (or a PlayDelayed call) until the clip's length has played at its pitch, or until Stop.
namespace UnityEngine
{
    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioSettings
    {
        /// <summary>Seconds of the audio clock: unscaled time.</summary>
        public static double dspTime
        {
            get { return Time.unscaledTime; }
        }
    }

    public sealed class AudioClip : Object
    {
        private int m_Samples;
        private int m_Frequency;

        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        /// <summary>As Unity's: a clip of lengthSamples samples per channel at frequency Hz (no data is kept).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Frequency = frequency;
            return clip;
        }
    }

    public sealed class AudioSource : AudioBehaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Pitch = 1f;
        [SerializeField]
        private bool m_Loop;
        [SerializeField]
        private bool m_PlayOnAwake = true;

        private bool m_Playing;
        private double m_Mark;
        private double m_Position;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                Advance();
                m_Pitch = value;
            }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// <summary>Plays the clip whenever the source becomes enabled and active (Unity's default is true).</summary>
        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        /// <summary>True while playing, counting a PlayDelayed wait.</summary>
        public bool isPlaying
        {
            get
            {
                Advance();
                return m_Playing;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (m_Clip == null || !enabled || !gameObject.activeInHierarchy)
            {
                m_Playing = false;
                return;
            }
            m_Playing = true;
            m_Position = 0.0;
            m_Mark = AudioSettings.dspTime + System.Math.Max(0f, delay);
        }

        public void Stop()
        {
            m_Playing = false;
        }

        /// <summary>Moves the play position on to the audio clock's time; a non-looping clip ends at its length.</summary>
        private void Advance()
        {
            double now = AudioSettings.dspTime;
            if (!m_Playing || now <= m_Mark)
            {
                return;
            }
            m_Position += (now - m_Mark) * System.Math.Abs(m_Pitch);
            m_Mark = now;
            float length = m_Clip != null ? m_Clip.length : 0f;
            if (m_Loop && length > 0f)
            {
                m_Position %= length;
            }
            else if (m_Position >= length)
            {
                m_Playing = false;
            }
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            m_Playing = false;
        }
    }
}
