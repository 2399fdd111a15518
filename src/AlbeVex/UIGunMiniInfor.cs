/*
 * Fills the HUD's small gun cards from the player's equipped list: card i shows equipped gun i,
 * the card at the player's weapon index is tinted white and the others unuseColor, and cards past
 * the list's end are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace AlbeVex
{
    /// <summary>
    /// Small cards of the equipped guns on the HUD; the gun in hand is lit, the others dimmed.
    /// </summary>
    public class UIGunMiniInfor : MonoBehaviour
    {
        public UIStartGunMini[] gunlist;
        public Color unuseColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        public void SetInforColor()
        {
            List<Weapon> equeplist = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            int currectgun = GameManager.GetGameManager().GetPlayerWeaponIndex();
            // With more cards than guns the extra cards hide; guns beyond the last card get no
            // card.
            for (int i = 0; i < gunlist.Length; i++)
            {
                if (i < equeplist.Count)
                {
                    gunlist[i].gameObject.SetActive(true);
                    gunlist[i].SetWeapon(equeplist[i]);
                    gunlist[i].GetComponent<Image>().color = i == currectgun ? Color.white : unuseColor;
                }
                else
                {
                    gunlist[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
