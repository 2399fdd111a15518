/*
 * A damage zone that hurts Hero and Monster objects again and again while they stay inside.
 * Entering adds the object to m_triggerObjList with a timer in the parallel m_objDamageDelayList.
 * Update prunes destroyed objects, advances each timer and, each time a timer passes damageDelay,
 * has CreatDamage spawn a damage object. Leaving removes the entry. A positive stayTime schedules
 * DestroySelf, which stops the child particles, lets them linger a second and removes the zone.
 */
namespace AlbeVex
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class ContinueDamageCube : MonoBehaviour
    {
        public float stayTime = -1f;
        public GameObject damage;
        public GameObject damagehit;
        public float damageValue;
        public float damageDelay;
        /// <summary>
        /// Parallel to m_objDamageDelayList: index i of each list refers to the same object, so
        /// every add and remove must touch both lists.
        /// </summary>
        private List<GameObject> m_triggerObjList;
        private List<float> m_objDamageDelayList;

        private void CreatDamage(GameObject victim)
        {
            if (this.damagehit != null)
            {
                GameObject hitEffect = Object.Instantiate<GameObject>(this.damagehit, victim.transform);
                // The victim needs a CapsuleCollider. The hit effect is parented to the victim and
                // placed the collider's height above its pivot.
                hitEffect.transform.position = victim.transform.position + new Vector3(0f, victim.GetComponent<CapsuleCollider>().height, 0f);
                Object.Destroy(hitEffect, 2f);
            }
            AttackData data;
            data.attacker = base.gameObject;
            data.attackLayer = base.gameObject.layer;
            data.beAttacker = victim;
            // Damage scales with the victim's own Life and adds its Defense; for example, life
            // 200, damageValue 0.1 and defense 5 give 25.
            data.damageValue = victim.GetComponent<ActorBase>().GetActorAttribute(BuffType.Life, false) * this.damageValue+ victim.GetComponent<ActorBase>().GetActorAttribute(BuffType.Defense, false);
            data.damageRate = 1f;
            data.cri = 0f;
            data.cridmg = 0f;
            data.range = 0f;
            data.attackVector = new Vector3();
            GameObject damageObj = Object.Instantiate<GameObject>(this.damage, base.gameObject.transform.position, new Quaternion());
            damageObj.GetComponent<DamageBase>().SetAttackData(data);
        }

        private IEnumerator DestroySelf(float staytime)
        {
            yield return new WaitForSeconds(staytime);
            for (int i = 0; i < base.transform.childCount; i++)
            {
                if (base.transform.GetChild(i).GetComponent<ParticleSystem>() != null)
                {
                    base.transform.GetChild(i).GetComponent<ParticleSystem>().Stop(true);
                }
                Object.Destroy(base.transform.GetChild(i).gameObject, 1f);
            }
            // Detaching lets the children survive the parent's Destroy for their one-second fade.
            base.transform.DetachChildren();
            Object.Destroy(base.gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            if ((other.gameObject.layer == LayerMask.NameToLayer("Hero")) || (other.gameObject.layer == LayerMask.NameToLayer("Monster")))
            {
                if (!this.m_triggerObjList.Contains(other.gameObject))
                {
                    this.m_triggerObjList.Add(other.gameObject);
                    // The timer starts at damageDelay, so the first Update after entering already
                    // exceeds it and deals a hit at once; after that the object is hit about every
                    // damageDelay seconds.
                    this.m_objDamageDelayList.Add(this.damageDelay);
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // Vir_hero is also accepted here, though entry never adds it, so such an object simply
            // matches no entry.
            if (((other.gameObject.layer == LayerMask.NameToLayer("Hero")) || (other.gameObject.layer == LayerMask.NameToLayer("Monster"))) || (other.gameObject.layer == LayerMask.NameToLayer("Vir_hero")))
            {
                int i = 0;
                while (i < this.m_triggerObjList.Count)
                {
                    // After a removal the index is not advanced, because the next entry has
                    // shifted into slot i.
                    if (this.m_triggerObjList[i] == other.gameObject)
                    {
                        this.m_triggerObjList.RemoveAt(i);
                        this.m_objDamageDelayList.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        private void OnTriggerStay(Collider other)
        {
        }

        private void Start()
        {
            this.m_triggerObjList = new List<GameObject>();
            this.m_triggerObjList.Clear();
            this.m_objDamageDelayList = new List<float>();
            this.m_objDamageDelayList.Clear();
            // A stayTime of zero or less, such as the default -1, keeps the zone forever.
            if (this.stayTime > 0f)
            {
                base.StartCoroutine("DestroySelf", this.stayTime);
            }
        }

        private void Update()
        {
            int i = 0;
            while (i < this.m_triggerObjList.Count)
            {
                // A destroyed object compares equal to null under Unity's equality, so this drops
                // victims destroyed while inside before the damage pass indexes them.
                if (this.m_triggerObjList[i] == null)
                {
                    this.m_triggerObjList.RemoveAt(i);
                    this.m_objDamageDelayList.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            for (int j = 0; j < this.m_objDamageDelayList.Count; j++)
            {
                this.m_objDamageDelayList[j] += Time.deltaTime;
                if (this.m_objDamageDelayList[j] > this.damageDelay)
                {
                    // Subtracting damageDelay instead of zeroing keeps the leftover time, so the
                    // hit rhythm does not drift with frame length.
                    this.m_objDamageDelayList[j] -= this.damageDelay;
                    this.CreatDamage(this.m_triggerObjList[j]);
                }
            }
        }
    }
}
