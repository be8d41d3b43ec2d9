// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (engine not available here): no baked mesh; the NavMesh is taken
// as the level plane at the agent's height, so the agent moves straight (in x and z) toward its destination at
// `speed`, stops at `stoppingDistance`, and turns toward its travel at its angular speed.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        [SerializeField]
        private float m_Speed = 3.5f;
        [SerializeField]
        private float m_AngularSpeed = 120f;
        [SerializeField]
        private float m_StoppingDistance;
        [SerializeField]
        private bool m_UpdateRotation = true;

        private bool m_HasPath;
        private bool m_IsStopped;
        private Vector3 m_Destination;
        private Vector3 m_Velocity;
        private Vector3 m_Moved;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public float stoppingDistance
        {
            get { return m_StoppingDistance; }
            set { m_StoppingDistance = value; }
        }

        public bool isStopped
        {
            get { return m_IsStopped; }
            set { m_IsStopped = value; }
        }

        public bool isOnNavMesh
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
        }

        /// <summary>The real displacement per second over the last frame (path moves and Move offsets).</summary>
        public Vector3 velocity
        {
            get { return m_Velocity; }
        }

        /// <summary>Where the agent wants to go at full speed; zero when stopped, arrived or without a path.</summary>
        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath || m_IsStopped || !isOnNavMesh)
                {
                    return Vector3.zero;
                }
                Vector3 to = Flat(m_Destination - transform.position);
                float dist = to.magnitude;
                return dist > m_StoppingDistance && dist > 1e-4f ? to / dist * m_Speed : Vector3.zero;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void Resume()
        {
            m_IsStopped = false;
        }

        /// <summary>Moves by the offset at once; its y is dropped (the agent stays on the mesh plane).</summary>
        public void Move(Vector3 offset)
        {
            if (!isOnNavMesh)
            {
                return;
            }
            offset = Flat(offset);
            transform.position = transform.position + offset;
            m_Moved = m_Moved + offset;
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f)
            {
                return;
            }
            Vector3 want = desiredVelocity;
            Vector3 step = Vector3.zero;
            if (want.sqrMagnitude > 0f)
            {
                float left = Flat(m_Destination - transform.position).magnitude - m_StoppingDistance;
                step = want.normalized * System.Math.Min(m_Speed * dt, left);
                transform.position = transform.position + step;
                if (m_UpdateRotation)
                {
                    TurnToward(want, dt);
                }
            }
            m_Velocity = (step + m_Moved) / dt;
            m_Moved = Vector3.zero;
        }

        private void TurnToward(Vector3 dir, float dt)
        {
            Quaternion target = Quaternion.LookRotation(dir);
            float cos = Mathf.Clamp(Vector3.Dot(Flat(transform.forward).normalized, dir.normalized), -1f, 1f);
            float angle = (float)System.Math.Acos(cos) * Mathf.Rad2Deg;
            float t = angle < 1e-3f ? 1f : Mathf.Clamp01(m_AngularSpeed * dt / angle);
            transform.rotation = Quaternion.Lerp(transform.rotation, target, t);
        }

        private static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }
    }
}
