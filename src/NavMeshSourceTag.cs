/*
 * Tags objects whose meshes or terrains feed a runtime navmesh build. Enabled components join
 * static lists shared by all instances and leave them on disable, and Collect turns those lists
 * into build sources. The early execution order runs these callbacks ahead of default-order
 * scripts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[DefaultExecutionOrder(-200)]
public class NavMeshSourceTag : MonoBehaviour
{
    public static List<MeshFilter> m_Meshes = new List<MeshFilter>();
    public static List<Terrain> m_Terrains = new List<Terrain>();

    void OnEnable()
    {
        var m = GetComponent<MeshFilter>();
        // An object with both a MeshFilter and a Terrain is registered in both lists.
        if (m != null)
            m_Meshes.Add(m);

        var t = GetComponent<Terrain>();
        if (t != null)
            m_Terrains.Add(t);
    }

    void OnDisable()
    {
        var m = GetComponent<MeshFilter>();
        if (m != null)
            m_Meshes.Remove(m);

        var t = GetComponent<Terrain>();
        if (t != null)
            m_Terrains.Remove(t);
    }

    public static void Collect(ref List<NavMeshBuildSource> sources)
    {
        // Cleared first, so sources must be non-null and ends with only the current tags, all in
        // area 0.
        sources.Clear();

        for (int i = 0; i < m_Meshes.Count; ++i)
        {
            var mf = m_Meshes[i];
            // Destroyed entries compare equal to null and, like filters without a mesh, are
            // skipped.
            if (mf == null) continue;

            var m = mf.sharedMesh;
            if (m == null) continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Mesh;
            s.sourceObject = m;
            s.transform = mf.transform.localToWorldMatrix;
            s.area = 0;
            sources.Add(s);
        }

        for (int i = 0; i < m_Terrains.Count; ++i)
        {
            var t = m_Terrains[i];
            if (t == null) continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Terrain;
            s.sourceObject = t.terrainData;
            // Terrain system only supports translation offset per tile.
            s.transform = Matrix4x4.TRS(t.transform.position, Quaternion.identity, Vector3.one);
            s.area = 0;
            sources.Add(s);
        }
    }
}
