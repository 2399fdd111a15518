using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Base of the props standing on the map (barrels, cannons); each keeps its own life and
    /// BeAttack.
    /// </summary>
    public class MapObj : MonoBehaviour
    {
    }
}
