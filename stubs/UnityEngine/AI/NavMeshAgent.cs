// Engine stand-in (not Unity): NavMeshAgent, walks straight (on the horizontal plane) to its destination at its speed and turns toward it;
// bound to the nav mesh: wherever it or anything else moved it, each step puts it on the nearest point of the walkable surface.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public float height = 2f;
        public bool isStopped;

        Vector3 m_Destination;
        bool m_HasPath;
        Vector3 m_Velocity;
        bool m_On;

        public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
        public bool hasPath { get { return m_HasPath; } }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { NavMeshHit hit; return isActiveAndEnabled && NavMesh.SamplePosition(transform.position, out hit, height, NavMesh.AllAreas); } }
        public Vector3 velocity { get { return m_Velocity; } }

        /// <summary>Distance left to the destination, measured on the horizontal plane (0 without a path).</summary>
        public float remainingDistance { get { return m_HasPath ? Flat(m_Destination - transform.position).magnitude : 0f; } }

        /// <summary>Full speed toward the destination until within stoppingDistance; zero when stopped or without a path.</summary>
        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath || isStopped) return Vector3.zero;
                Vector3 to = Flat(m_Destination - transform.position);
                float d = to.magnitude;
                if (d <= stoppingDistance || d < 1e-4f) return Vector3.zero;
                return to / d * speed;
            }
        }

        /// <summary>The straight path from here to the destination.</summary>
        public NavMeshPath path
        {
            get
            {
                var p = new NavMeshPath();
                if (m_HasPath) NavMesh.CalculatePath(transform.position, m_Destination, NavMesh.AllAreas, p);
                return p;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        internal void Step(float dt)
        {
            Vector3 v = desiredVelocity;
            if (v == Vector3.zero || dt <= 0f || !isOnNavMesh) m_Velocity = Vector3.zero;
            else
            {
                float left = remainingDistance - stoppingDistance;
                float step = Mathf.Min(speed * dt, left);
                Vector3 dir = v / speed;
                transform.position += dir * step;
                m_Velocity = dir * (step / dt);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * dt);
            }
            PutOnMesh();
        }

        // As in the engine, an agent that comes into the scene is placed on the nav mesh at once (the host calls this whenever its object's
        // active state may have changed).
        internal void SyncActive()
        {
            if (isActiveAndEnabled && !m_On) PutOnMesh();
            m_On = isActiveAndEnabled;
        }

        void PutOnMesh()
        {
            NavMeshHit hit;
            // Off the mesh (farther than its height from any walkable surface) it stays where it is.
            if (NavMesh.SamplePosition(transform.position, out hit, height, NavMesh.AllAreas)) transform.position = hit.position;
        }

        static Vector3 Flat(Vector3 v) { v.y = 0f; return v; }
    }
}
