using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    /// <summary>
    /// Base of the gun shop cards: fills the card on Start, buys through its button unless the card
    /// is turning, and turns over (HideModule / ShowModule) when its offer changes.
    /// </summary>
    public class UIShopModule : MonoBehaviour
    {
        public Button buybtn;
        public float flipSpeed = 0.2f;
        [HideInInspector]
        public UIGunShop gunui;
        protected bool m_isFlip;

        void Start()
        {
            m_isFlip = false;
            buybtn.onClick.AddListener(OnBuyClick);
            InitData();
        }

        void OnBuyClick()
        {
            if (!m_isFlip)
            {
                BuyModule();
            }
        }

        public virtual void InitData()
        {
        }

        public virtual void BuyModule()
        {
        }

        public virtual void ResetModule()
        {
        }

        /// <summary>
        /// Turns the card edge-on in flipSpeed seconds.
        /// </summary>
        public void HideModule()
        {
            transform.DOKill();
            transform.DOLocalRotate(new Vector3(0, 90, 0), flipSpeed);
        }

        /// <summary>
        /// Turns the card face-on again, from edge-on when isflip.
        /// </summary>
        public void ShowModule(bool isflip)
        {
            transform.DOKill();
            if (isflip)
            {
                transform.localEulerAngles = new Vector3(0, 90, 0);
                transform.DOLocalRotate(new Vector3(), flipSpeed);
            }
            else
            {
                transform.localEulerAngles = new Vector3();
            }
        }
    }
}
