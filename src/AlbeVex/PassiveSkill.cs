using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// A hero passive: unlocked from unlockLevel for unlockPrice of ctype.
    /// </summary>
    public class PassiveSkill : MonoBehaviour
    {
        public int ID;
        public int unlockLevel;
        public Sprite icon;
        public string passiveName;
        public string passiveDes;
        public int unlockPrice;
        public CurrencyType ctype = CurrencyType.Gold;
    }
}
