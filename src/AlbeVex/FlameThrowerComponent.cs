/*
 * Runs an independent flame cycle per anchor. After startDelay[i], and then every shootDelay[i] +
 * fireTime[i] seconds, it spawns fireBullet[i] attached to anchor[i], carrying this unit's attack
 * and crit values, and removes it after fireTime[i]. All per-anchor arrays share the index i and
 * must be at least as long as anchor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AlbeVex
{
    public class FlameThrowerComponent : MonoBehaviour
    {
        public Transform[] anchor;
        public GameObject[] fireBullet;
        public float[] shootDelay;
        public float[] fireTime;
        public float[] startDelay;

        private List<float> m_dlList;

        // Use this for initialization
        void Awake()
        {
            m_dlList = new List<float>();
            m_dlList.Clear();
            for (int i = 0; i < anchor.Length; i++)
            {
                // Same timer pre-load as a single cycle: anchor i first fires once startDelay[i]
                // seconds have passed.
                m_dlList.Add(-startDelay[i] + shootDelay[i] + fireTime[i]);
            }
        }

        // Update is called once per frame
        void Update()
        {
            for (int i = 0; i < m_dlList.Count; i++)
            {
                m_dlList[i] += Time.deltaTime;
                if (m_dlList[i] > shootDelay[i] + fireTime[i])
                {
                    // Subtracting the full period keeps any overshoot for the next cycle.
                    m_dlList[i] -= shootDelay[i];
                    m_dlList[i] -= fireTime[i];
                    // The anchor index is passed as the coroutine's single argument.
                    StartCoroutine("OpenFire", i);
                }
            }
        }

        IEnumerator OpenFire(int index)
        {
            GameObject bu = Instantiate(fireBullet[index], anchor[index].position, Quaternion.identity);
            bu.GetComponent<AttackBase>().shooter = this.gameObject;
            bu.GetComponent<AttackBase>().shooterLayer = this.gameObject.layer;
            bu.GetComponent<AttackBase>().shooterDamage = gameObject.GetComponent<AttributeComponent>().GetActorAttribute(BuffType.Attack);
            bu.GetComponent<AttackBase>().damageRate = 1;
            bu.GetComponent<AttackBase>().cri = gameObject.GetComponent<AttributeComponent>().GetActorAttribute(BuffType.Cri);
            bu.GetComponent<AttackBase>().cridmg = gameObject.GetComponent<AttributeComponent>().GetActorAttribute(BuffType.CriDmg);
            bu.layer = LayerMask.NameToLayer("Bullet_Monstor");
            bu.transform.SetParent(anchor[index]);
            bu.transform.localPosition = Vector3.zero;
            bu.transform.localRotation = Quaternion.identity;
            yield return new WaitForSeconds(fireTime[index]);
            // Child particle systems are stopped and destroyed one second later, and detaching
            // them before Destroy(bu) keeps them from being removed along with their parent, so
            // emitted particles can fade out.
            for (int i = 0; i < bu.transform.childCount;i++ )
            {
                if (bu.transform.GetChild(i).GetComponent<ParticleSystem>() != null)
                {
                    bu.transform.GetChild(i).GetComponent<ParticleSystem>().Stop(true);
                }
                Destroy(bu.transform.GetChild(i).gameObject,1);
            }
            bu.transform.DetachChildren();
            Destroy(bu);
        }
    }
}
