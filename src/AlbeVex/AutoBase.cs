using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Sits on a summoned enemy next to its Animator; loadPos is where the summon lands (the spot
    /// it was spawned at).
    /// </summary>
    public class AutoBase : MonoBehaviour
    {
        [HideInInspector]
        public Vector3 loadPos;

        void Awake()
        {
            loadPos = transform.position;
        }
    }
}
