using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// A one-off hit spawned by explosions and floor traps: it deals its AttackData to the attacked
    /// object at once, shows its effect and removes itself.
    /// </summary>
    public class DamageBase : MonoBehaviour
    {
        public GameObject hitEffect;
        public float lifeTime = 1f;

        public void SetAttackData(AttackData data)
        {
            if (data.beAttacker != null)
            {
                DamageData damage = new DamageData();
                // A crit (cri percent chance) deals cridmg percent of the damage.
                damage.isCrit = Random.Range(0f, 100f) < data.cri;
                damage.damagevalue = damage.isCrit ? data.damageValue * data.cridmg / 100f : data.damageValue;
                damage.damageRate = data.damageRate;
                damage.damageVector = data.attackVector;
                data.beAttacker.SendMessage("BeAttack", damage, SendMessageOptions.DontRequireReceiver);
                if (hitEffect != null)
                {
                    GameObject eff = Instantiate(hitEffect, data.beAttacker.transform.position, new Quaternion());
                    Destroy(eff, 2f);
                }
            }
            Destroy(gameObject, lifeTime);
        }
    }
}
