using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// A laser beam along its forward; ResetSize stretches its collider (and line) to Lenth.
    /// </summary>
    public class DamageLine : MonoBehaviour
    {
        [HideInInspector]
        public float Lenth = 1f;

        public void ResetSize()
        {
            BoxCollider box = GetComponent<BoxCollider>();
            box.size = new Vector3(box.size.x, box.size.y, Lenth);
            box.center = new Vector3(box.center.x, box.center.y, Lenth / 2);
            LineRenderer line = GetComponent<LineRenderer>();
            if (line != null)
            {
                line.useWorldSpace = false;
                line.positionCount = 2;
                line.SetPosition(0, Vector3.zero);
                line.SetPosition(1, new Vector3(0, 0, Lenth));
            }
        }
    }
}
