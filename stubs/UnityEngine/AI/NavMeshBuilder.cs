// Engine stand-in (not Unity): run-time nav-mesh building types; a build finishes at once and only records what it was given.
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
        internal Bounds m_Bounds;
        internal int m_SourceCount;
        internal bool m_Added;
    }

    public struct NavMeshDataInstance
    {
        internal NavMeshData m_Data;

        public void Remove() { if (m_Data != null) m_Data.m_Added = false; }
    }

    public static class NavMeshBuilder
    {
        public static bool UpdateNavMeshData(NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds)
        {
            if (data == null) return false;
            data.m_Bounds = localBounds;
            data.m_SourceCount = sources != null ? sources.Count : 0;
            return true;
        }
    }
}
