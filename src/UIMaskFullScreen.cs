/*
 * UI graphic that covers its whole rect except a rectangular hole matching the arrow
 * RectTransform, built as four quads around the hole. Each frame DoUpdate copies the arrow's
 * anchoredPosition and sizeDelta into center and size, marking the graphic dirty only when they
 * change, so that OnPopulateMesh rebuilds the mesh. Raycasts are blocked over the covered area and
 * pass through inside the arrow rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMaskFullScreen : MaskableGraphic, ICanvasRaycastFilter
{


    public enum ColorType
    {
        All_dark, Round_dark
    }
    /// <summary>
    /// Round_dark makes the outer-edge vertices of the left and right quads transparent, so those
    /// strips fade toward the rect edge; All_dark keeps every vertex at the graphic color.
    /// </summary>
    public ColorType colortype = ColorType.Round_dark;

    public RectTransform arrow;
    public Vector2 center = Vector2.zero;
    public Vector2 size = new Vector2(100, 100);

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Returns false inside the arrow rect, so clicks in the hole reach whatever lies under
        // this graphic.
        return  !RectTransformUtility.RectangleContainsScreenPoint(
                                           this.arrow,
                                           sp,
                                           eventCamera);
    }

    public void DoUpdate()
    {
        if (arrow && (center != arrow.anchoredPosition || size != arrow.sizeDelta))
        {

            center = arrow.anchoredPosition;
            size = arrow.sizeDelta;
            this.SetAllDirty();
        }
    }

    protected override void OnPopulateMesh(VertexHelper vbo)
    {
        // Rect edges relative to the pivot, as left, bottom, right, top; e.g. a 1080 by 1920 rect
        // with a centered pivot gives (-540, -960, 540, 960).
        Vector4 outer = new Vector4(-rectTransform.pivot.x * rectTransform.rect.width, -rectTransform.pivot.y * rectTransform.rect.height, (1 - rectTransform.pivot.x) * rectTransform.rect.width, (1 - rectTransform.pivot.y) * rectTransform.rect.height);
        // Hole edges in the same order, with center and size used as local coordinates; center
        // (0,0) and size 100 by 100 give (-50, -50, 50, 50).
        Vector4 hole = new Vector4(center.x - (size.x / 2), center.y - (size.y / 2), center.x + size.x * 0.5f, center.y + size.y * 0.5f);
        vbo.Clear();
        UIVertex vertex = UIVertex.simpleVert;
        Color color = this.color;
        if (colortype == ColorType.Round_dark)
        {
            color.a = 0f;
        }
        // Left strip, full height, from the rect's left edge to the hole's left edge; vertices
        // 0-3.
        vertex.position = new Vector2(outer.x, outer.y);
        vertex.color = color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(outer.x, outer.w);
        vertex.color = color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(hole.x, outer.w);
        vertex.color = this.color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(hole.x, outer.y);
        vertex.color = this.color;
        vbo.AddVert(vertex);

        vbo.AddTriangle(0, 1, 2);
        vbo.AddTriangle(2, 3, 0);

        // Top strip above the hole, between its left and right edges; vertices 4-7, so each
        // triangle index depends on how many vertices were added before it.
        vertex.position = new Vector2(hole.x, hole.w);
        vertex.color = this.color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(hole.x, outer.w);
        vertex.color = this.color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(hole.z, outer.w);
        vertex.color = this.color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(hole.z, hole.w);
        vertex.color = this.color;
        vbo.AddVert(vertex);

        vbo.AddTriangle(4, 5, 6);
        vbo.AddTriangle(6, 7, 4);

        // Right strip, full height, from the hole's right edge to the rect's right edge; vertices
        // 8-11.
        vertex.position = new Vector2(hole.z, outer.y);
        vertex.color = this.color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(hole.z, outer.w);
        vertex.color = this.color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(outer.z, outer.w);
        vertex.color = color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(outer.z, outer.y);
        vertex.color = color;
        vbo.AddVert(vertex);
        vbo.AddTriangle(8, 9, 10);
        vbo.AddTriangle(10, 11, 8);

        // Bottom strip below the hole; vertices 12-15.
        vertex.position = new Vector2(hole.x, outer.y);
        vertex.color = this.color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(hole.x, hole.y);
        vertex.color = this.color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(hole.z, hole.y);
        vertex.color = this.color;
        vbo.AddVert(vertex);
        vertex.position = new Vector2(hole.z, outer.y);
        vertex.color = this.color;
        vbo.AddVert(vertex);

        vbo.AddTriangle(12, 13, 14);
        vbo.AddTriangle(14, 15, 12);
    }
    // Update is called once per frame
    void Update()
    {
        DoUpdate();
    }
}
