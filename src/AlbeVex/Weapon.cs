using System;

namespace AlbeVex
{
    /// <summary>
    /// One owned gun as saved in PlayerPrefs: the gun prefab id, the player level it was got at
    /// (baseLevel), its stars (0..4), its upgrade level and up to two skills (a negative id is an
    /// empty slot). Two weapons are equal when all six values are, so a saved list can be matched.
    /// </summary>
    [Serializable]
    public class Weapon
    {
        public string gunID;
        public int baseLevel;
        public int starLevel;
        public int gunLevel;
        public int skillID1;
        public int skillID2;

        public Weapon(string gunid, int baselevel, int starlevel, int gunlevel, int skillid1, int skillid2)
        {
            gunID = gunid;
            baseLevel = baselevel;
            starLevel = starlevel;
            gunLevel = gunlevel;
            skillID1 = skillid1;
            skillID2 = skillid2;
        }

        /// <summary>
        /// Attack of the weapon data at baseLevel+gunLevel, each star moving 25% from the low end to
        /// the high end of its range (0 stars: GetAttack(0), 4 stars: GetAttack(100)).
        /// </summary>
        public float Attack
        {
            get { return ActorAttributeConfig.GetIns().GetWeaponData(baseLevel + gunLevel).GetAttack(starLevel * 25); }
        }

        /// <summary>
        /// A gun can be upgraded up to the player's level; past it the player must level up first.
        /// </summary>
        public int MaxLevel
        {
            get { return GameManager.GetGameManager().GetPlayerLevel(); }
        }

        public override bool Equals(object obj)
        {
            Weapon w = obj as Weapon;
            if (w == null)
            {
                return false;
            }
            return gunID == w.gunID && baseLevel == w.baseLevel && starLevel == w.starLevel
                && gunLevel == w.gunLevel && skillID1 == w.skillID1 && skillID2 == w.skillID2;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(gunID, baseLevel, starLevel, gunLevel, skillID1, skillID2);
        }
    }
}
