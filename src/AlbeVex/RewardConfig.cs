using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Loot and shop prefabs: every gun that shops, lotteries and drops pick from, the loot
    /// pickups (gunEnergy: the energy orb) and the chest prefabs.
    /// </summary>
    public class RewardConfig : MonoBehaviour
    {
        public GameObject[] gunList;
        public GameObject gunLoot;
        public GameObject gunEnergy;
        public GameObject lootGold;
        public GameObject lootGem;
        public GameObject life;
        public GameObject exp;
        public GameObject[] normalChestList;

        public static RewardConfig g_rewardconfig = null;

        public static RewardConfig GetIns()
        {
            if (g_rewardconfig == null)
            {
                g_rewardconfig = GameObject.Instantiate(Resources.Load("prefeb/config/RewardConfig") as GameObject).GetComponent<RewardConfig>();
                DontDestroyOnLoad(g_rewardconfig.gameObject);
            }
            return g_rewardconfig;
        }
    }
}
