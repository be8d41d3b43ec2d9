// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here): no rendering, no emission over time
// and no particle motion or collisions (the host delivers OnParticleCollision). A system plays on scaled time, is
// brought up to date whenever it is used, and a non-looping one stops once startDelay + duration have passed and its
// particles are gone. Emit(n) adds n particles at the system's position that live startLifetime seconds.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 rotation3D { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
        }

        private enum State
        {
            Stopped,
            Playing,
            Paused
        }

        [SerializeField]
        private float m_Duration = 5f;
        [SerializeField]
        private bool m_Loop = true;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        [SerializeField]
        private float m_StartDelay;
        [SerializeField]
        private float m_StartLifetime = 5f;
        [SerializeField]
        private Vector3 m_StartRotation3D;
        [SerializeField]
        private int m_MaxParticles = 1000;

        private State m_State;
        private float m_Time;
        private float m_LastTime = -1f;
        private List<Particle> m_Live;

        private List<Particle> Live
        {
            get { return m_Live ?? (m_Live = new List<Particle>()); }
        }

        public float duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float startDelay
        {
            get { return m_StartDelay; }
            set { m_StartDelay = value; }
        }

        public float startLifetime
        {
            get { return m_StartLifetime; }
            set { m_StartLifetime = value; }
        }

        /// <summary>In radians, given to each emitted particle's rotation3D.</summary>
        public Vector3 startRotation3D
        {
            get { return m_StartRotation3D; }
            set { m_StartRotation3D = value; }
        }

        public int maxParticles
        {
            get { return m_MaxParticles; }
            set { m_MaxParticles = value; }
        }

        public bool isPlaying
        {
            get
            {
                Advance();
                return m_State == State.Playing;
            }
        }

        public bool isStopped
        {
            get
            {
                Advance();
                return m_State == State.Stopped;
            }
        }

        /// <summary>Plays this system and the ones below it; a paused one resumes, a stopped one starts over.</summary>
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.Advance();
                if (ps.m_State == State.Stopped)
                {
                    ps.m_Time = 0f;
                }
                ps.m_State = State.Playing;
            }
        }

        /// <summary>Stops emitting, this system and the ones below it; live particles run out their lifetime.</summary>
        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.Advance();
                ps.m_State = State.Stopped;
            }
        }

        public void Emit(int count)
        {
            Advance();
            for (int i = 0; i < count && Live.Count < m_MaxParticles; i++)
            {
                Live.Add(new Particle
                {
                    position = transform.position,
                    rotation3D = m_StartRotation3D,
                    startLifetime = m_StartLifetime,
                    remainingLifetime = m_StartLifetime
                });
            }
        }

        /// <summary>Runs the system on by t seconds (from its start when restart), then leaves it paused, as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            IEnumerable<ParticleSystem> systems = withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
            foreach (ParticleSystem ps in systems)
            {
                ps.Advance();
                if (restart || ps.m_State == State.Stopped)
                {
                    ps.m_Time = 0f;
                    ps.Live.Clear();
                }
                ps.m_State = State.Playing;
                ps.Step(t);
                ps.m_State = State.Paused;
            }
        }

        /// <summary>Copies the live particles into the array; returns how many were copied.</summary>
        public int GetParticles(Particle[] particles)
        {
            Advance();
            int n = System.Math.Min(particles.Length, Live.Count);
            Live.CopyTo(0, particles, 0, n);
            return n;
        }

        /// <summary>The first size particles of the array become the live ones (size 0 clears them).</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            Advance();
            Live.Clear();
            for (int i = 0; i < size && i < particles.Length; i++)
            {
                Live.Add(particles[i]);
            }
        }

        /// <summary>Catches up with the scaled time that passed since the system was last used.</summary>
        private void Advance()
        {
            float now = Time.time;
            float dt = m_LastTime < 0f || now < m_LastTime ? 0f : now - m_LastTime;
            m_LastTime = now;
            if (dt > 0f)
            {
                Step(dt);
            }
        }

        private void Step(float dt)
        {
            if (m_State == State.Paused)
            {
                return;
            }
            for (int i = Live.Count - 1; i >= 0; i--)
            {
                Particle p = Live[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f)
                {
                    Live.RemoveAt(i);
                }
                else
                {
                    Live[i] = p;
                }
            }
            if (m_State == State.Playing)
            {
                m_Time += dt;
                if (!m_Loop && m_Time >= m_StartDelay + m_Duration && Live.Count == 0)
                {
                    m_State = State.Stopped;
                }
            }
        }

        private void OnEnable()
        {
            Advance();
            if (m_PlayOnAwake)
            {
                Live.Clear();
                m_Time = 0f;
                m_State = State.Playing;
            }
        }
    }
}
