/*
 * Shows a hero's passive skills as buttons in strength, lets the player pick one to read about,
 * and buys the picked one. SetActor fills every button, then selects slot 0. SetChoosePassive
 * moves the select marker and fills the name, description, unlock text and level-up button.
 * UnlockPossive buys the slot stored in m_index, then calls SetChoosePassive again to refresh the
 * panel. A skill state of 0 from GameManager is treated as not yet bought, and 1 is written on
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    public class UIActorStars : MonoBehaviour
    {
        public PassiveManager passivemanager;
        public UIChooseScene chooseui;
        public Image slashPic;
        public Image[] stars;
        /// <summary>
        /// The hero last passed to SetActor; SetChoosePassive and UnlockPossive read its
        /// passiveSkills, so SetActor must run first.
        /// </summary>
        private GameObject m_currectactor;
        public Image select;
        public Text passiveName;
        public Text passiveDes;
        public Text unlocktext;
        public Button levelup;
        public Text price;
        public Button[] strength;
        /// <summary>
        /// The slot chosen by SetChoosePassive, used by UnlockPossive.
        /// </summary>
        private int m_index;

        public  void SetActor(GameObject actor)
        {
            this.m_currectactor = actor;
            Hero act = actor.GetComponent<Hero>();
            this.slashPic.sprite = act.slashPic;
            for(int i = 0; i < this.strength.Length;i++)
            {
                PassiveSkill skill = null;
                // Slots past the hero's passiveSkills, and IDs for which PassiveManager returns no
                // skill, get their button hidden.
                if(i< act.passiveSkills.Length)
                {
                    skill = this.passivemanager.GetPassiveByID(act.passiveSkills[i]);
                }
                if (skill != null)
                {
                    this.strength[i].gameObject.SetActive(true);
                    this.strength[i].transform.GetChild(0).GetComponent<Image>().sprite = skill.icon;
                    // This compares against the raw player level, as UIActorPossive does.
                    if(skill.unlockLevel <= GameManager.GetGameManager().GetPlayerLevel())
                    {
                        // The grandchild is a lock overlay, hidden once the player level reaches
                        // unlockLevel; the icon stays greyed at 0.7 until the skill is bought and
                        // turns white after.
                        this.strength[i].transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                        if (GameManager.GetGameManager().GetPossiveSkillState(skill.ID) == 0)
                        {
                            this.strength[i].transform.GetChild(0).GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
                        }
                        else
                        {
                            this.strength[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
                        }
                    }
                    else
                    {
                        this.strength[i].transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                        this.strength[i].transform.GetChild(0).GetComponent<Image>().color = new Color(0.7f,0.7f,0.7f,1f);
                    }
                }
                else
                {
                    this.strength[i].gameObject.SetActive(false);
                }
            }
            // Opens on slot 0 whenever a hero is set.
            this.SetChoosePassive(0);
        }

        public void SetChoosePassive(int index)
        {
            this.m_index = index;
            Hero actor = this.m_currectactor.GetComponent<Hero>();
            PassiveSkill skill = null;
            if(index< actor.passiveSkills.Length)
            {
                skill = this.passivemanager.GetPassiveByID(actor.passiveSkills[index]);
                // The marker moves only for slots that exist on the hero.
                this.select.transform.position = this.strength[index].transform.position;
            }
            if(skill != null)
            {
                if (skill.unlockLevel <= GameManager.GetGameManager().GetPlayerLevel())
                {
                    this.unlocktext.text = string.Empty;
                    this.passiveName.text = skill.passiveName;
                    this.passiveDes.text = skill.passiveDes;
                    if (GameManager.GetGameManager().GetPossiveSkillState(skill.ID) == 0)
                    {
                        // The level-up button and its price appear only for a skill that is
                        // unlocked by level but not yet bought.
                        this.levelup.gameObject.SetActive(true);
                        this.price.text = string.Empty + skill.unlockPrice;
                    }
                    else
                    {
                        this.levelup.gameObject.SetActive(false);
                    }
                }
                else
                {
                    this.passiveName.text = string.Empty;
                    this.passiveDes.text = string.Empty;
                    // A skill above the player level shows only the level it needs, e.g. "unlock
                    // in level 10".
                    this.unlocktext.text = "unlock in level " + skill.unlockLevel;
                    this.levelup.gameObject.SetActive(false);
                }
            }
            else
            {
                this.passiveName.text = string.Empty;
                this.passiveDes.text = string.Empty;
            }
        }

        public void UnlockPossive()
        {
            Hero actor = this.m_currectactor.GetComponent<Hero>();
            PassiveSkill skill = null;
            if (m_index < actor.passiveSkills.Length)
            {
                skill = this.passivemanager.GetPassiveByID(actor.passiveSkills[m_index]);
            }
            if (skill != null)
            {
                if (skill.unlockLevel <= GameManager.GetGameManager().GetPlayerLevel())
                {
                    if (GameManager.GetGameManager().GetPossiveSkillState(skill.ID) == 0)
                    {
                        // The price is paid in the skill's own currency type. With 300 held and a
                        // price of 200, 100 is written back, the state becomes 1 and the icon
                        // turns white; with less than the price, the shop opens instead.
                        int currency = GameManager.GetGameManager().GetCurrencyByType(skill.ctype);
                        if (currency >= skill.unlockPrice)
                        {
                            GameManager.GetGameManager().SetCurrencyByType(skill.ctype,currency - skill.unlockPrice);
                            GameManager.GetGameManager().SetPossiveSkillState(skill.ID, 1);
                            this.strength[m_index].transform.GetChild(0).GetComponent<Image>().color = Color.white;
                            this.SetChoosePassive(m_index);
                        }
                        else
                        {
                            this.chooseui.GotuUIShop();
                        }
                    }
                }
            }

        }
    }
}
