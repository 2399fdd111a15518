/*
 * Builds a per-unit attribute table in Awake and answers lookups by BuffType. Attack and life come
 * from the monster config entry for monsterindex at the map's current monster level, while move
 * speed, crit chance and crit damage come from this component's inspector fields.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AlbeVex
{
    /// <summary>
    ///     战斗单位的属性计算类
    /// </summary>
    public class AttributeComponent : MonoBehaviour
    {
        public float moveSpeed = 0;
        public float damage = 0;
        public float cri = 0;
        public float criDmg;
        public float weight;
        public int monsterindex = 4;
        public float lifeBase = 10;

        private Dictionary<BuffType, float> m_attribute;

        private void Awake()
        {
            MonsterAttribute attr = ActorAttributeConfig.GetIns().GetMonsterAttr(monsterindex,AutoMapConfig.GetIns().MonsterLevel);
            m_attribute = new Dictionary<BuffType, float>();
            m_attribute.Clear();
            m_attribute.Add(BuffType.Attack, attr.attack);//原始攻击力 技能效果*buff
            m_attribute.Add(BuffType.Life, attr.hp);
            m_attribute.Add(BuffType.Move, moveSpeed);
            m_attribute.Add(BuffType.Cri, cri);
            m_attribute.Add(BuffType.CriDmg, criDmg);
        }

        /// <summary>
        /// Any type not stored in Awake reads as 0, so callers can query freely; Awake must have
        /// run first, since the table is created there.
        /// </summary>
        public float GetActorAttribute(BuffType type)
        {
            float value = 0;
            if(m_attribute.ContainsKey(type))
            {
                value = m_attribute[type];
            }
            else
            {
                value = 0;
            }
            return value;
        }
    }
}
