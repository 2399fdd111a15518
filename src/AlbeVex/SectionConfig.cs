using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// One story section: its levels' scene names and, per level, the two star targets and the
    /// reward of each star (rewardtype[star] says gold or gems). goldReward is paid once for 15
    /// stars.
    /// </summary>
    public class SectionConfig : MonoBehaviour
    {
        public int index;
        public Sprite icon;
        public Sprite indexIcon;
        public string[] levelList;
        public int goldReward;

        public TargetType[] target2;
        public float[] target2Value;
        public TargetType[] target3;
        public float[] target3Value;

        public CurrencyType[] rewardtype;
        public int[] reward1;
        public int[] reward2;
        public int[] reward3;
    }
}
