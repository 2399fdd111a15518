/*
 * Fills a small weapon card from a Weapon: the gun icon is taken from the gun prefab loaded
 * through Resources, each skill slot shows its skill icon or is hidden, and the card frame is
 * picked by star level.
 */
using UnityEngine;
using UnityEngine.UI;
using AlbeVex;

namespace AlbeVex
{
    public class UIStartGunMini : MonoBehaviour
    {
        public Sprite[] board;

        public Image icon;

        public Image skill1;
        public Image skill2;

        public void SetWeapon(Weapon wp)
        {
            // GetGunPrefebString turns the gun id into a Resources path.
            GameObject gunprefeb = Resources.Load(GameManager.GetGameManager().GetGunPrefebString(wp.gunID)) as GameObject;

            icon.sprite = gunprefeb.GetComponent<GunAttribute>().icon;

            // A negative skill id means the slot is empty, so its image is hidden.
            if (wp.skillID1 >= 0)
            {
                skill1.gameObject.SetActive(true);
                skill1.sprite = SkillConfig.GetIns().skillList[wp.skillID1].GetComponent<SkillBase>().icon;
            }
            else
            {
                skill1.gameObject.SetActive(false);
            }

            if (wp.skillID2 >= 0)
            {
                skill2.gameObject.SetActive(true);
                skill2.sprite = SkillConfig.GetIns().skillList[wp.skillID2].GetComponent<SkillBase>().icon;
            }
            else
            {
                skill2.gameObject.SetActive(false);
            }

            // starLevel indexes board directly, so board needs one sprite for each star level that
            // occurs.
            GetComponent<Image>().sprite = board[wp.starLevel];
        }
    }
}
