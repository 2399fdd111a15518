/*
 * Runs a guided tutorial over the selection screen, chosen in Awake from GameManager's tutorial
 * step. Steps 3 or less each pick one of three coroutines, and anything above 3 hides the object.
 * Each coroutine is a fixed series of prompts: clear the mask, wait, darken it, move and size the
 * arrow rect over a target button, start the hand pulse via PressHand, then poll each frame until
 * PressBtn sets ispress. Partway through, each coroutine stores the next tutorial step in
 * GameManager, and after the final Play prompt it deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UIChooseTutorial : MonoBehaviour
    {
        public Image hand;
        public Image possive;
        public Button possive0;
        public Button unlockPossive;
        public Button backBtn;
        public Button playBtn;
        public Button weapon;
        public Button attribut;
        public Button weaponLevel;
        public Button weaponQuality;
        public Button upgradeWeapon;
        public UIAttribute uiatt;
        /// <summary>
        /// Arrow RectTransform taken from UIMaskFullScreen; each prompt moves and resizes it to
        /// cover the current target.
        /// </summary>
        private RectTransform arr;
        /// <summary>
        /// Set by PressBtn and consumed by the coroutines' wait loops. Each prompt clears it before
        /// its delay, so a press arriving during the delay already satisfies the following wait.
        /// </summary>
        private bool ispress;
        void Awake()
        {
            arr = GetComponent<UIMaskFullScreen>().arrow;
            // Steps 0 and 1, and any negative value, fall into the step <= 1 branch and start the
            // passive-unlock sequence.
            int step = GameManager.GetGameManager().GetTutoriolStep();
            gameObject.SetActive(true);
            if (step > 3)
            {
                gameObject.SetActive(false);
            }
            else if (step == 3)
            {
                // The string form of StartCoroutine finds the method by name, so renaming a
                // coroutine breaks this call without a compile error.
                StartCoroutine("AttributeUpgradeTutorial");
            }
            else if (step == 2)
            {
                StartCoroutine("WeaponUpgradeTutorial");
            }
            else if(step <= 1)
            {
                StartCoroutine("UnlockPossiveTutorial");
            }
        }

        /// <summary>
        /// Prompts the attribute button, then the button returned by uiatt.GetTutorialButton, then
        /// Back and Play. Step 4 is stored right after the second press, before the Back and Play
        /// prompts.
        /// </summary>
        IEnumerator AttributeUpgradeTutorial()
        {
            // Half-transparent black used while a target is highlighted; the mask is set to alpha
            // 0 between prompts.
            Color darkcolor = new Color(0, 0, 0, 0.5f);
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            // Parks the hidden arrow 10000 units to the left until it is repositioned for the next
            // target.
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(1f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            arr.gameObject.SetActive(true);
            // The arrow takes the target's world position and copies its sizeDelta.
            arr.transform.position = attribut.transform.position;
            arr.sizeDelta = attribut.GetComponent<RectTransform>().sizeDelta;
            PressHand();
            // Polls once per frame; the coroutine stays here with no timeout until PressBtn runs.
            while (!ispress)
            {
                yield return null;
            }
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(1f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            arr.gameObject.SetActive(true);
            // This target is looked up from UIAttribute only after the first press and the 1 s
            // delay have passed.
            arr.transform.position = uiatt.GetTutorialButton().transform.position;
            arr.sizeDelta = uiatt.GetTutorialButton().GetComponent<RectTransform>().sizeDelta;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            // In Awake, 4 is above 3, so a later Awake hides the tutorial instead of running any
            // sequence.
            GameManager.GetGameManager().SetTutoriolStep(4);
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(0.3f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            arr.gameObject.SetActive(true);
            arr.transform.position = backBtn.transform.position;
            arr.sizeDelta = backBtn.GetComponent<RectTransform>().sizeDelta;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(1f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            // Unlike the earlier prompts here, the hand is shown and placed before PressHand,
            // which shows and places it again.
            hand.gameObject.SetActive(true);
            arr.gameObject.SetActive(true);
            arr.transform.position = playBtn.transform.position;
            arr.sizeDelta = playBtn.GetComponent<RectTransform>().sizeDelta;
            hand.transform.position = arr.transform.position;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            // Deactivating the object ends the tutorial and also stops this coroutine.
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Weapon sequence: weapon button, upgrade, quality, upgrade again, then Back and Play.
        /// Step 3 is stored after the second upgrade press, and Awake maps that value to
        /// AttributeUpgradeTutorial.
        /// </summary>
        IEnumerator WeaponUpgradeTutorial()
        {
            Color darkcolor = new Color(0, 0, 0, 0.5f);
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(1f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            arr.gameObject.SetActive(true);
            arr.transform.position = weapon.transform.position;
            arr.sizeDelta = weapon.GetComponent<RectTransform>().sizeDelta;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(1f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            arr.gameObject.SetActive(true);
            arr.transform.position = upgradeWeapon.transform.position;
            arr.sizeDelta = upgradeWeapon.GetComponent<RectTransform>().sizeDelta;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            // Delays in this sequence are 1 s, 1 s, 0.3 s, 0.3 s, 0.3 s and 1 s before the
            // successive prompts.
            yield return new WaitForSeconds(0.3f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            arr.gameObject.SetActive(true);
            arr.transform.position = weaponQuality.transform.position;
            arr.sizeDelta = weaponQuality.GetComponent<RectTransform>().sizeDelta;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(0.3f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            arr.gameObject.SetActive(true);
            // Second prompt on upgradeWeapon; the same button is highlighted twice in this
            // sequence.
            arr.transform.position = upgradeWeapon.transform.position;
            arr.sizeDelta = upgradeWeapon.GetComponent<RectTransform>().sizeDelta;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            GameManager.GetGameManager().SetTutoriolStep(3);
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(0.3f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            arr.gameObject.SetActive(true);
            arr.transform.position = backBtn.transform.position;
            arr.sizeDelta = backBtn.GetComponent<RectTransform>().sizeDelta;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(1f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            hand.gameObject.SetActive(true);
            arr.gameObject.SetActive(true);
            arr.transform.position = playBtn.transform.position;
            arr.sizeDelta = playBtn.GetComponent<RectTransform>().sizeDelta;
            hand.transform.position = arr.transform.position;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Passive sequence: possive, possive0, unlockPossive, then Back and Play, with a 2 s wait
        /// before the first prompt. Step 2 is saved after the unlock press, and Awake maps that
        /// value to WeaponUpgradeTutorial.
        /// </summary>
        IEnumerator UnlockPossiveTutorial()
        {
            Color darkcolor = new Color(0, 0, 0, 0.5f);
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(2f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            arr.gameObject.SetActive(true);
            arr.transform.position = possive.transform.position;
            arr.sizeDelta = possive.GetComponent<RectTransform>().sizeDelta;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(1.5f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            // From this prompt onward, the hand is shown and placed before PressHand as well as
            // inside it.
            hand.gameObject.SetActive(true);
            arr.gameObject.SetActive(true);
            arr.transform.position = possive0.transform.position;
            arr.sizeDelta = possive0.GetComponent<RectTransform>().sizeDelta;
            hand.transform.position = arr.transform.position;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(0.2f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            hand.gameObject.SetActive(true);
            arr.gameObject.SetActive(true);
            arr.transform.position = unlockPossive.transform.position;
            arr.sizeDelta = unlockPossive.GetComponent<RectTransform>().sizeDelta;
            hand.transform.position = arr.transform.position;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            // Recorded immediately after the unlock press, ahead of the Back and Play prompts.
            GameManager.GetGameManager().SetTutoriolStep(2);
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(0.2f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            hand.gameObject.SetActive(true);
            arr.gameObject.SetActive(true);
            arr.transform.position = backBtn.transform.position;
            arr.sizeDelta = backBtn.GetComponent<RectTransform>().sizeDelta;
            hand.transform.position = arr.transform.position;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            ispress = false;
            hand.gameObject.SetActive(false);
            arr.gameObject.SetActive(false);
            arr.anchoredPosition = new Vector2(-10000f, 0);
            GetComponent<UIMaskFullScreen>().color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(1f);
            GetComponent<UIMaskFullScreen>().color = darkcolor;
            hand.gameObject.SetActive(true);
            arr.gameObject.SetActive(true);
            arr.transform.position = playBtn.transform.position;
            arr.sizeDelta = playBtn.GetComponent<RectTransform>().sizeDelta;
            hand.transform.position = arr.transform.position;
            PressHand();
            while (!ispress)
            {
                yield return null;
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Places the hand on the arrow, resets its scale to 1 and starts an endless scale pulse.
        /// DOKill first removes the previous prompt's tweens so the loops do not stack.
        /// </summary>
        public void PressHand()
        {
            hand.gameObject.SetActive(true);
            hand.transform.position = arr.position;
            hand.transform.localScale = new Vector3(1f, 1f, 1f);
            hand.transform.DOKill();
            // Adds 1.1 to x and y and 1.0 to z over 0.5 s. With the default Restart loop type, the
            // hand grows from 1 to 2.1 and snaps back each cycle.
            hand.transform.DOBlendableScaleBy(new Vector3(1.1f, 1.1f, 1.0f), 0.5f).SetLoops(-1);
        }

        /// <summary>
        /// Only sets the flag; the running coroutine sees it on its next per-frame poll and moves
        /// on to the next prompt.
        /// </summary>
        public void PressBtn()
        {
            ispress = true;
        }
    }
}
