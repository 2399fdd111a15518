/*
 * Floats a "+value" item icon above a world object for about half a second. SetData fills it in
 * while it is hidden. ShowAddItem shows it and schedules its destruction after 0.51 seconds. Every
 * frame, UpdatePostion projects the target's position into the parent rect and adds a rising
 * offset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    public class UIAddItem : MonoBehaviour
    {
        public Text valuetext;
        private ItemType type;
        private GameObject target;
        /// <summary>
        /// The last known world position of the target, so the icon keeps its place if the target
        /// is destroyed.
        /// </summary>
        private Vector3 lastpos;
        private float m_delay;

        public void SetData(GameObject targetobj,ItemType type,int value)
        {
            this.m_delay = 0;
            this.gameObject.SetActive(false);
            this.target = targetobj;
            if (target != null)
            {
                this.lastpos = target.transform.position;
            }
            this.GetComponent<Image>().sprite = GetItemSprite(type);
            this.valuetext.text = "+" + value;
        }

        public void ShowAddItem()
        {
            this.gameObject.SetActive(true);
            this.m_delay = 0;
            this.UpdatePostion();
            GameObject.Destroy(this.gameObject, 0.51f);
        }

        void Update()
        {
            this.UpdatePostion();
        }

        private void UpdatePostion()
        {
            if (target != null)
            {
                this.lastpos = target.transform.position;
            }
            // Time only counts while the icon is shown, so the rise starts when ShowAddItem is
            // called.
            if (this.gameObject.activeInHierarchy)
            {
                this.m_delay += Time.deltaTime;
            }
            // The offset rises 100 units per second from 80: half a second after showing, it is
            // 130.
            float height = 80 + this.m_delay * 100;
            Vector3 posinscreen = AutoGameControl.GetIns().heroCamera.mycamera.WorldToScreenPoint(lastpos);
            Vector2 anchorpos = new Vector2();
            // The world point goes to screen space through the hero camera, then into the parent's
            // local space through the UI camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.parent as RectTransform, posinscreen, AutoGameControl.GetIns().uigame.uicamera, out anchorpos);
            this.GetComponent<RectTransform>().anchoredPosition = anchorpos + new Vector2(0, height);
        }

        private Sprite GetItemSprite(ItemType type)
        {
            Sprite pic = null;
            switch (type)
            {
                case ItemType.Gold:
                    pic = RewardConfig.GetIns().lootGold.GetComponent<AutoReward>().icon;
                    break;
                case ItemType.Gem:
                    pic = RewardConfig.GetIns().lootGem.GetComponent<AutoReward>().icon;
                    break;
                case ItemType.Life:
                    pic = RewardConfig.GetIns().life.GetComponent<AutoReward>().icon;
                    break;
                case ItemType.Exp:
                    pic = RewardConfig.GetIns().exp.GetComponent<AutoReward>().icon;
                    break;
                case ItemType.Gun:

                    break;
            }

            return pic;
        }
    }
}
