/*
 * Free-gold video panel with a cooldown. TimeTick loops from Awake and counts down from the last
 * watch time stored in GameManager. It enables the button once the cooldown has passed and a video
 * is available. WatchTV restarts the cooldown before playing a video. A successful WatchCallBack
 * adds the gold fixed in Awake and floats a copy of the reward text upward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UIWatchTV : MonoBehaviour
    {
        public GameObject board;
        public Text timetext;//倒计时
        public Image timeboard;
        public Text rewardtext;
        public Button btn;
        public int freetime;//看视频时间间隔
        bool m_canshowvideo;
        /// <summary>
        /// Gold per watch, looked up once in Awake for the level after the player's current one.
        /// </summary>
        int m_reward;
        // Use this for initialization
        void Awake()
        {
            StartCoroutine("TimeTick");
            m_reward = ActorAttributeConfig.GetIns().GetVideoReward(GameManager.GetGameManager().GetPlayerLevel() + 1);
            rewardtext.text = "+" + m_reward;
            m_canshowvideo = false;
            ResetWatch(false);
        }

        public void ResetWatch(bool showvideo)
        {
            // Enabling needs both the caller's request and a ready video; otherwise the button is
            // greyed and the countdown is shown.
            if (showvideo&&SdkManager.GetIns().HasVedio(1))
            {
                m_canshowvideo = true;
                btn.GetComponent<Image>().color = Color.white;
                timeboard.gameObject.SetActive(false);
                rewardtext.gameObject.SetActive(true);
            }
            else
            {
                m_canshowvideo = false;
                btn.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                rewardtext.gameObject.SetActive(false);
                timeboard.gameObject.SetActive(true);
            }
        }
        public void CloseUI()
        {
            AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
        }
        public void WatchTV()
        {
            if (m_canshowvideo&& SdkManager.GetIns().HasVedio(1))
            {
                // The cooldown restarts when the video starts, not when the reward arrives.
                GameManager.GetGameManager().ResetTimeByType(TimeType.WatchVIDEO);
                ResetWatch(false);
                SdkManager.GetIns().WatchVedio(gameObject, 1);
            }
        }

        public void WatchCallBack(int state)
        {
            TrackingManager.GetIns().WatchVidio("watch_tv", state);
            if (state == 1)
            {
                ShowReward();
            }
        }

        void ShowReward()
        {
            GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gold, m_reward);
            TrackingManager.GetIns().GetGold(m_reward, "WatchTv");
            StartCoroutine("PlayReward");
        }

        IEnumerator PlayReward()
        {
            yield return null;
            AutoGameControl.GetIns().uigame.RefreshGold();
            // The clone keeps the reward text's layout under the same parent; it is activated
            // because the original may be hidden.
            GameObject addtext = Instantiate(rewardtext, rewardtext.transform.parent, false).gameObject;
            addtext.gameObject.SetActive(true);
            Vector2 apos = addtext.GetComponent<RectTransform>().anchoredPosition;
            apos.y += 200;
            // The clone rises 200 units over 0.8 s while the text and its child images fade out in
            // the last 0.4 s, and it is destroyed as the rise ends.
            addtext.GetComponent<RectTransform>().DOAnchorPos(apos, 0.8f);
            addtext.GetComponent<Text>().DOColor(new Color(1, 1, 1, 0), 0.4f).SetDelay(0.4f);
            for (int i = 0; i < addtext.transform.childCount; i++)
            {
                addtext.transform.GetChild(i).GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), 0.4f).SetDelay(0.4f);
            }
            Destroy(addtext, 0.8f);
        }

        IEnumerator TimeTick()
        {
            while (true)
            {
                System.DateTime dt = GameManager.GetGameManager().GetTimeByType(TimeType.WatchVIDEO);
                // Ticks are 100 ns units, so dividing by TicksPerSecond gives whole elapsed
                // seconds.
                long scd = System.DateTime.Now.Ticks - dt.Ticks;
                scd = scd / System.TimeSpan.TicksPerSecond;
                // Once the cooldown has passed, the button state is reapplied on every 0.3 s tick,
                // so a video that becomes ready later is picked up the same way.
                if (scd >= freetime)
                {
                    timetext.text = "00:00";
                    ResetWatch(true);
                }
                else
                {
                    // Remaining seconds shown as mm:ss: with freetime 300 and 75 s elapsed, cd is
                    // 225 and the text reads 03:45; at 10 minutes or more, no leading zero is
                    // added.
                    long cd = freetime - scd;
                    long ss = Mathf.FloorToInt(cd / 60f);
                    if (ss >= 10)
                    {
                        timetext.text = "" + ss + ":";
                    }
                    else
                    {
                        timetext.text = "0" + ss + ":";
                    }
                    ss = cd % 60;
                    if (ss >= 10)
                    {
                        timetext.text = timetext.text + ss;
                    }
                    else
                    {
                        timetext.text = timetext.text + "0" + ss;
                    }
                }
                yield return new WaitForSeconds(0.3f);
            }
        }
    }
}
