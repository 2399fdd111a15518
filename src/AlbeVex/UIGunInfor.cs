using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    /// <summary>
    /// Detail card of one owned gun in the upgrade screen: icon, name, level, stats, stars and
    /// skills. SetHightLightColor marks the stats an upgrade would change.
    /// </summary>
    public class UIGunInfor : MonoBehaviour
    {
        public Image icon;
        public Text gunname;
        public Text gunlevel;
        public Text gunAttack;
        public Text bulletdamage;
        public Text shootSpeed;
        public Image[] stars;
        public Image[] skills;
        public Color normalColor = Color.white;
        public Color hightLightColor = Color.green;

        private Weapon m_wp;

        public void SetGunInfor(Weapon wp)
        {
            m_wp = wp;
            GunAttribute gun = (Resources.Load(GameManager.GetGameManager().GetGunPrefebString(wp.gunID)) as GameObject).GetComponent<GunAttribute>();
            icon.sprite = gun.icon;
            gunname.text = TextConfig.GetIns().GetText(gun.gunName);
            gunlevel.text = "Lv." + wp.gunLevel;
            gunAttack.text = string.Empty + (int)wp.Attack;
            bulletdamage.text = string.Empty + (gun.GetBulletDamage() * 100) + "%";
            shootSpeed.text = (1 / gun.GetShootDelay(wp.starLevel)).ToString("f2");
            for (int i = 0; i < stars.Length; i++)
            {
                // starLevel 0 is one star.
                stars[i].gameObject.SetActive(i <= wp.starLevel);
            }
            SetSkillIcon(skills[0], wp.skillID1);
            SetSkillIcon(skills[1], wp.skillID2);
            gunlevel.color = normalColor;
            gunAttack.color = normalColor;
        }

        void SetSkillIcon(Image pic, int skillid)
        {
            // A negative skill id is an empty slot.
            pic.gameObject.SetActive(skillid >= 0);
            if (skillid >= 0)
            {
                pic.sprite = SkillConfig.GetIns().skillList[skillid].GetComponent<SkillBase>().icon;
            }
        }

        /// <summary>
        /// standard is the shown gun after the upgrade; each stat that would change is coloured.
        /// </summary>
        public void SetHightLightColor(Weapon standard)
        {
            gunlevel.color = standard.gunLevel != m_wp.gunLevel ? hightLightColor : normalColor;
            gunAttack.color = (int)standard.Attack != (int)m_wp.Attack ? hightLightColor : normalColor;
        }
    }
}
