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

        // Taken each time it comes in: a monster trigger places its monsters while they are off.
        void OnEnable()
        {
            loadPos = transform.position;
        }
    }
}
