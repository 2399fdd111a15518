// Engine stand-in (not Unity): run-time nav-mesh building types; a build finishes at once: the walkable surface is the top face of
// each mesh source's box (within the build bounds) that no other source stands on within an agent's height, eroded by the agent's radius.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshBuildSourceShape { Mesh = 0, Terrain = 1 }

    public struct NavMeshBuildSource
    {
        public Matrix4x4 transform;
        public NavMeshBuildSourceShape shape;
        public int area;
        public Object sourceObject;
    }

    public struct NavMeshBuildSettings
    {
        public int agentTypeID;
    }

    public class NavMeshData : Object
    {
        // Walkable rectangles: each box's top face (max.y) over its x/z extent.
        internal List<Bounds> m_Surfaces = new List<Bounds>();
    }

    public struct NavMeshDataInstance
    {
        internal NavMeshData m_Data;

        public void Remove() { NavMesh.s_Data.Remove(m_Data); }
    }

    public static class NavMeshBuilder
    {
        public static bool UpdateNavMeshData(NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds)
        {
            if (data == null) return false;
            var boxes = new List<Bounds>();
            foreach (NavMeshBuildSource s in sources)
            {
                Mesh m = s.sourceObject as Mesh;
                if (s.shape != NavMeshBuildSourceShape.Mesh || m == null || m.vertexCount == 0) continue;
                Bounds b = new Bounds(s.transform.MultiplyPoint3x4(m.bounds.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(s.transform.MultiplyPoint3x4(Vector3.Scale(new Vector3(i & 1, (i >> 1) & 1, i >> 2), m.bounds.size) + m.bounds.min));
                boxes.Add(b);
            }
            var tops = new List<Bounds>();
            foreach (Bounds b in boxes)
            {
                Vector3 top = new Vector3(b.center.x, b.max.y, b.center.z);
                if (top.y < localBounds.min.y || top.y > localBounds.max.y) continue;
                bool covered = false;
                foreach (Bounds o in boxes)
                    covered |= o.max.y > top.y + 0.01f && o.min.y < top.y + AgentHeight && o.min.x < top.x && o.max.x > top.x && o.min.z < top.z && o.max.z > top.z;
                Vector3 min = Vector3.Max(b.min, localBounds.min), max = Vector3.Min(b.max, localBounds.max);
                if (!covered && min.x < max.x && min.z < max.z)
                    tops.Add(new Bounds(new Vector3((min.x + max.x) * 0.5f, top.y, (min.z + max.z) * 0.5f), new Vector3(max.x - min.x, 0f, max.z - min.z)));
            }
            // The surface is eroded by the agent's radius where it ends (no other top goes on at its height), so a wall's narrow top
            // is no floor and the floor stops a radius short of a wall or an edge.
            data.m_Surfaces.Clear();
            foreach (Bounds b in tops)
            {
                Vector3 min = b.min, max = b.max;
                if (!GoesOn(tops, b, 0, -1)) min.x += AgentRadius;
                if (!GoesOn(tops, b, 0, 1)) max.x -= AgentRadius;
                if (!GoesOn(tops, b, 2, -1)) min.z += AgentRadius;
                if (!GoesOn(tops, b, 2, 1)) max.z -= AgentRadius;
                if (min.x < max.x && min.z < max.z)
                    data.m_Surfaces.Add(new Bounds((min + max) * 0.5f, new Vector3(max.x - min.x, 0f, max.z - min.z)));
            }
            return true;
        }

        // Whether another top at the same height goes on past the side of b on axis (0 x, 2 z) in direction dir.
        static bool GoesOn(List<Bounds> tops, Bounds b, int axis, int dir)
        {
            int across = 2 - axis;
            float edge = dir < 0 ? b.min[axis] : b.max[axis];
            foreach (Bounds o in tops)
                if (Mathf.Abs(o.max.y - b.max.y) < 0.01f && o.min[across] < b.max[across] - 0.01f && o.max[across] > b.min[across] + 0.01f
                    && (dir < 0 ? o.min[axis] < edge - 0.01f && o.max[axis] >= edge - 0.01f : o.max[axis] > edge + 0.01f && o.min[axis] <= edge + 0.01f))
                    return true;
            return false;
        }

        // Unity's default agent type.
        const float AgentHeight = 2f;
        const float AgentRadius = 0.5f;
    }
}
