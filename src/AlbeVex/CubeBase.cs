/*
 * Base class for map cubes, holding a hidden type tag and a hit sound; its hit, wave and highlight
 * hooks do nothing unless overridden.
 */
namespace AlbeVex
{
    using UnityEngine;

    public class CubeBase : MonoBehaviour
    {
        [HideInInspector]
        public CubeType type;
        public AudioClip beHitSound;

        public virtual void BeHit(GameObject hiter)
        {
        }

        public virtual void CubeWave()
        {
        }

        public virtual void HightLightFlash()
        {
        }
    }
}
