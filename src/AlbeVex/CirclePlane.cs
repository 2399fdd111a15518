using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Floor warning ring of radius radio in the local XZ plane, drawn like PolygonPlane and
    /// rebuilt every frame.
    /// </summary>
    public class CirclePlane : MonoBehaviour
    {
        public float radio = 1f;
        public int pointnum = 36;
        public float width = 0.1f;

        private LineRenderer m_linerender;

        void Awake()
        {
            m_linerender = GetComponent<LineRenderer>();
        }

        void Update()
        {
            m_linerender.loop = true;
            m_linerender.widthMultiplier = width;
            m_linerender.useWorldSpace = false;
            m_linerender.positionCount = pointnum;
            float dif = (360.0f / pointnum) * Mathf.Deg2Rad;
            for (int i = 0; i < pointnum; i++)
            {
                m_linerender.SetPosition(i, new Vector3(radio * Mathf.Cos(dif * i), 0, radio * Mathf.Sin(dif * i)));
            }
        }
    }
}
