using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Level tables: hero and monster stats, the exp each player level needs, gun tiers, and the
    /// lottery and video-reward prices that grow with the player level.
    /// </summary>
    public class ActorAttributeConfig : MonoBehaviour
    {
        /// <summary>Per hero (ActorConfig index), stats at level 1.</summary>
        public HeroAttribute[] heroAttr;
        /// <summary>Fraction of the level-1 stats a hero gains per level.</summary>
        public float heroLevelGrow = 0.1f;
        /// <summary>Per MonsterType tier, stats at monster level 0.</summary>
        public MonsterAttribute[] monsterAttr;
        /// <summary>Fraction of the level-0 stats a monster gains per monster level.</summary>
        public float monsterLevelGrow = 0.2f;
        /// <summary>playerExp[i]: exp needed to pass player level i+1; the last entry repeats.</summary>
        public int[] playerExp;
        /// <summary>Gun data of each level (unlockLevel), ordered by it: the player level for a new
        /// gun, baseLevel+gunLevel for an owned one.</summary>
        public WeaponData[] weaponData;
        /// <summary>Gold per player level for each lottery draw of the day.</summary>
        public int lotteryPrice = 10;
        /// <summary>Gold per player level for one watched video.</summary>
        public int videoReward = 100;

        public static ActorAttributeConfig g_actorattrconfig = null;

        public static ActorAttributeConfig GetIns()
        {
            if (g_actorattrconfig == null)
            {
                g_actorattrconfig = GameObject.Instantiate(Resources.Load("prefeb/config/ActorAttributeConfig") as GameObject).GetComponent<ActorAttributeConfig>();
                DontDestroyOnLoad(g_actorattrconfig.gameObject);
            }
            return g_actorattrconfig;
        }

        public HeroAttribute GetActorAttr(int index, int level)
        {
            float grow = 1 + heroLevelGrow * (level - 1);
            HeroAttribute ha = new HeroAttribute();
            ha.hp = Mathf.Round(heroAttr[index].hp * grow);
            ha.def = Mathf.Round(heroAttr[index].def * grow);
            return ha;
        }

        public MonsterAttribute GetMonsterAttr(int index, int level)
        {
            float grow = 1 + monsterLevelGrow * level;
            MonsterAttribute ma = new MonsterAttribute();
            ma.attack = Mathf.Round(monsterAttr[index].attack * grow);
            ma.hp = Mathf.Round(monsterAttr[index].hp * grow);
            ma.def = Mathf.Round(monsterAttr[index].def * grow);
            return ma;
        }

        /// <summary>
        /// Exp the current player level needs before the next level-up.
        /// </summary>
        public int GetPlayerExp()
        {
            int lv = GameManager.GetGameManager().GetPlayerLevel();
            return playerExp[Mathf.Clamp(lv - 1, 0, playerExp.Length - 1)];
        }

        /// <summary>
        /// The highest gun tier unlocked at this player level (the first tier below it).
        /// </summary>
        public WeaponData GetWeaponData(int level)
        {
            WeaponData wd = weaponData[0];
            for (int i = 1; i < weaponData.Length; i++)
            {
                if (weaponData[i].unlockLevel <= level)
                {
                    wd = weaponData[i];
                }
            }
            return wd;
        }

        /// <summary>
        /// Price of a lottery draw: free while drawNum is 0 or less (the day's free draw), then
        /// lotteryPrice * level * drawNum.
        /// </summary>
        public int GetLotteryPrice(int level, int drawNum)
        {
            if (drawNum <= 0)
            {
                return 0;
            }
            return lotteryPrice * level * drawNum;
        }

        public int GetVideoReward(int level)
        {
            return videoReward * level;
        }
    }
}
