/*
 * Button that cycles the hero through the equipped weapons and shows the current gun icon. Each
 * click moves to the next weapon index, wrapping to the first, and also advances lightindex, which
 * flips the decoration images and picks which one is dimmed. ChangeGunTest instead walks through
 * every gun in RewardConfig.
 */
using UnityEngine;
using AlbeVex;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;


namespace AlbeVex
{
    public class UISwapGun : MonoBehaviour, IPointerClickHandler
    {
        public Image gunpic;
        public Image[] piclist;

        /// <summary>
        /// Position in RewardConfig.gunList, used only by ChangeGunTest.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Click counter; only its parity and its value modulo piclist.Length are used.
        /// </summary>
        int lightindex = 0;

        public void OnPointerClick(PointerEventData eventData)
        {
            System.Collections.Generic.List<Weapon> curlist = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            int curIndex = GameManager.GetGameManager().GetPlayerWeaponIndex();
            curIndex++;
            // Wraps to the first weapon; with 3 equipped weapons, index 2 goes back to 0.
            if (curIndex >= curlist.Count)
            {
                curIndex = 0;
            }

            AutoGameControl.GetIns().currectHero.SwapWeapon(curIndex);
            lightindex++;
            ResetIcon();
        }

        // Use this for initialization
        void Start()
        {

        }

        public void ResetIcon()
        {
            System.Collections.Generic.List<Weapon> curlist = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            int curIndex = GameManager.GetGameManager().GetPlayerWeaponIndex();
            
            // Reads the index GameManager reports after the swap, not the value computed in
            // OnPointerClick.
            string gunid = curlist[curIndex].gunID;
            GameObject gunprefeb = Resources.Load(GameManager.GetGameManager().GetGunPrefebString(gunid)) as GameObject;
            gunpic.sprite = gunprefeb.GetComponent<GunAttribute>().icon;

            ResetPicList();
        }

        public void ResetPicList()
        {
            if (piclist.Length > 0)
            {
                int lightIndex = lightindex % piclist.Length;
                for (int i = 0; i < piclist.Length; i++)
                {
                    // Stops earlier tweens so quick clicks do not stack rotations or colours.
                    piclist[i].DOKill();
                    // Parsed as (180 * lightindex) % 360, so the start angle is 0 on even clicks
                    // and 180 on odd ones; the next line then adds 180 over 0.3 s.
                    piclist[i].GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 180 * lightindex % 360);
                    piclist[i].GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 180), 0.3f, RotateMode.LocalAxisAdd);
                    // Image lightindex % piclist.Length fades to half alpha; the rest fade to
                    // opaque white. With 4 images and lightindex 5, image 1 is dimmed.
                    if (lightIndex == i)
                    {
                        piclist[i].DOColor(new Color(1, 1, 1, 0.5f), 0.3f);
                    }
                    else
                    {
                        piclist[i].DOColor(Color.white, 0.3f);
                    }
                }
            }
        }




        public void ChangeGunTest()
        {
            Hero hero = AutoGameControl.GetIns().currectHero;

            if (index < RewardConfig.GetIns().gunList.Length - 1)
            {
                index++;
            }
            else
            {
                index = 0;
            }

            // Builds a weapon with only the gun id set and every other argument 0.
            Weapon wp = new Weapon(RewardConfig.GetIns().gunList[index].GetComponent<GunAttribute>().GunID, 0, 0, 0, 0, 0);

            hero.GetComponent<Hero>().TestChangeWeapon(wp);
            ResetIcon();


        }
    }
}
