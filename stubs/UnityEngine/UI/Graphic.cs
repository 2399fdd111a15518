// Engine stand-in (not Unity): UI graphics (Graphic, MaskableGraphic, Image, RawImage, Text) and the vertex helper, holding state only.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;

        public static UIVertex simpleVert
        {
            get { UIVertex v = new UIVertex(); v.normal = new Vector3(0, 0, -1); v.color = new Color32(255, 255, 255, 255); return v; }
        }
    }

    /// <summary>The vertices and triangles a graphic builds in OnPopulateMesh.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> m_verts = new List<UIVertex>();
        readonly List<int> m_indices = new List<int>();

        public int currentVertCount { get { return m_verts.Count; } }
        public int currentIndexCount { get { return m_indices.Count; } }
        public void Clear() { m_verts.Clear(); m_indices.Clear(); }
        public void AddVert(UIVertex v) { m_verts.Add(v); }
        public void AddTriangle(int idx0, int idx1, int idx2) { m_indices.Add(idx0); m_indices.Add(idx1); m_indices.Add(idx2); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_verts[i]; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public bool raycastTarget = true;
        [System.NonSerialized] VertexHelper m_mesh;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        /// <summary>The vertices of the last rebuild (nothing is drawn).</summary>
        internal VertexHelper mesh { get { return m_mesh; } }

        /// <summary>
        /// Only the vertices are rebuilt in this stub; Unity's SetAllDirty also marks layout and
        /// material dirty.
        /// </summary>
        public virtual void SetAllDirty() { SetVerticesDirty(); }

        /// <summary>Rebuilds the mesh at once through OnPopulateMesh (Unity waits for the canvas update).</summary>
        public virtual void SetVerticesDirty()
        {
            if (m_mesh == null) m_mesh = new VertexHelper();
            OnPopulateMesh(m_mesh);
        }

        /// <summary>Default: one quad over the rect.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            RectTransform rt = rectTransform;
            if (rt == null) return;
            Rect r = rt.rect;
            // uv0 stays zero at all four corners here, while Unity's default quad spans UVs (0,0)
            // to (1,1); Image gets this plain quad whatever its sprite, type or fill.
            UIVertex v = UIVertex.simpleVert;
            v.color = color;
            v.position = new Vector3(r.xMin, r.yMin); vh.AddVert(v);
            v.position = new Vector3(r.xMin, r.yMax); vh.AddVert(v);
            v.position = new Vector3(r.xMax, r.yMax); vh.AddVert(v);
            v.position = new Vector3(r.xMax, r.yMin); vh.AddVert(v);
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite;
        public Sprite overrideSprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public int fillOrigin;
        public bool fillClockwise = true;
        public bool preserveAspect;
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public bool supportRichText = true;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        // Plain glyph metrics (no font is loaded): Latin characters half an em wide, wider scripts one em.
        float CharWidth(char c) { return c < 0x2E80 ? fontSize * 0.5f : fontSize; }

        // Line widths after wrapping at max (0: no wrapping).
        List<float> Lines(float max)
        {
            List<float> lines = new List<float>();
            foreach (string para in m_Text.Split('\n'))
            {
                float w = 0f;
                foreach (char c in para)
                {
                    float cw = CharWidth(c);
                    if (max > 0 && w > 0 && w + cw > max) { lines.Add(w); w = 0f; }
                    w += cw;
                }
                lines.Add(w);
            }
            return lines;
        }

        /// <summary>
        /// Widths come from CharWidth, not from a loaded font's glyphs as in Unity: at fontSize 14,
        /// "abc\nde" gives lines of 21 and 14, so 21, and in a rect at least 21 wide
        /// preferredHeight is 2 × 14 × 1 = 28.
        /// </summary>
        public float preferredWidth { get { float w = 0; foreach (float l in Lines(0f)) w = Mathf.Max(w, l); return w; } }
        public float preferredHeight { get { return m_Text.Length == 0 ? 0f : Lines(rectTransform != null ? rectTransform.rect.width : 0f).Count * fontSize * lineSpacing; } }
    }
}
