// Engine stand-in (not Unity): run-time nav-mesh building types; a build finishes at once and only records what it was given.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshBuildSourceShape { Mesh = 0, Terrain = 1, Box = 2, Sphere = 3, Capsule = 4, ModifierBox = 5 }

    public struct NavMeshBuildSource
    {
        public Matrix4x4 transform;
        public Vector3 size;
        public NavMeshBuildSourceShape shape;
        public int area;
        public Object sourceObject;
        public Component component;
    }

    public struct NavMeshBuildSettings
    {
        public int agentTypeID;
        public float agentRadius;
        public float agentHeight;
    }

    public class NavMeshData : Object
    {
        internal Vector3 m_Position;
        internal Quaternion m_Rotation = Quaternion.identity;
        internal Bounds m_Bounds;
        internal int m_SourceCount;
        internal bool m_Added;

        public NavMeshData() { }
        public NavMeshData(int agentTypeID) { }
    }

    public struct NavMeshDataInstance
    {
        internal NavMeshData m_Data;

        public bool valid { get { return m_Data != null && m_Data.m_Added; } }
        public void Remove() { if (m_Data != null) m_Data.m_Added = false; }
    }

    public static class NavMeshBuilder
    {
        public static NavMeshData BuildNavMeshData(NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources,
            Bounds localBounds, Vector3 position, Quaternion rotation)
        {
            var data = new NavMeshData(buildSettings.agentTypeID);
            data.m_Position = position;
            data.m_Rotation = rotation;
            UpdateNavMeshData(data, buildSettings, sources, localBounds);
            return data;
        }

        public static bool UpdateNavMeshData(NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds)
        {
            if (data == null) return false;
            data.m_Bounds = localBounds;
            data.m_SourceCount = sources != null ? sources.Count : 0;
            return true;
        }

        public static AsyncOperation UpdateNavMeshDataAsync(NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds)
        {
            UpdateNavMeshData(data, buildSettings, sources, localBounds);
            return new AsyncOperation();
        }
    }
}
