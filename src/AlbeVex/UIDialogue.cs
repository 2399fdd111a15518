/*
 * Plays a scripted conversation from a DialogueConfig. Each line is a clone of the left or right
 * bubble template, popped in and held until its typing tween completes. Earlier bubbles then slide
 * up to make room for the next line. Tweens use unscaled time and waits are realtime, so the
 * dialogue runs even while Time.timeScale is 0. A click completes the current line early, and
 * after the last line the UI removes itself through uigame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace AlbeVex
{
    public class UIDialogue : MonoBehaviour,IPointerClickHandler
    {
        public RectTransform board;
        public DialogueInfor leftboard;
        public DialogueInfor rightboard;
        public Image point;
        public AudioClip skipClip;
        DialogueConfig m_dialogue;

        Sequence m_tw;
        Vector3 basepos;
        List<DialogueInfor> m_dlist;
        public float showspeed = 8;
        public float showtime = 1.5f;
        void Awake()
        {
            m_dlist = new List<DialogueInfor>();
            m_dlist.Clear();
            leftboard.gameObject.SetActive(false);
            rightboard.gameObject.SetActive(false);
            // basepos is where PlayHideRemove sends the board back before destroying the object.
            basepos = board.anchoredPosition3D;
        }
        public void SetDialogue(GameObject dialogue)
        {
            m_dialogue = dialogue.GetComponent<DialogueConfig>();
            StartCoroutine("ShowDialogue");
        }

        IEnumerator ShowDialogue()
        {
            point.GetComponent<RectTransform>().DOAnchorPos(point.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 30), 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            int step = 0;
            int totlestep = m_dialogue.GetDialogueSize();
            while (step < totlestep)
            {
                // From the second line on, the old bubbles get 0.3s to move before the new one
                // appears.
                if (UpDialogueList())
                {
                    yield return new WaitForSecondsRealtime(0.3f);
                }
                DialogueInfor dia = null;
                if (m_dialogue.side[step] == DialogueSide.Left)
                {
                    dia = Instantiate(leftboard,leftboard.transform.parent,true);
                }
                else if (m_dialogue.side[step] == DialogueSide.Right)
                {
                    dia = Instantiate(rightboard, rightboard.transform.parent, true);
                }
                // The display time is the config entry's length over showspeed, taken before the
                // TextConfig lookup. For example, 24 characters at 8 per second give 3s.
                float showt = m_dialogue.dialogues[step].Length / showspeed;
                m_dlist.Add(dia);
                dia.gameObject.SetActive(true);
                dia.SetDialog(m_dialogue.icons[step], TextConfig.GetIns().GetText(m_dialogue.dialogues[step]),showt);
                Vector3 basescal = dia.transform.localScale;
                dia.transform.localScale = new Vector3();
                dia.transform.DOScale(basescal, 0.3f).SetUpdate(true).SetEase(Ease.OutBack);
                m_tw = dia.GetTw();
                // Waiting on the bubble's tween rather than a timer lets a click's Complete skip
                // to the next line.
                yield return m_tw.WaitForCompletion();
                step++;
            }
            CloseUI();
        }
        public bool UpDialogueList()
        {
            int lastindex = m_dlist.Count-1;
            // Every bubble moves up 180 units. All but the last one also shrink away after 0.3s,
            // so only the previous line stays visible above the new bubble.
            for (int i = 0; i < m_dlist.Count; i++)
            {
                if (i < lastindex)
                {
                    m_dlist[i].GetComponent<RectTransform>().DOAnchorPosY(m_dlist[i].GetComponent<RectTransform>().anchoredPosition.y + 180, 0.3f).SetUpdate(true);
                    m_dlist[i].transform.DOScale(new Vector3(), 0.3f).SetUpdate(true).SetEase(Ease.InBack).SetDelay(0.3f);
                }
                else
                {
                    m_dlist[i].GetComponent<RectTransform>().DOAnchorPosY(m_dlist[i].GetComponent<RectTransform>().anchoredPosition.y + 180, 0.3f).SetUpdate(true);
                }
            }
            // Returns true when any bubble already existed, which tells ShowDialogue to wait for
            // the slide.
            if (m_dlist.Count>0)
            {
                return true;
            }
            return false;
        }
        public void CloseUI()
        {
           AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
        }
        public void PlayShow()
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_tw.IsPlaying())
            {
                // Complete fast-forwards the line's tween to its end, which ends the wait in
                // ShowDialogue. The skip sound plays on every click.
                m_tw.Complete();
            }
            GameSound.GetIns().PlaySound(skipClip);
        }
        public void PlayHideRemove()
        {
            for (int i = 0; i < m_dlist.Count; i++)
            {
                m_dlist[i].transform.DOScale(new Vector3(), 0.3f).SetUpdate(true).SetEase(Ease.InBack);
            }
            m_dlist.Clear();
            // The object is destroyed only once the board has tweened back to basepos.
            board.DOAnchorPos3D(basepos, 0.3f).SetUpdate(true).OnComplete(() => { Destroy(gameObject); });
        }
        public void PlayRemove()
        {
            m_dlist.Clear();
            Destroy(gameObject);
        }
    }
}
