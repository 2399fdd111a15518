/*
 * SetRewardInfor only stores the type, monster kind and level; LoadReward later passes them, with
 * this object's position, to LoadChestReward, which can also be called directly with any position.
 * LoadChestReward turns the type into base amounts, scales gold and exp, and hands each kind of
 * loot to DropItem, the GunEnergy loop or DropGun. Every pickup is parented under
 * AutoGameControl's lootTrans. SetRewardInfor has to run before LoadReward, or the defaults below
 * are paid.
 */
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Loot of a monster, chest or mini game, set by its spawner. LoadReward drops it where this
    /// object stands: gold, gems, exp and life as AutoReward pickups, energy as GunEnergy, and a
    /// gun for bosses and big chests. Gold and exp grow with the level and the GOLD and EXP talents.
    /// </summary>
    public class DeadReward : MonoBehaviour
    {
        /// <summary>
        /// Defaults if SetRewardInfor is never called: a normal monster of kind 0 at level 0,
        /// paying 2 gold, 2 exp and 1 energy before scaling.
        /// </summary>
        private RewardType m_rewardtype = RewardType.NormalMonster;
        private int m_mtype = 0;
        private int m_level = 0;

        public void SetRewardInfor(RewardType rtype, int mtype, int level)
        {
            m_rewardtype = rtype;
            m_mtype = mtype;
            m_level = level;
        }

        public void LoadReward()
        {
            LoadChestReward(transform.position, m_rewardtype, m_mtype, m_level);
        }

        public void LoadChestReward(Vector3 pos, RewardType rtype, int mtype, int level)
        {
            int gold = 0;
            int gem = 0;
            int exp = 0;
            int energy = 0;
            float lifeRate = 0;
            bool gun = false;
            // There is no default case, so a type not listed here keeps every amount at zero and
            // drops nothing.
            switch (rtype)
            {
                case RewardType.NormalMonster:
                    // Each step of mtype adds one gold and one exp, e.g. mtype 3 gives 5 of each
                    // before scaling.
                    gold = 2 + mtype; exp = 2 + mtype; energy = 1; lifeRate = 0.1f;
                    break;
                case RewardType.ElitMonster:
                    gold = 10; gem = 1; exp = 10; energy = 3; lifeRate = 0.3f;
                    break;
                case RewardType.BossMonster:
                case RewardType.BossMonster_First:
                case RewardType.BossMonster_Challenge:
                    gold = 50; gem = 5; exp = 50; energy = 5; lifeRate = 1; gun = true;
                    break;
                case RewardType.LittleChest:
                    gold = 10; energy = 2;
                    break;
                case RewardType.MiddleChest:
                    gold = 20; gem = 1; energy = 3; lifeRate = 0.5f;
                    break;
                case RewardType.BigChest:
                    gold = 40; gem = 3; energy = 5; lifeRate = 1; gun = true;
                    break;
                case RewardType.Lottery_2:
                    gold = 30;
                    break;
                case RewardType.Lottery_3:
                    gold = 60; gem = 3;
                    break;
                case RewardType.MiniGame:
                    gold = 30; gem = 1; energy = 3;
                    break;
            }
            // e.g. 4 gold at level 5 with a 0.2 GOLD talent gives 4 * 2 * 1.2 = 9.
            gold = (int)(gold * (1 + level * 0.2f) * (1 + AttributeConfig.GetIns().GetAttributeByType(AttributeType.GOLD)));
            // Exp scales like gold but with the EXP talent, and the cast truncates. Gems, energy
            // and life are never scaled.
            exp = (int)(exp * (1 + level * 0.2f) * (1 + AttributeConfig.GetIns().GetAttributeByType(AttributeType.EXP)));

            RewardConfig config = RewardConfig.GetIns();
            DropItem(config.lootGold, ItemType.Gold, gold, 5, pos);
            DropItem(config.lootGem, ItemType.Gem, gem, 3, pos);
            DropItem(config.exp, ItemType.Exp, exp, 1, pos);
            // lifeRate is the chance of a life pickup, e.g. 0.3 for an elite and 0 for a little
            // chest.
            if (lifeRate > 0 && Random.Range(0f, 1f) < lifeRate)
            {
                // Heals a fifth of the hero's life.
                DropItem(config.life, ItemType.Life, (int)(AutoGameControl.GetIns().currectHero.GetActorAttribute(BuffType.Life) * 0.2f), 1, pos);
            }
            // Energy is a count of GunEnergy objects rather than a value. Each gets a random start
            // offset of up to one unit in x and z.
            for (int i = 0; i < energy; i++)
            {
                GameObject eg = Instantiate(config.gunEnergy, pos, new Quaternion());
                eg.GetComponent<GunEnergy>().startMovePos = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
                // With worldPositionStays true, the spawn position survives the reparenting.
                eg.transform.SetParent(AutoGameControl.GetIns().lootTrans, true);
            }
            if (gun)
            {
                DropGun(pos);
            }
        }

        /// <summary>
        /// Splits value over up to maxnum pickups, e.g. 7 gold in 5 pickups of 3, 1, 1, 1, 1.
        /// </summary>
        void DropItem(GameObject prefab, ItemType type, int value, int maxnum, Vector3 pos)
        {
            if (value <= 0)
            {
                return;
            }
            // Small values give one pickup per unit, e.g. 2 gems with a maximum of 3 give two
            // pickups of 1.
            int num = Mathf.Min(value, maxnum);
            for (int i = 0; i < num; i++)
            {
                int v = value / num;
                if (i == 0)
                {
                    // Integer division drops the remainder, so the first pickup takes it to keep
                    // the total exact.
                    v += value % num;
                }
                GameObject obj = Instantiate(prefab, pos, new Quaternion());
                obj.transform.SetParent(AutoGameControl.GetIns().lootTrans, true);
                obj.GetComponent<AutoReward>().SetRewardData(type, v);
            }
        }

        void DropGun(Vector3 pos)
        {
            GameObject[] gunList = RewardConfig.GetIns().gunList;
            // The Weapon takes the ID of a random gunList prefab, the player's level, a random 0,
            // 1 or 2 (the int Range excludes 3) and a random index into SkillConfig's skillList.
            // The other arguments are fixed.
            Weapon wp = new Weapon(gunList[Random.Range(0, gunList.Length)].GetComponent<GunAttribute>().GunID,
                GameManager.GetGameManager().GetPlayerLevel(),
                Random.Range(0, 3),
                0,
                Random.Range(0, SkillConfig.GetIns().skillList.Length), -1);
            GameObject obj = Instantiate(RewardConfig.GetIns().gunLoot, pos, new Quaternion());
            // AutoGunLoot's StartLoad reads weapon.gunID to build the gun model, so the weapon is
            // assigned right after spawning.
            obj.GetComponent<AutoGunLoot>().weapon = wp;
            obj.transform.SetParent(AutoGameControl.GetIns().lootTrans, true);
        }
    }
}
