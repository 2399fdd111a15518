/*
 * Draws a regular polygon of pointnum vertices and radius radio in the local XZ plane with the
 * attached LineRenderer, rebuilding it every frame so field changes show at once.
 */
using UnityEngine;

public class PolygonPlane : MonoBehaviour
{
    [Range(2, 50)]
    public int pointnum;
    public float radio;
    public float width = 0.3f;

    private LineRenderer m_linerender;
    // Use this for initialization
    void Awake()
    {
        m_linerender = GetComponent<LineRenderer>();
    }

    void Start()
    {
        PolygonUpdate();
    }

    // Update is called once per frame
    void Update()
    {
        PolygonUpdate();
    }

    void PolygonUpdate()
    {
        // Below three points the line stays open; with two points the vertices land at 0 and 180
        // degrees, forming a single diameter.
        if (pointnum < 3)
        {
            m_linerender.loop = false;
        }
        else
        {
            m_linerender.loop = true;
        }
        m_linerender.widthMultiplier = width;
        m_linerender.useWorldSpace = false;
        m_linerender.positionCount = pointnum;
        // e.g. 6 points give a 60 degree step between vertices.
        float dif = (360.0f / pointnum) * Mathf.Deg2Rad;
        for (int i = 0; i < pointnum; i++)
        {
            Vector3 p = new Vector3();
            float rad = dif * i;
            p.x = radio * Mathf.Cos(rad);
            p.z = radio * Mathf.Sin(rad);
            p.y = 0;
            m_linerender.SetPosition(i, p);
        }
        
    }
}
