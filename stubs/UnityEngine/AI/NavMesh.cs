// Engine stand-in (not Unity): NavMesh queries over an open, flat world: a point samples to itself and every path is straight.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
        public bool hit;
    }

    public class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners { get { return m_Corners; } }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.hit = true;
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new[] { sourcePosition, targetPosition };
            return true;
        }

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData)
        {
            var inst = new NavMeshDataInstance();
            inst.m_Data = navMeshData;
            if (navMeshData != null) navMeshData.m_Added = true;
            return inst;
        }

        public static NavMeshBuildSettings GetSettingsByID(int agentTypeID)
        {
            var s = new NavMeshBuildSettings();
            s.agentTypeID = agentTypeID;
            return s;
        }
    }
}
