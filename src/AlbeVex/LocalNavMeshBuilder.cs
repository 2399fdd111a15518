using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace AlbeVex
{
    /// <summary>
    /// Rebuilds the nav mesh round m_Tracked from every NavMeshSourceTag when asked: setting
    /// updateWeight to 1 asks for a rebuild, and the builder sets it to -1 once the mesh is up to
    /// date.
    /// </summary>
    // Builds before the scripts that wait on updateWeight run their Update.
    [DefaultExecutionOrder(-102)]
    public class LocalNavMeshBuilder : MonoBehaviour
    {
        // The centre of the build
        public Transform m_Tracked;
        // The size of the build bounds
        public Vector3 m_Size = new Vector3(80.0f, 20.0f, 80.0f);

        public static int updateWeight = 0;

        NavMeshData m_NavMesh;
        NavMeshDataInstance m_Instance;
        List<NavMeshBuildSource> m_Sources = new List<NavMeshBuildSource>();

        void OnEnable()
        {
            m_NavMesh = new NavMeshData();
            m_Instance = NavMesh.AddNavMeshData(m_NavMesh);
            if (m_Tracked == null)
                m_Tracked = transform;
            UpdateNavMesh();
        }

        void OnDisable()
        {
            m_Instance.Remove();
        }

        void Update()
        {
            if (updateWeight == 1)
            {
                UpdateNavMesh();
            }
        }

        void UpdateNavMesh()
        {
            NavMeshSourceTag.Collect(ref m_Sources);
            NavMeshBuildSettings defaultBuildSettings = NavMesh.GetSettingsByID(0);
            Bounds bounds = new Bounds(m_Tracked.position, m_Size);
            NavMeshBuilder.UpdateNavMeshData(m_NavMesh, defaultBuildSettings, m_Sources, bounds);
            updateWeight = -1;
        }
    }
}
