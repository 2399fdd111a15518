/*
 * Shows a card for a newly obtained weapon: its gun icon, a row of stars, up to two skill icons,
 * and a background sprite picked by how many stars are shown, then lets the player equip it or
 * close the card. SetGunInfor stores the weapon and starting star count, fills in the icons, hides
 * the skill slots and buttons, and calls SetInfor, which lays everything out at once. ShowStars is
 * a coroutine that builds the same layout step by step with DOTween pop, shake and fade tweens.
 * EqupeButton moves the weapon from the owned list to the equipped list through GameManager, or
 * opens the upgrade screen when every equip slot is taken, and then removes this card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UIBuyWeapon : MonoBehaviour
    {
        /// <summary>
        /// Prefab pushed onto the UI stack by EqupeButton when the equipped list has reached its
        /// maximum size.
        /// </summary>
        public GameObject uiupgradewp;
        public Image board;
        public Image icon;
        /// <summary>
        /// Star slots in left-to-right order; at least two are needed because the row spacing is
        /// measured from the first pair.
        /// </summary>
        public Image[] stars;
        /// <summary>
        /// Background sprites indexed by the number of stars shown, so it needs one entry more than
        /// the largest star count reached, plus index 0 used before any star appears.
        /// </summary>
        public Sprite[] cardbg;
        /// <summary>
        /// Skill icon slots; at least two are needed because the spacing is measured from the first
        /// pair.
        /// </summary>
        public Image[] skills;
        public Button equipBtn;
        public Button confirm;
        /// <summary>
        /// Optional effect prefab spawned by OnShowEnd; if it is null nothing is spawned.
        /// </summary>
        public GameObject effect;

        private Weapon m_wp;
        /// <summary>
        /// Stars 0 through this value appear without the pop animation, so a value of 2 places
        /// three stars at once.
        /// </summary>
        private int m_starsnum;

        /// <summary>
        /// Must run before SetInfor or ShowStars, since both read m_wp and the star count set here.
        /// </summary>
        public void SetGunInfor(Weapon wp,int startstars)
        {
            m_starsnum = startstars;
            m_wp = wp;

            // The prefab path comes from GameManager by gun ID, and the loaded prefab must carry a
            // GunAttribute for its icon.
            GameObject loadedObj = Resources.Load(GameManager.GetGameManager().GetGunPrefebString(wp.gunID)) as GameObject;
            icon.sprite = loadedObj.GetComponent<GunAttribute>().icon;
            
            // Reset to the zero-star background; the star loops then advance it one entry per star
            // shown.
            board.sprite = cardbg[0];

            int skillnum = 0;
            if (wp.skillID1 >= 0)
            {
                skillnum++;
                skills[0].sprite = SkillConfig.GetIns().skillList[wp.skillID1].GetComponent<SkillBase>().icon;
            }
            if (wp.skillID2 >= 0)
            {
                skillnum++;
                // If only skillID2 is set, skillnum is 1 here, so its icon goes into slot 0 rather
                // than slot 1.
                skills[skillnum - 1].sprite = SkillConfig.GetIns().skillList[wp.skillID2].GetComponent<SkillBase>().icon;
            }
            // Every skill slot is hidden here; SetInfor turns on only as many as the weapon has
            // skills.
            for (int i = 0; i < skills.Length; i++)
            {
                skills[i].gameObject.SetActive(false);
            }
            equipBtn.gameObject.SetActive(false);
            confirm.gameObject.SetActive(false);
            // Lays out the final state immediately, with no pop-in of the stars or skills.
            SetInfor();

        }
        public void OnShowEnd()
        {
            if (effect != null)
            {
                // Spawned as a child of this card and destroyed after 3 seconds.
                GameObject eff = Instantiate(effect,transform,false);
                eff.transform.localPosition = new Vector3(0,0, -80);
                eff.transform.localScale = new Vector3(1, 1, 1);
                Destroy(eff, 3);
            }
        }
        /// <summary>
        /// Places stars 0 through starLevel and the skill icons straight into their final positions
        /// and sets the background; only the star pulse and the button pop are animated.
        /// </summary>
        public void SetInfor()
        {
            int starnum = m_wp.starLevel;
            int index = 0;
            // Half the gap between the first two stars; for example, a 40-unit gap gives movedes =
            // 20.
            float movedes = (stars[1].GetComponent<RectTransform>().anchoredPosition - stars[0].GetComponent<RectTransform>().anchoredPosition).x / 2;
            // Shifting every star by movedes times (count - 1) puts stars[0] at the centre of the
            // row; with 5 stars and movedes 20 the shift is 80, which is half the 160-unit row
            // width.
            float movedesall = movedes * (stars.Length - 1);

            for(int i = 0; i < stars.Length; i++)
            {
                stars[i].GetComponent<RectTransform>().anchoredPosition = stars[i].GetComponent<RectTransform>().anchoredPosition + new Vector2(movedesall, 0);
                stars[i].gameObject.SetActive(false);
            }
            // The centre of the row, which every visible star is laid out around.
            Vector2 startpos = stars[0].GetComponent<RectTransform>().anchoredPosition;
         
            // Shows stars 0 through m_starsnum, stopping early if the count runs past the number
            // of slots.
            while (index <= m_starsnum)
            {
                if (index < stars.Length)
                {
                    stars[index].gameObject.SetActive(true);
                    // The offset reduces to index * movedes; star i in a row of index + 1 stars
                    // sits at movedes * (2i - index), so with movedes 20 and index 2 the three
                    // stars land at -40, 0 and 40, keeping the original 40-unit spacing.
                    stars[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(index * movedes * 2 - movedes * index, 0);
                    // Stars already shown are moved again, so the row stays centred as it grows.
                    for (int i = 0; i < index; i++)
                    {
                        stars[i].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(i * movedes * 2 - movedes * index, 0);
                    }
                    index++;
                    // The background follows the count after incrementing, so one visible star
                    // selects cardbg[1].
                    board.sprite = cardbg[index];
                }
                else
                {
                    break;
                }
            }
            // Continues the same layout up to starLevel; the raised start position is overwritten
            // before a frame is drawn.
            while (index <= starnum)
            {
                if (index < stars.Length)
                {
                    //move to pos 

                    stars[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(0, 100);
                    stars[index].gameObject.SetActive(true);

                    stars[index].transform.localScale = new Vector3(1f, 1f, 1f);
                    //move to right pos
                    stars[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(index * movedes * 2 - movedes * index, 0);
                    for (int i = 0; i < index; i++)
                    {
                        stars[i].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(i * movedes * 2 - movedes * index, 0);
                    }
                    index++;
                    board.sprite = cardbg[index];

                }
                else
                {
                    break;
                }
            }
            // Stars 0 through starLevel pulse between full and 0.6 alpha every 0.8 seconds
            // forever; SetUpdate(true) keeps the pulse running while Time.timeScale is 0. It reads
            // stars[starLevel] directly, so starLevel has to be below stars.Length.
            for(int i=0; i <= starnum; i++)
            {
                stars[i].DOColor(new Color(1, 1, 1, 0.6f), 0.8f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            }
         
            int skillnum = 0;
            if (m_wp.skillID1 >= 0)
            {
                skillnum++;
            }
            if (m_wp.skillID2 >= 0)
            {
                skillnum++;
            }
            // The skill row shifts by only half a gap, which centres a two-slot row: one skill
            // sits at the centre, and two skills sit at -movedes and +movedes, back in their
            // original slots.
            movedes = (skills[1].GetComponent<RectTransform>().anchoredPosition - skills[0].GetComponent<RectTransform>().anchoredPosition).x / 2;

            for (int i = 0; i < skills.Length; i++)
            {
                skills[i].GetComponent<RectTransform>().anchoredPosition = skills[i].GetComponent<RectTransform>().anchoredPosition + new Vector2(movedes, 0);
                skills[i].gameObject.SetActive(false);
            }
            startpos = skills[0].GetComponent<RectTransform>().anchoredPosition;
           
            
            index = 0;
            // Shows as many skill slots as there are valid skill IDs, placed with the same
            // centring formula as the stars.
            while (index < skillnum)
            {
                if (index < skills.Length)
                {
                    //move to pos 

                    skills[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(0, 100);
                    skills[index].gameObject.SetActive(true);

                    skills[index].transform.localScale = new Vector3(1f, 1f, 1f);
                    //move to right pos
                    skills[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(index * movedes * 2 - movedes * index, 0);
                    for (int i = 0; i < index; i++)
                    {
                        skills[i].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(i * movedes * 2 - movedes * index, 0);
                    }
                    index++;
                }
                else
                {
                    break;
                }
            }

            equipBtn.gameObject.SetActive(true);
            confirm.gameObject.SetActive(true);
            // Both buttons start at zero scale and bounce up to full size over 0.5 seconds.
            equipBtn.transform.localScale = new Vector3(0, 0, 0);
            confirm.transform.localScale = new Vector3(0, 0, 0);
            equipBtn.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBounce);
            confirm.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBounce);

        }

        /// <summary>
        /// Animated form of SetInfor. Stars 0 through startstars appear at once, then each further
        /// star up to starLevel pops in while the row re-centres, and each step waits for its
        /// tweens before the next one starts.
        /// </summary>
        IEnumerator ShowStars(int startstars)
        {
            int starnum = m_wp.starLevel;
            int index = 0;
            float movedes = (stars[1].GetComponent<RectTransform>().anchoredPosition - stars[0].GetComponent<RectTransform>().anchoredPosition).x / 2;
            float movedesall = movedes * (stars.Length - 1);

            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].GetComponent<RectTransform>().anchoredPosition = stars[i].GetComponent<RectTransform>().anchoredPosition + new Vector2(movedesall, 0);
                stars[i].gameObject.SetActive(false);
            }
            Vector2 startpos = stars[0].GetComponent<RectTransform>().anchoredPosition;
          
            while (index <= startstars)
            {
                if (index < stars.Length)
                {
                    stars[index].gameObject.SetActive(true);
                    stars[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(index * movedes * 2 - movedes * index, 0);
                    for (int i = 0; i < index; i++)
                    {
                        stars[i].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(i * movedes * 2 - movedes * index, 0);
                    }
                    index++;
                    board.sprite = cardbg[index];
                }
                else
                {
                    break;
                }
            }
            while (index <= starnum)
            {
                if (index < stars.Length)
                {
                    //move to pos 

                    stars[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(0, 100);
                    stars[index].gameObject.SetActive(true);

                    //zoom action
                    stars[index].transform.localScale = new Vector3(0, 0, 0);
                    // Grows from 0 to double size in 0.2 seconds, shakes from 0.2 seconds, then
                    // shrinks to normal size from 0.4 seconds while sliding into place.
                    stars[index].transform.DOScale(new Vector3(2f, 2f, 2f), 0.2f).SetEase(Ease.OutBack);
                    stars[index].transform.DOShakeScale(0.2f, 1f, 10, 90, true).SetDelay(0.2f);
                    stars[index].transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f).SetEase(Ease.OutBack).SetDelay(0.4f);
                    ////move to right pos
                    stars[index].GetComponent<RectTransform>().DOAnchorPos(startpos + new Vector2(index * movedes * 2 - movedes * index, 0), 0.15f).SetDelay(0.4f);


                    for (int i = 0; i < index; i++)
                    {
                        // Earlier stars slide to their new centred spots at the same moment as the
                        // new star.
                        stars[i].GetComponent<RectTransform>().DOAnchorPos(startpos + new Vector2(i * movedes * 2 - movedes * index, 0), 0.15f).SetDelay(0.4f);
                    }
                    // The pause grows by 0.1 second per star: 0.6 seconds at index 0, 0.9 seconds
                    // at index 3.
                    yield return new WaitForSeconds(0.6f + index* 0.1f);

                    index++;
                    board.sprite = cardbg[index];

                }
                else
                {
                    break;
                }
            }
            // If a slot remains past starLevel, the next star is shown briefly: it pops, shakes
            // from 0.4 seconds and fades to fully transparent from 0.9 seconds. The 1.5-second
            // wait covers the fade, and the star stays active but invisible.
            if (index < stars.Length)
            {
                //move to pos 

                stars[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(0, 100);
                stars[index].gameObject.SetActive(true);

                //zoom action
                stars[index].transform.localScale = new Vector3(0, 0, 0);
                stars[index].transform.DOScale(new Vector3(2f, 2f, 2f), 0.2f).SetEase(Ease.OutBack);
                stars[index].transform.DOShakePosition(0.5f, 30.0f, 15, 45, false, true).SetDelay(0.4f);
                stars[index].transform.DOShakeScale(0.5f, 1f, 10, 90, true).SetDelay(0.4f);
                stars[index].GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), 0.5f).SetDelay(0.9f);

                yield return new WaitForSeconds(1.5f);

            }
            int skillnum = 0;
            if (m_wp.skillID1 >= 0)
            {
                skillnum++;
            }
            if (m_wp.skillID2 >= 0)
            {
                skillnum++;
            }
            // Skill slots are shifted and centred exactly as in SetInfor.
            movedes = (skills[1].GetComponent<RectTransform>().anchoredPosition - skills[0].GetComponent<RectTransform>().anchoredPosition).x / 2;

            for (int i = 0; i < skills.Length; i++)
            {
                skills[i].GetComponent<RectTransform>().anchoredPosition = skills[i].GetComponent<RectTransform>().anchoredPosition + new Vector2(movedes, 0);
                skills[i].gameObject.SetActive(false);
            }
            startpos = skills[0].GetComponent<RectTransform>().anchoredPosition;
            index = 0;
            while (index < skillnum)
            {
                if (index < skills.Length)
                {
                    //move to pos 

                    skills[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(0, 100);
                    skills[index].gameObject.SetActive(true);

                    //zoom action
                    skills[index].transform.localScale = new Vector3(0, 0, 0);
                    skills[index].transform.DOScale(new Vector3(2f, 2f, 2f), 0.2f).SetEase(Ease.OutBack);
                    skills[index].transform.DOShakeScale(0.2f, 1f, 10, 0, true).SetDelay(0.2f);
                    skills[index].transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f).SetEase(Ease.OutBack).SetDelay(0.4f);
                    ////move to right pos
                    skills[index].GetComponent<RectTransform>().DOAnchorPos(startpos + new Vector2(index * movedes * 2 - movedes * index, 0), 0.15f).SetDelay(0.4f);


                    for (int i = 0; i < index; i++)
                    {
                        skills[i].GetComponent<RectTransform>().DOAnchorPos(startpos + new Vector2(i * movedes * 2 - movedes * index, 0), 0.15f).SetDelay(0.4f);
                    }
                    // Each skill step waits a fixed 0.6 seconds, unlike the growing wait used for
                    // stars.
                    yield return new WaitForSeconds(0.6f);

                    index++;

                }
                else
                {
                    break;
                }
            }
            // The slot after the last skill, if any, gets the same pop, shake and fade-out used
            // for the slot after the last star.
            if(index < skills.Length)
            {
                //move to pos 

                skills[index].GetComponent<RectTransform>().anchoredPosition = startpos + new Vector2(0, 100);
                skills[index].gameObject.SetActive(true);

                //zoom action
                skills[index].transform.localScale = new Vector3(0, 0, 0);
                skills[index].transform.DOScale(new Vector3(2f, 2f, 2f), 0.2f).SetEase(Ease.OutBack);
                skills[index].transform.DOShakePosition(0.5f, 30.0f, 15, 45, false, true).SetDelay(0.4f);
                skills[index].transform.DOShakeScale(0.5f, 1f, 10, 90, true).SetDelay(0.4f);
                skills[index].GetComponent<Image>().DOColor(new Color(1,1,1,0), 0.5f).SetDelay(0.9f);

                yield return new WaitForSeconds(1.5f);
            }
           
            // The buttons appear only after every wait above has finished.
            equipBtn.gameObject.SetActive(true);
            confirm.gameObject.SetActive(true);
            equipBtn.transform.localScale = new Vector3(0, 0, 0);
            confirm.transform.localScale = new Vector3(0, 0, 0);
            equipBtn.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBounce);
            confirm.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBounce);

        }
        public void CloseUI()
        {
            // Removed through the game UI manager rather than being destroyed directly.
            AutoGameControl.GetIns().uigame.RemoveUI(this.gameObject);
        }
        public void EqupeButton()
        {
            List<Weapon> equeplist = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            List<Weapon> wplist = GameManager.GetGameManager().GetPlayerWeaponList();
            // A weapon is moved only when there is a free equip slot.
            if (equeplist.Count < GameManager.GetGameManager().GetPlayerEquepMaxNumber())
            {
                for (int i = 0; i < wplist.Count; i++)
                {
                    // Only the first owned weapon that Equals m_wp is moved. If none matches, no
                    // list is saved, but the card still closes.
                    if (wplist[i].Equals(m_wp))
                    {
                        equeplist.Add(m_wp);
                        wplist.RemoveAt(i);
                        // Both edited lists are written back through GameManager after the move.
                        GameManager.GetGameManager().SetPlayerWeaponList(wplist);
                        GameManager.GetGameManager().SetPlayerEquepWeaponList(equeplist);
                        // Refreshes the swap button and rebuilds the current hero's weapon so the
                        // newly equipped gun takes effect, then reports the equip with gunLevel
                        // passed as a string.
                        AutoGameControl.GetIns().uigame.SwapBtnShowCheck();
                        AutoGameControl.GetIns().currectHero.ResetWeapon();
                        TrackingManager.GetIns().EquepGun
                            (m_wp.gunID, m_wp.baseLevel, m_wp.starLevel, "" + m_wp.gunLevel);
                        break;
                    }

                }
            }
            else
            {
                // When slots are full, the upgrade screen opens and selects and scrolls to the
                // weapon at index weaponnum - 1, the last one in its list.
                GameObject uiinfor = AutoGameControl.GetIns().uigame.PushUI(uiupgradewp);
                int weaponnum = uiinfor.GetComponent<UIGunUpgrade>().GetWeaponNum();
                uiinfor.GetComponent<UIGunUpgrade>().ChooseWeapon(weaponnum - 1);
                uiinfor.GetComponent<UIGunUpgrade>().ScrollToWeapon(weaponnum - 1);
            }
            // Runs on both branches, so the card closes whether or not anything was equipped.
            AutoGameControl.GetIns().uigame.RemoveUI(this.gameObject);
        }

        /// <summary>
        /// With exactly one equipped weapon, this returns the equip button only while it is active
        /// in the hierarchy and null before the layout shows it; with any other count it returns
        /// the confirm button.
        /// </summary>
        public Button GetTutorialEquepButton()
        {
            if (GameManager.GetGameManager().GetPlayerEquepWeaponList().Count == 1)
            {
                if (equipBtn.gameObject.activeInHierarchy)
                {
                    return equipBtn;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return confirm;
            }
        }
    }

}
