using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Lobby currency shop page with a gold page and a gem page.
    /// </summary>
    public class UIGoldGemShop : UIBase
    {
        public GameObject goldpage;
        public GameObject gempage;

        public void ResetShop(CurrencyType ctype)
        {
            goldpage.SetActive(ctype == CurrencyType.Gold);
            gempage.SetActive(ctype == CurrencyType.Gem);
        }
    }
}
