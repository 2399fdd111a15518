/*
 * Shows one attribute's current and next level values and upgrades it for gems. UIAttribute passes
 * in the config and talent through SetAttributeInfor, which draws everything via ResetInfor.
 * LevelUpAttrbute charges the gem price and raises the stored level. It then redraws this panel
 * and the talent icon and pushes the new level to the current hero and its life bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    public class UIAttributeModule : MonoBehaviour
    {
        public Image icon;
        public Text attName;
        public Text attDes;
        public Text currectLv;
        public Text nextlv;
        public Text currectValue;
        public Text nextValue;
        public Button Levelup;
        public Text lvGem;
        public GameObject next;
        public Text infor;
        private UITalent m_uitalent;
        private AttributeConfig m_config;
        public AudioClip upgradeclip;
        public AudioClip callshop;

        public void SetAttributeInfor(AttributeConfig attribuconfig, UITalent uitalent)
        {
            this.m_uitalent = uitalent;
            this.m_config = attribuconfig;
            this.icon.sprite = attribuconfig.attricons[this.m_uitalent.attbd.index];
            ResetInfor();
        }

        public void ResetInfor()
        {
            // Data is read for the stored level and the one above, so the next value can be shown
            // beside the current one.
            int currectLv = GameManager.GetGameManager().GetAttributeLevel(this.m_uitalent.attbd.index);
            AttriButeData attributedata = this.m_config.GetAttributeByIndex(this.m_uitalent.attbd.index, currectLv);
            AttriButeData nextdata = this.m_config.GetAttributeByIndex(this.m_uitalent.attbd.index, currectLv + 1);
            this.attDes.text = TextConfig.GetIns().GetText(attributedata.Describe);
            this.attName.text = TextConfig.GetIns().GetText(attributedata.name);
            this.currectLv.text = string.Empty + currectLv;
            this.nextlv.text = "/" + attributedata.maxLevel;
            this.currectValue.text = attributedata.ValueDes;
            this.lvGem.gameObject.SetActive(true);
            this.lvGem.text = string.Empty + this.m_config.gemBasePrice[this.m_uitalent.attbd.index];
            this.next.SetActive(true);
            this.nextValue.gameObject.SetActive(true);
            this.nextValue.text = nextdata.ValueDes;


            // There are three cases. If the attribute needs a higher level than player level + 1,
            // text 369 is shown with its unlock level in place of %s and the button hides. If it
            // is below maxLevel, the button shows. If it is at maxLevel, text 370 shows and the
            // next value, price and button hide.
            if (attributedata.unlockLevel > GameManager.GetGameManager().GetPlayerLevel() + 1)
            {
                this.Levelup.gameObject.SetActive(false);
                this.infor.gameObject.SetActive(true);
                string infortext = TextConfig.GetIns().GetText(369);
                infortext = infortext.Replace("%s", string.Empty + attributedata.unlockLevel);
                this.infor.text = infortext;
                this.lvGem.gameObject.SetActive(false);
            }
            else if (currectLv < attributedata.maxLevel)
            {
                this.infor.gameObject.SetActive(false);
                this.Levelup.gameObject.SetActive(true);
            }
            else
            {
                this.lvGem.gameObject.SetActive(false);
                this.infor.gameObject.SetActive(true);
                this.infor.text = TextConfig.GetIns().GetText(370);
                this.next.SetActive(false);
                this.nextValue.gameObject.SetActive(false);
                this.Levelup.gameObject.SetActive(false);
            }
        }

        public void LevelUpAttrbute()
        {
            int gemnum = GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem);
            // The price checked and charged is gemBasePrice per attribute, the one lvGem shows.
            if (gemnum < this.m_config.gemBasePrice[this.m_uitalent.attbd.index])
            {
                // With fewer gems than the price, the gem shop opens and nothing is spent.
                AutoGameControl.GetIns().uigame.ShowGemShop();
                GameSound.GetIns().PlaySound(callshop);
            }
            else
            {
                // Gems are spent and tracked before the level is raised.
                GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem,-this.m_config.gemBasePrice[this.m_uitalent.attbd.index]);
                TrackingManager.GetIns().UseGem(this.m_config.gemBasePrice[this.m_uitalent.attbd.index], "upgrade_talent");
                int currectLv = GameManager.GetGameManager().GetAttributeLevel(this.m_uitalent.attbd.index);
                // The stored level only rises while it is below attriMaxLevel for that attribute,
                // e.g. 4 of 5 becomes 5.
                if (currectLv < this.m_config.attriMaxLevel[this.m_uitalent.attbd.index])
                {
                    currectLv++;
                    GameManager.GetGameManager().SetAttributeLevel(this.m_uitalent.attbd.index, currectLv);
                }
                ResetInfor();
                this.m_uitalent.SetTalent(this.m_config.GetAttributeByIndex(this.m_uitalent.attbd.index));
                AutoGameControl.GetIns().uigame.RefreshGold();
                // The hero's attributes are recomputed from the new level before the life bar
                // redraws, so the bar reflects the change.
                AutoGameControl.GetIns().currectHero.ResetAttribute(0, GameManager.GetGameManager().GetPlayerLevel());
                AutoGameControl.GetIns().uigame.heroBar.RefreshLifeBar();
                TrackingManager.GetIns().UpgradeTalent(this.m_config.namestring[this.m_uitalent.attbd.index], currectLv);
                GameSound.GetIns().PlaySound(upgradeclip);
            }
        }

    }
}
