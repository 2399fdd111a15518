// Engine stand-in (not Unity): Mesh data, MeshFilter, and Terrain/TerrainData holders (nothing is drawn).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        /// <summary>
        /// Unlike Unity, whose triangles, uv and normals properties hand out copies and whose
        /// triangles setter checks indices against the vertex count, these are plain fields here:
        /// an array read from them is the mesh's own, and nothing is checked.
        /// </summary>
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public Bounds bounds;
        internal MeshFilter m_owner;   // the filter whose own copy this is (MeshFilter.mesh)

        /// <summary>Setting the vertices recalculates the bounds, as in Unity.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public int vertexCount { get { return m_vertices.Length; } }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            normals = new Vector3[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = m_vertices[0], max = m_vertices[0];
            foreach (Vector3 v in m_vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Each vertex normal is the normalised sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 f = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }

        internal Mesh Copy()
        {
            Mesh m = new Mesh();
            m.name = name + " Instance";
            m.m_vertices = (Vector3[])m_vertices.Clone();
            m.triangles = (int[])triangles.Clone();
            m.uv = (Vector2[])uv.Clone();
            m.normals = (Vector3[])normals.Clone();
            m.bounds = bounds;
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;

        /// <summary>This filter's own copy of its mesh, made on first use as in Unity.</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null || !ReferenceEquals(sharedMesh.m_owner, this))
                {
                    sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
                    sharedMesh.m_owner = this;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; if (value != null) value.m_owner = this; }
        }
    }

    public sealed class TerrainData : Object
    {
        public Vector3 size = new Vector3(1000, 600, 1000);
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }
}
