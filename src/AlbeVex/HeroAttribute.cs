using System;

namespace AlbeVex
{
    /// <summary>
    /// Base life and defense of a hero at one level.
    /// </summary>
    [Serializable]
    public class HeroAttribute
    {
        public float hp;
        public float def;
    }
}
