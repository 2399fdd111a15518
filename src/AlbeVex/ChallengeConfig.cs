using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Challenge mode: maxRound groups of roundLenth levels; finishing a group pays its gold and
    /// gem reward.
    /// </summary>
    public class ChallengeConfig : MonoBehaviour
    {
        public int maxRound = 5;
        public int roundLenth = 10;
        public int[] goldRewardlist;
        public int[] gemRewardlist;

        public static ChallengeConfig g_challengeconfig = null;

        public static ChallengeConfig GetIns()
        {
            if (g_challengeconfig == null)
            {
                g_challengeconfig = GameObject.Instantiate(Resources.Load("prefeb/config/ChallengeConfig") as GameObject).GetComponent<ChallengeConfig>();
                DontDestroyOnLoad(g_challengeconfig.gameObject);
            }
            return g_challengeconfig;
        }
    }
}
