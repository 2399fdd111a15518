// Engine stand-in (not Unity): Rigidbody, a point mass moved by its velocity (and gravity, forces) in the fixed step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;

        // Forces wait for the next simulation step, as in Unity.
        Vector3 m_Accel;
        Vector3 m_DeltaV;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: m_Accel += force / m; break;
                case ForceMode.Acceleration: m_Accel += force; break;
                case ForceMode.Impulse: m_DeltaV += force / m; break;
                default: m_DeltaV += force; break;
            }
        }

        // One simulation step: gravity, pending forces, constraints, then the move.
        internal void Integrate(float dt)
        {
            Vector3 accel = m_Accel, dv = m_DeltaV;
            m_Accel = Vector3.zero;
            m_DeltaV = Vector3.zero;
            if (isKinematic) return;
            if (useGravity) accel += Physics.gravity;
            Vector3 v = Unfrozen(velocity + accel * dt + dv);
            velocity = v;
            if (v.x != 0f || v.y != 0f || v.z != 0f) transform.position += v * dt;
        }

        // The part of a move along the axes the constraints leave free.
        internal Vector3 Unfrozen(Vector3 v)
        {
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }
    }
}
