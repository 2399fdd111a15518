/*
 * Shield actor that follows a hero for a set time, moving the hero to the Vir_hero layer while
 * active. When time or the shield's life runs out, it restores the Hero layer, destroys itself and
 * spawns an effect parented to the hero for 3 seconds.
 */
using UnityEngine;
using System.Collections;

namespace AlbeVex
{
    public class HeroShield : ActorBase
    {
        public GameObject endEff;
        public GameObject m_hero;

        public void ShieldHero(GameObject hero, float holdtime)
        {
            m_hero = hero;
            // The coroutine is started by name, so the string must stay "StartShield".
            StartCoroutine("StartShield", holdtime);
        }

        public override void BeAttack(DamageData damagenum)
        {
            // Defense reduces the damage before the m_actorwudi check, which drops any positive
            // damage while it is above 0.
            damagenum.CalDamage(GetActorAttribute(BuffType.Defense, false), 0);

            if (m_actorwudi > 0 && damagenum.calDamageValue > 0)
            {
                return;
            }
            float oldlifep = m_currectLife / GetActorAttribute(BuffType.Life, false);
            m_currectLife -= damagenum.calDamageValue;
            float lifep = m_currectLife / GetActorAttribute(BuffType.Life, false);

            if (m_currectLife <= 0)
            {
                // The hero's layer is restored before the shield disappears.
                m_hero.GetComponent<Hero>().BaseLayer = LayerMask.NameToLayer("Hero");
                m_hero.layer = LayerMask.NameToLayer("Hero");

                // Destroy takes effect at the end of the frame, so this transform's position is
                // still valid for spawning deadAnim.
                GameObject.Destroy(gameObject);
                if (deadAnim != null)
                {
                    GameObject obj = GameObject.Instantiate(deadAnim, transform.position, new Quaternion());
                    obj.transform.SetParent(m_hero.transform, true);
                    GameObject.Destroy(obj, 3);
                }
            }
        }

        IEnumerator StartShield(float st)
        {
            m_hero.GetComponent<Hero>().BaseLayer = LayerMask.NameToLayer("Vir_hero");
            m_hero.layer = LayerMask.NameToLayer("Vir_hero");

            float delay = 0;
            // Stays on the hero each frame until st seconds have passed.
            while (delay < st)
            {
                transform.position = m_hero.transform.position;
                delay += Time.deltaTime;
                yield return null;
            }
            m_hero.GetComponent<Hero>().BaseLayer = LayerMask.NameToLayer("Hero");
            m_hero.layer = LayerMask.NameToLayer("Hero");

            GameObject.Destroy(gameObject);
            if (endEff != null)
            {
                GameObject obj = GameObject.Instantiate(endEff, transform.position, new Quaternion());
                obj.transform.SetParent(m_hero.transform, true);
                GameObject.Destroy(obj, 3);
            }
        }
    }
}
