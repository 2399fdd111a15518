// Engine stand-in (not Unity): NavMesh queries over the added nav-mesh data (NavMeshBuilder): a point samples to the nearest point of
// a walkable surface within the distance; every path is straight.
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

        internal static readonly System.Collections.Generic.List<NavMeshData> s_Data = new System.Collections.Generic.List<NavMeshData>();

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            float best = maxDistance;
            foreach (NavMeshData d in s_Data)
                foreach (Bounds b in d.m_Surfaces)
                {
                    Vector3 p = new Vector3(Mathf.Clamp(sourcePosition.x, b.min.x, b.max.x), b.max.y, Mathf.Clamp(sourcePosition.z, b.min.z, b.max.z));
                    float dist = Vector3.Distance(p, sourcePosition);
                    if (dist <= best) { best = dist; hit.position = p; hit.hit = true; }
                }
            return hit.hit;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // Unity routes the path along the mesh and can return false or a partial path. This
            // always returns true with the straight segment from source to target, and areaMask is
            // ignored.
            path.m_Corners = new[] { sourcePosition, targetPosition };
            return true;
        }

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData)
        {
            var inst = new NavMeshDataInstance();
            inst.m_Data = navMeshData;
            if (navMeshData != null) s_Data.Add(navMeshData);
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
