using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// An object moved by CubeMoveAnim and its resting position.
    /// </summary>
    public class CubeInfor
    {
        public GameObject cube;
        public Vector3 basePos;
    }
}
