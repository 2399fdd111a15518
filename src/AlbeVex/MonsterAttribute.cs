using System;

namespace AlbeVex
{
    /// <summary>
    /// Attack, life and defense of a monster tier at one monster level.
    /// </summary>
    [Serializable]
    public class MonsterAttribute
    {
        public float attack;
        public float hp;
        public float def;
    }
}
