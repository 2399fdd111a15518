using UnityEngine;
using System.Collections.Generic;

namespace AlbeVex
{
    /// <summary>
    /// Damage carried by a bullet, beam, flame or ground shape. The spawner copies the shooter's
    /// stats in; it hurts the other side through BeAttack: the hero's shots hit monsters and
    /// props, everything else hits the hero (or its shield) and props. Walls stop bullets.
    /// </summary>
    public class AttackBase : MonoBehaviour
    {
        [HideInInspector]
        public GameObject shooter;
        [HideInInspector]
        public int shooterLayer;
        [HideInInspector]
        public float shooterDamage;
        [HideInInspector]
        public float damageRate = 1f;
        [HideInInspector]
        public float cri;
        [HideInInspector]
        public float cridmg;

        public float speed = 0f;//飞行速度 0为不动
        public float lifeTime = 0f;//大于0时到时删除
        public bool destroyOnHit = true;//子弹命中即消失 激光火焰持续伤害
        public float hitDelay = 0.5f;//持续伤害的间隔
        public GameObject hitEffect;

        private Dictionary<GameObject, float> m_hitTime = new Dictionary<GameObject, float>();
        private bool m_isEnd = false;

        void Start()
        {
            if (lifeTime > 0)
            {
                Destroy(gameObject, lifeTime);
            }
        }

        void Update()
        {
            if (speed > 0)
            {
                transform.position += transform.forward * speed * Time.deltaTime;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            HitCheck(other.gameObject);
        }

        void OnTriggerStay(Collider other)
        {
            if (!destroyOnHit)
            {
                HitCheck(other.gameObject);
            }
        }

        void HitCheck(GameObject obj)
        {
            if (m_isEnd || obj == shooter)
            {
                return;
            }
            if (obj.layer == LayerMask.NameToLayer("Map_static"))
            {
                if (destroyOnHit)
                {
                    EndAttack();
                }
                return;
            }
            if (((1 << obj.layer) & GetTargetMask()) == 0)
            {
                return;
            }
            // A target staying inside a beam or flame is hit again every hitDelay seconds.
            if (m_hitTime.ContainsKey(obj) && Time.time - m_hitTime[obj] < hitDelay)
            {
                return;
            }
            m_hitTime[obj] = Time.time;
            obj.SendMessage("BeAttack", GetDamageData(), SendMessageOptions.DontRequireReceiver);
            if (hitEffect != null)
            {
                GameObject eff = Instantiate(hitEffect, transform.position, transform.rotation);
                Destroy(eff, 2f);
            }
            if (destroyOnHit)
            {
                EndAttack();
            }
        }

        void EndAttack()
        {
            m_isEnd = true;
            Destroy(gameObject);
        }

        public int GetTargetMask()
        {
            int layer = 0;
            if (shooterLayer == LayerMask.NameToLayer("Hero") || shooterLayer == LayerMask.NameToLayer("Vir_hero"))
            {
                layer |= 1 << LayerMask.NameToLayer("Monster");
                layer |= 1 << LayerMask.NameToLayer("FlyMonster");
                layer |= 1 << LayerMask.NameToLayer("Map_dynamic");
            }
            else
            {
                layer |= 1 << LayerMask.NameToLayer("Hero");
                layer |= 1 << LayerMask.NameToLayer("Map_dynamic");
            }
            return layer;
        }

        /// <summary>
        /// A crit (cri percent chance) deals cridmg percent, e.g. 150 gives 1.5 times the attack.
        /// </summary>
        public DamageData GetDamageData()
        {
            DamageData data = new DamageData();
            data.isCrit = Random.Range(0f, 100f) < cri;
            data.damagevalue = data.isCrit ? shooterDamage * cridmg / 100f : shooterDamage;
            data.damageRate = damageRate;
            data.damageVector = transform.forward;
            return data;
        }
    }
}
