using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// One talent at one level, as the talent screen shows it. name and Describe are text keys.
    /// </summary>
    public class AttriButeData
    {
        public int index;
        public string name;
        public string Describe;
        public Sprite icon;
        public int currectLevel;
        public int maxLevel;
        public int unlockLevel;
        public int gemprice;
        public float value;
        public string ValueDes;
    }
}
