/*
 * Floating combat number. ShowDamageText places it over a target, chooses text, color and scale
 * for a miss, heal, normal hit or crit, starts the pop and fade tweens, and schedules destruction
 * after showtime. LateUpdate then keeps it over the target each frame and adds a rise taken from
 * the curve.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UIDamageText : MonoBehaviour
    {
        public Text damgetext;
        public Image cripic;
        public float showtime = 0.8f;
        public float moveDes = 50;
        [Range(0, 1)]
        public float fadepoint;
        public AnimationCurve curve;
        GameObject m_target;
        float m_delay;
        Vector3 m_lastTargetpos;
        Vector2 m_addpos;
        public void ShowDamageText(GameObject target,DamageData damage)
        {
            if (target == null)
            {
                Destroy(gameObject);
                return;
            }
            m_lastTargetpos = target.transform.position;
            m_target = target;
            // Random.Range with ints excludes the top value, so the x offset is one of -50, -25,
            // 0, 25 or 50.
            m_addpos = new Vector2(Random.Range(-2,3)*25, 30);
            if (m_target.GetComponent<Hero>()!=null)
            {
                damgetext.color = new Color(1, 0.25f, 0.25f, 1);
                // Over the hero the text is red and sits higher, with an x offset of -20, 0 or 20.
                m_addpos = new Vector2(Random.Range(-1, 2) * 20, 50);
            }
            Vector3 tg = AutoGameControl.GetIns().heroCamera.mycamera.WorldToScreenPoint(m_lastTargetpos);
            Vector2 currAP = new Vector2();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, tg, AutoGameControl.GetIns().uigame.uicamera, out currAP);
            GetComponent<RectTransform>().anchoredPosition =  currAP+ m_addpos;
            m_delay = 0;
            if (damage.isMiss)
            {
                damgetext.text = TextConfig.GetIns().GetText(374);
                // Clearing isCrit keeps a miss from getting the crit styling below.
                damage.isCrit = false;
            }
            else if (damage.damagevalue<0)
            {
                // A negative damagevalue is a heal: calDamageValue is negated and shown in green
                // with a plus sign.
                damgetext.text = "+" + (-damage.calDamageValue);
                damgetext.color = new Color(0.1f, 1, 0.1f, 1);
            }
            else
            {
               damgetext.text = "-" + damage.calDamageValue;
            }
            transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
            if (damage.isCrit)
            {
                // A crit sits centered, rises only 60 percent as far, and punches to 1.5 scale.
                // The two yoyo loops go out and back within 0.4 of showtime.
                m_addpos = new Vector2(0, m_addpos.y);
                moveDes = moveDes * 0.6f;
                transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                cripic.gameObject.SetActive(true);
                transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), showtime* 0.2f).SetLoops(2, LoopType.Yoyo);
                GetComponent<Text>().color = new Color(0.945f, 0.648f, 0.01f, 1);
                // The fade starts at fadepoint of showtime and lasts the rest. For example,
                // showtime 0.8 with fadepoint 0.5 fades from 0.4s to 0.8s, ending just as Destroy
                // fires.
                GetComponent<Text>().DOColor(new Color(0.945f, 0.648f, 0.01f, 0), showtime * (1 - fadepoint)).SetDelay(showtime * fadepoint);
            }
            else
            {
                cripic.gameObject.SetActive(false);
                transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), showtime * 0.2f).SetLoops(2, LoopType.Yoyo);
                GetComponent<Text>().DOColor(new Color(1, 1, 1, 0), showtime * (1 - fadepoint)).SetDelay(showtime * fadepoint);
            }
            Destroy(gameObject,showtime);
        }

        public void UpdatePostion()
        {
            m_delay += Time.deltaTime;
            float rate = m_delay;
            // rate runs from 0 to 1 over showtime and feeds the curve; the curve value times
            // moveDes is the rise.
            rate = rate / showtime;
            if (rate<0)
            {
                rate = 0;
            }
            float yadd = curve.Evaluate(rate) * moveDes;
            // Once the target is destroyed, the popup stays over the target's last known position.
            if (m_target!=null)
            {
                m_lastTargetpos = m_target.transform.position;
            }
            Vector3 tg = AutoGameControl.GetIns().heroCamera.mycamera.WorldToScreenPoint(m_lastTargetpos);
            Vector2 currAP = new Vector2();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, tg, AutoGameControl.GetIns().uigame.uicamera, out currAP);
            GetComponent<RectTransform>().anchoredPosition = currAP + m_addpos + new Vector2(0, yadd);
        }
        void LateUpdate()
        {
            UpdatePostion();
        }
    }
}
