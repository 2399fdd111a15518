/*
 * Fires laser lines on a fixed cycle. After startDelay, and then every shootDelay + damageTime
 * seconds, it spawns one damageline prefab per start point, stamps each with this unit's attack,
 * crit values and layer, and removes them after damageTime. While they live, each frame stretches
 * line i from starts[i] toward ends[i], so damageline and ends are matched to starts by index and
 * need at least as many entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AlbeVex
{

    /// <summary>
    ///     BOSS4，定时射出激光线
    /// </summary>
    public class DamageLineComponent : MonoBehaviour
    {
        public Transform[] starts;
        public Transform[] ends;

        public GameObject[] damageline;

        public float shootDelay;
        public float damageTime;
        public float startDelay;

        private float m_delay = 0;
        private List<GameObject> m_damageline;

        // Use this for initialization
        private void Awake()
        {
            m_damageline = new List<GameObject>();
            m_damageline.Clear();
            // Pre-loads the timer so the first cycle fires once startDelay seconds have
            // accumulated; e.g. startDelay 2, shootDelay 3 and damageTime 1 start the timer at 2,
            // fire after 2 s, then every 4 s.
            m_delay = -startDelay + shootDelay + damageTime;
        }

        // Update is called once per frame
        private void Update()
        {
            m_delay += Time.deltaTime;
            if (m_delay > shootDelay + damageTime)
            {
                // Subtracting one period instead of zeroing carries leftover frame time into the
                // next cycle.
                m_delay = m_delay - shootDelay - damageTime;
                // Restarting cuts off a run still waiting out damageTime; the lines it left are
                // removed at the start of the new run.
                StopCoroutine("ShowDamageLine");
                StartCoroutine("ShowDamageLine");
            }
            UpdateDamageline();
        }

        private IEnumerator ShowDamageLine()
        {
            for (int j = 0; j < m_damageline.Count; j++)
            {
                //子弹设置为为激活或者死亡
                m_damageline[j].SetActive(false);
                Destroy(m_damageline[j]);
            }
            m_damageline.Clear();
            for (int i = 0; i < starts.Length; i++)
            {
                GameObject bu = Instantiate(damageline[i]);
                bu.GetComponent<AttackBase>().shooter = gameObject;
                bu.GetComponent<AttackBase>().shooterLayer = this.gameObject.layer;
                bu.GetComponent<AttackBase>().shooterDamage = gameObject.GetComponent<AttributeComponent>().GetActorAttribute(BuffType.Attack);
                bu.GetComponent<AttackBase>().damageRate = 1;
                bu.GetComponent<AttackBase>().cri = gameObject.GetComponent<AttributeComponent>().GetActorAttribute(BuffType.Cri);
                bu.GetComponent<AttackBase>().cridmg = gameObject.GetComponent<AttributeComponent>().GetActorAttribute(BuffType.CriDmg);

                bu.layer = LayerMask.NameToLayer("Bullet_Monstor");
                bu.transform.SetParent(transform);
                m_damageline.Add(bu);
            }

            yield return new WaitForSeconds(damageTime);
            for (int j = 0; j < m_damageline.Count; j++)
            {
                //子弹设置为为激活或者死亡
                Destroy(m_damageline[j]);
            }
            m_damageline.Clear();
        }

        private void UpdateDamageline()
        {
            for (int i = 0; i < m_damageline.Count; i++)
            {
                m_damageline[i].transform.position = starts[i].position;
                m_damageline[i].transform.LookAt(ends[i]);
                // Length is recomputed every frame so the line follows moving endpoints.
                m_damageline[i].GetComponent<DamageLine>().Lenth = (ends[i].position - starts[i].position).magnitude;
                m_damageline[i].GetComponent<DamageLine>().ResetSize();
            }
        }
    }
}
