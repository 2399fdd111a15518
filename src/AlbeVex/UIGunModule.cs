/*
 * Fills one gun row from a Weapon, loading the gun's prefab for its icon, and passes a tap to the
 * UIGunUpgrade on gunui with the row's index. gunui and index are set from code, not in the
 * Inspector, and must be set before the first tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace AlbeVex
{
    /// <summary>
    /// One row of the gun list in the upgrade screen; a tap selects its gun there.
    /// </summary>
    public class UIGunModule : MonoBehaviour, IPointerClickHandler
    {
        public Image icon;
        public Text gunlevel;
        public Image[] stars;
        public Image equeppic;//已装备标记
        public Image selectpic;
        [HideInInspector]
        public GameObject gunui;
        [HideInInspector]
        public int index;

        public void SetGunInfor(Weapon wp, bool isequep)
        {
            GameObject gun = Resources.Load(GameManager.GetGameManager().GetGunPrefebString(wp.gunID)) as GameObject;
            icon.sprite = gun.GetComponent<GunAttribute>().icon;
            gunlevel.text = "Lv." + wp.gunLevel;
            for (int i = 0; i < stars.Length; i++)
            {
                // starLevel 2 lights stars 0, 1 and 2.
                stars[i].gameObject.SetActive(i <= wp.starLevel);
            }
            equeppic.gameObject.SetActive(isequep);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            gunui.GetComponent<UIGunUpgrade>().ChooseWeapon(index);
        }
    }
}
