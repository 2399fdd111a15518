/*
 * Runs the level-choice panel for one section: the level board slides in from the left, the chosen
 * section picture grows into its frame, and the level buttons are laid out evenly across the
 * panel. Start records the board's resting position and parks it one panel width to the left, and
 * ShowStartUI and HideUI later slide it from wherever it is to that resting place or one panel
 * width left of it. currectCor holds whichever of MoveInUI and MoveOutUI is running, so a new show
 * or hide stops the old slide before starting its own. ChooseLevel stores a scene name, and
 * StartGame loads it only once one has been stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using AlbeVex;

namespace AlbeVex
{
    public class UIStartGame : UIBase, IPointerClickHandler
    {
        public UIGotoGame uiGotoGame;
        public GameObject secboard;
        public GameObject lvboard;
        public GameObject[] levelBtnList;
        public AnimationCurve curve;

        /// <summary>
        /// Section whose buttons are laid out now; ResetSection skips all work when given the same
        /// one again.
        /// </summary>
        GameObject m_section = null;
        ArrayList m_lvBtnList = new ArrayList();

        Vector3 m_basepos;
        Vector3 m_movedir;
        public float totleTime = 0.5f;

        Coroutine currectCor = null;

        string m_chooseLevel = null;
        // Use this for initialization
        void Start()
        {
            InitUI();

            m_lvBtnList.Clear();
            
            // Resting position of the level board, taken before it is moved off screen; MoveInUI
            // aims back at this point.
            m_basepos = lvboard.transform.position;

            gameObject.SetActive(false);
            // Parks the board one panel width to the left, so the first ShowStartUI slides it in
            // from there.
            lvboard.transform.position = m_basepos + new Vector3(-GetComponent<RectTransform>().rect.width,0,0);
            
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ResetSection(GameObject nse)
        {

            // Same section as before: the buttons are already set up for it.
            if (m_section == nse)
            {
                return;
            }

            m_section = nse;

            SectionConfig sg = m_section.GetComponent<SectionConfig>();            
            m_lvBtnList.Clear();
            Rect renct = GetComponent<RectTransform>().rect;
            // Buttons past the section's levels are hidden.
            for (int i = 0; i < levelBtnList.Length; i++)
            {
                levelBtnList[i].SetActive(false);
            }
                            
            Vector3 newpos = new Vector3();            
            newpos.y = 0;
            // Buttons split the panel width into levelList.Length + 1 equal gaps, starting one gap
            // in from the left edge. For example, a width of 600 with xMin -300 and three levels
            // gives a step of 150, so the buttons land at x = -150, 0 and 150.
            newpos.x = renct.xMin + renct.width / (sg.levelList.Length + 1);
            for (int i = 0; i < sg.levelList.Length; i++)
            {
                GameObject levelbtn = levelBtnList[i];

                levelbtn.SetActive(true);
                // Each button takes the next slot.
                levelbtn.transform.localPosition = newpos;
                newpos.x += renct.width / (sg.levelList.Length + 1);

                UIButtonLevel ubl = levelbtn.GetComponent<UIButtonLevel>();
                // Tells the button which section and which level (0-based) it stands for.
                ubl.SetButton(sg.index, i);
            }

        }

        public void ShowStartUI(GameObject sectionpic)
        {
            gameObject.SetActive(true);

            // Passing true keeps the picture's world position, so MoveSectionPic starts from where
            // it was on screen.
            sectionpic.transform.SetParent(secboard.transform, true);
            if (currectCor != null)
            {
                StopCoroutine(currectCor);
                currectCor = null;
            }
            // Distance from the board's present place to its resting place, so the slide also ends
            // right after an interrupted hide.
            m_movedir = m_basepos - lvboard.transform.position;
            currectCor = StartCoroutine("MoveInUI");
            // This coroutine is not stored in currectCor, so HideUI does not stop it.
            StartCoroutine("MoveSectionPic", sectionpic);
            // The BoardUIType values are combined as bit flags into one argument.
            uilvsc.HideBoardUI((int)UILevelScene.BoardUIType.BOTTOM | (int)UILevelScene.BoardUIType.LEFT | (int)UILevelScene.BoardUIType.RIGHT);
        }

        public override void HideUI()
        {
            if (currectCor != null)
            {
                StopCoroutine(currectCor);
                currectCor = null;
            }
            // Moves the board one panel width left of wherever it stands now.
            m_movedir = new Vector3(-GetComponent<RectTransform>().rect.width, 0,0);
            currectCor = StartCoroutine("MoveOutUI");
        }

        IEnumerator MoveSectionPic(GameObject sectionpic)
        {
            float delay = 0;


            // Target size is the rect of the new parent (secboard, set in ShowStartUI).
            RectTransform prt = sectionpic.transform.parent.GetComponent<RectTransform>();
            Rect targetrt = prt.rect;
            Rect startrt = sectionpic.GetComponent<RectTransform>().rect;


            Vector3 cpos = sectionpic.GetComponent<RectTransform>().localPosition;
            // Offset from the current local position to the parent's origin.
            Vector3 vp = new Vector3() - cpos;

            while (delay < totleTime/2)
            {
                yield return null;
                // Runs for half of totleTime, so the curve is read at 2 * delay / totleTime to
                // still cover 0 to 1. With totleTime 0.5 this lasts 0.25 s.
                float len = curve.Evaluate(2 * delay / totleTime);
                sectionpic.GetComponent<RectTransform>().localPosition = cpos + vp * len;

                // Width and height go from the picture's starting size toward the frame's size by
                // the same curve value as the position.
                float width = startrt.width + (targetrt.width - startrt.width) * len;
                float height = startrt.height + (targetrt.height - startrt.height) * len;

                sectionpic.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
                sectionpic.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

                delay += Time.deltaTime;
            }

            // Snaps to the exact final size and centre, since the loop stops at some point before
            // the curve reaches its end.
            sectionpic.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetrt.width);
            sectionpic.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetrt.height);

            sectionpic.GetComponent<RectTransform>().localPosition = new Vector3(0,0,0);
        }


        IEnumerator MoveInUI()
        {
            float delay = 0;
            gameObject.SetActive(true);
            Vector3 currectpos = lvboard.transform.position;

            while (delay < totleTime)
            {

                yield return null;
                // Yields first, so each frame uses the time counted up to the previous frame, and
                // the curve is read from 0 to 1 over totleTime.
                float len = curve.Evaluate(delay / totleTime);
                lvboard.transform.position = currectpos + m_movedir * len;

                delay += Time.deltaTime;
            }

            // Puts the board exactly on its target after the last frame.
            lvboard.transform.position = currectpos + m_movedir;

            currectCor = null;
            

        }

        IEnumerator MoveOutUI()
        {
            float delay = 0;
            Vector3 currectpos = lvboard.transform.position;

            while (delay < totleTime)
            {
                yield return null;
                float len = curve.Evaluate(delay / totleTime);
                lvboard.transform.position = currectpos + m_movedir * len;

                delay += Time.deltaTime;
            }
            lvboard.transform.position = currectpos + m_movedir;
            // Once the board is off screen, the panel hides and the level-choice UI is shown
            // again.
            gameObject.SetActive(false);
            uilvsc.levelChooseui.GetComponent<UIBase>().ShowUI();
            currectCor = null;

        }

        public void ChooseLevel(string chooselevel)
        {
            m_chooseLevel = chooselevel;
        }

        public void StartGame()
        {
            // Nothing happens until ChooseLevel has stored a scene name.
            if (m_chooseLevel != null)
            {
                GameManager.GetGameManager().gotoNextScene(m_chooseLevel);
            }
        }

        /// <summary>
        /// Needed by IPointerClickHandler; it does nothing with the click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
