using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// What a gun prefab is: its ID, name, prices, how it is held, and its damage and fire rate.
    /// The star and upgrade levels are set on the copy the hero holds.
    /// </summary>
    public class GunAttribute : MonoBehaviour
    {
        public string GunID;
        public string gunName;
        public Sprite icon;
        public int goldprice = 100;
        public int gemprice = 10;
        public WeaponAnchor firstAnchor = WeaponAnchor.Right_hand;
        public WeaponAnchor secondAnchor = WeaponAnchor.Left_hand;
        public GunHoldType gunHoldType = GunHoldType.Pistol;
        public GunSize gunSize = GunSize.One_Hand;
        /// <summary>
        /// Damage rate of each bullet, e.g. 1.2 deals 120% of the shooter's attack.
        /// </summary>
        public float bulletDamage = 1f;
        /// <summary>
        /// Seconds between shots at star 0; each star fires starSpeedUp faster.
        /// </summary>
        public float shootDelay = 0.3f;
        public float starSpeedUp = 0.1f;
        public int upgradePrice = 100;

        [HideInInspector]
        public int GunStarLevel;
        [HideInInspector]
        public int GunLevel;
        /// <summary>
        /// 1 for the right hand or shoulder, 2 for the left; set when the hero mounts it.
        /// </summary>
        [HideInInspector]
        public int HandIndex;

        public float GetBulletDamage()
        {
            return bulletDamage;
        }

        /// <summary>
        /// e.g. 0.3 s at star 0 and 0.3 / 1.4 s at star 4.
        /// </summary>
        public float GetShootDelay(int rank)
        {
            return shootDelay / (1 + rank * starSpeedUp);
        }

        /// <summary>
        /// Grows with every level the gun already has, e.g. 100 at level 0 and 300 at level 2.
        /// </summary>
        public int GetGunUpgradePrice(int baseLevel, int starLevel, int gunLevel)
        {
            return upgradePrice * (1 + gunLevel + starLevel) + baseLevel * 10;
        }

        /// <summary>
        /// Selling pays back a third of the gun's gold price and of its next upgrade.
        /// </summary>
        public int GetGunCellPrice(int baseLevel, int starLevel, int gunLevel)
        {
            return (goldprice + GetGunUpgradePrice(baseLevel, starLevel, gunLevel)) / 3;
        }
    }
}
