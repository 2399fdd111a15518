using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// An enemy. Its life, attack and defense come from the monster config for its type and
    /// level; its AI (AIbase) and animator states decide what it does.
    /// </summary>
    public class Monster : ActorBase
    {
        /// <summary>
        /// Bullet group prefabs, picked by the id an animation event sends.
        /// </summary>
        public GameObject[] bulletGroup;

        public override void InitData()
        {
            base.InitData();
            m_currectLife = GetActorAttribute(BuffType.Life);
        }

        public override void ResetAttribute(int index, int level)
        {
            base.ResetAttribute(index, level);
            MonsterAttribute attr = ActorAttributeConfig.GetIns().GetMonsterAttr(index, level);
            lifeBase = attr.hp;
            defense = attr.def;
            damage = attr.attack;
            SetActorAttribute(BuffType.Life, lifeBase);
            SetActorAttribute(BuffType.Defense, defense);
            SetActorAttribute(BuffType.Attack, damage);
            m_currectLife = GetActorAttribute(BuffType.Life);
        }

        /// <summary>
        /// Animation event: spawns bullet group intParameter floatParameter above the ground, turned
        /// to the target, and hands every bullet in it this monster's attack stats.
        /// </summary>
        public void LoadBulletGroup(AnimationEvent e)
        {
            Vector3 dir = transform.forward;
            GameObject target = GetComponent<AIbase>().target;
            if (target != null)
            {
                dir = target.transform.position - transform.position;
                dir.y = 0;
            }
            GameObject group = Instantiate(bulletGroup[e.intParameter], transform.position + new Vector3(0, e.floatParameter, 0), Quaternion.LookRotation(dir));
            foreach (AttackBase ab in group.GetComponentsInChildren<AttackBase>(true))
            {
                ab.shooter = gameObject;
                ab.shooterLayer = gameObject.layer;
                ab.shooterDamage = GetActorAttribute(BuffType.Attack);
                ab.damageRate = GetActorAttribute(BuffType.AttackRate);
                ab.cri = GetActorAttribute(BuffType.Cri);
                ab.cridmg = GetActorAttribute(BuffType.CriDmg);
            }
        }
    }
}
