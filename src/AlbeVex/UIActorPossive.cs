/*
 * Shows which passive skills of a hero are owned, one image per slot in posiveList, and marks the
 * first slot that can be bought. A slot's first child is turned on only when the hero has a skill
 * in that slot, the player level reaches its unlockLevel, and GameManager reports a non-zero state
 * for it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UIActorPossive : MonoBehaviour
    {

        public PassiveManager passivemanager;
        public Image[] posiveList;
        public Image canunlock;
        public  void SetActorPossive(GameObject actor)
        {
            // Hidden first, so it stays hidden when no slot can be bought.
            this.canunlock.gameObject.SetActive(false);
            Hero act = actor.GetComponent<Hero>();
            // Keeps the pulsing canunlock marker on the first slot that is unlocked but not owned;
            // later such slots get no marker.
            bool canuncloked = false;
            for (int i = 0; i < this.posiveList.Length; i++)
            {
                PassiveSkill skill = null;
                if (i < act.passiveSkills.Length)
                {
                    skill = this.passivemanager.GetPassiveByID(act.passiveSkills[i]);
                }
                if (skill != null)
                {
                    // The threshold is the player level, as in the passive panel that unlocks
                    // them. Skills above it show as not owned.
                    if (skill.unlockLevel > GameManager.GetGameManager().GetPlayerLevel())
                    {
                        this.posiveList[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                    else
                    {
                        if (GameManager.GetGameManager().GetPossiveSkillState(skill.ID) == 0)
                        {
                            this.posiveList[i].transform.GetChild(0).gameObject.SetActive(false);
                            if (!canuncloked)
                            {
                                this.canunlock.gameObject.SetActive(true);
                                // Killing earlier tweens stops repeated calls from stacking
                                // pulses; the marker then fades between white and mid grey every
                                // half second, forever.
                                this.canunlock.DOKill();
                                this.canunlock.color = Color.white;
                                this.canunlock.DOColor(new Color(0.5f, 0.5f, 0.5f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
                                this.canunlock.transform.position = this.posiveList[i].transform.position;
                                canuncloked = true;
                            }
                        }
                        else
                        {
                            this.posiveList[i].transform.GetChild(0).gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    this.posiveList[i].transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }
    }
}
