using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Scene slot for the path planner of the generated map; agents walk on the nav mesh that
    /// LocalNavMeshBuilder rebuilds, so it holds no state of its own.
    /// </summary>
    public class PathManagerComponent : MonoBehaviour
    {
    }
}
