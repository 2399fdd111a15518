/*
 * Builds the talent screen: rows of talent icons grouped by unlock level, a lock state per row,
 * and a detail panel for the chosen talent. Awake clones the talents row template into contant,
 * fills its slots from attconfig, picks the first talent and sizes the content. Clicking a talent
 * calls ChooseTalent, which moves the selection frame onto it and hands it to the shared
 * UIAttributeModule.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    public class UIAttribute : MonoBehaviour
    {
        public AttributeConfig attconfig;
        public UIAttributeModule attmodule;
        public Image selectpic;
        public RectTransform contant;
        public TalentList talents;
        private Button tutorialbtn;

        private void Awake()
        {
            tutorialbtn = attmodule.Levelup;
            // The template is detached before any clones are made and hidden after.
            this.talents.transform.SetParent(null);
            int total = 0;
            bool choose = false;
            // Compared as level + 1: a player level of 4 unlocks rows needing 5 or less.
            int currectplayerLv = GameManager.GetGameManager().GetPlayerLevel() + 1;
            // i moves only when a slot is filled, so each row takes consecutive attributes sharing
            // the row's unlock level, up to the row's slot count. With unlock levels 1, 1, 5, 5, 5
            // and three slots per row, row one shows attributes 0 and 1 and hides its third slot,
            // and row two shows 2, 3 and 4.
            for (int i = 0; i < this.attconfig.attricons.Length; )
            {
                total++;
                int unlocklv = this.attconfig.unlockLevel[i];
                TalentList list = GameObject.Instantiate<TalentList>(this.talents, this.contant, false);
                list.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                list.unlocklv.text = "Lv." + unlocklv;
                if (currectplayerLv < unlocklv)
                {
                    list.lockpic.gameObject.SetActive(true);
                    list.unlockpic.gameObject.SetActive(false);
                    list.lightpic.gameObject.SetActive(false);
                }
                else
                {
                    list.lockpic.gameObject.SetActive(false);
                    list.unlockpic.gameObject.SetActive(true);
                    list.lightpic.gameObject.SetActive(true);
                }
                for (int j = 0; j < list.talents.Length; j++)
                {
                    if (i < this.attconfig.attricons.Length)
                    {
                        int lv = this.attconfig.unlockLevel[i];
                        if (lv == unlocklv)
                        {
                            list.talents[j].gameObject.SetActive(true);
                            list.talents[j].SetTalent(this.attconfig.GetAttributeByIndex(i));
                            list.talents[j].uiatt = this;
                            if (currectplayerLv < unlocklv)
                            {
                                list.talents[j].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            }
                            else
                            {
                                list.talents[j].GetComponent<Image>().color = Color.white;
                            }
                            i++;

                            if (!choose)
                            {
                                choose = true;
                                this.ChooseTalent(list.talents[j]);
                            }
                        }
                        else
                        {
                            list.talents[j].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        list.talents[j].gameObject.SetActive(false);
                    }
                }
            }
            this.talents.gameObject.SetActive(false);
            // Each row counts as the template's height plus 40: two rows 100 tall make 280.
            this.contant.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, total * (this.talents.GetComponent<RectTransform>().sizeDelta.y + 40));
        }

        public void ChooseTalent(UITalent uitalent)
        {
            // Reparenting the frame and zeroing its position puts it on the chosen icon.
            this.selectpic.transform.SetParent(uitalent.transform);
            this.selectpic.rectTransform.anchoredPosition = new Vector2();
            this.attmodule.SetAttributeInfor(this.attconfig, uitalent);
        }

        public Button GetTutorialButton()
        {
            return tutorialbtn;
        }

        public void CloseUI()
        {
            AutoGameControl.GetIns().uigame.RemoveUI(this.gameObject);
        }
    }
}
