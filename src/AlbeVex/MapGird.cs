using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// One cell of the generated map. Its cubes are children named after their layer: "0" is the
    /// floor cube, "1" the block standing on it.
    /// </summary>
    public class MapGird : MonoBehaviour
    {
        public AutoCubeConfig autoCubeConfig;
        public int wIndex;
        public int hIndex;

        /// <summary>
        /// 0 means no floor, 1 a free floor cell, 2 a cell blocked by a layer-1 cube.
        /// </summary>
        public int GetGirdState()
        {
            if (transform.Find("1") != null)
            {
                return 2;
            }
            if (transform.Find("0") != null)
            {
                return 1;
            }
            return 0;
        }

        public void RemoveCube(int layer)
        {
            Transform cube = transform.Find(layer.ToString());
            while (cube != null)
            {
                // Taken off the cell at once, so a cube added under the same name right after is
                // the only one found.
                cube.SetParent(null, true);
                Destroy(cube.gameObject);
                cube = transform.Find(layer.ToString());
            }
        }
    }
}
