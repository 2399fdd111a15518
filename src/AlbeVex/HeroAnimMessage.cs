/*
 * Caches the parent object's Hero component at Start for use by animation event handlers.
 */
using UnityEngine;

namespace AlbeVex
{
    public class HeroAnimMessage : MonoBehaviour
    {
        Hero m_hero;

        void Start()
        {
            m_hero = transform.parent.GetComponent<Hero>();
        }
        public void ShootGun(AnimationEvent ev)
        {
            int level = ev.intParameter;
        }
    }
}
