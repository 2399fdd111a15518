using System;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Gun tier unlocked at a player level: its attack range and shop prices.
    /// </summary>
    [Serializable]
    public class WeaponData
    {
        public int unlockLevel;
        public float minAttack;
        public float maxAttack;
        public int goldprice;
        public int gemprice;

        /// <summary>
        /// Attack at percent (0..100) of the way from minAttack to maxAttack, rounded to a whole
        /// number.
        /// </summary>
        public float GetAttack(int percent)
        {
            return Mathf.Round(Mathf.Lerp(minAttack, maxAttack, percent / 100f));
        }
    }
}
