/*
 * Drives the tutorial overlay: a full-screen mask with a highlight ring (the mask's arrow
 * rectangle) that is moved and resized onto one control at a time, plus an animated hand that
 * shows a tap, a drag or a circling gesture on the highlighted spot. Every highlight call
 * activates the overlay. The hand animations read the ring's current position, so a highlight call
 * should come before PressHand, DrogHand or RoundHand. While the overlay is enabled, the move
 * joystick uses a point-down press type, and it switches back on disable. HideLight fades the mask
 * out over about a second, while HideLightInmidiertily turns it off at once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using System.Collections.Generic;

namespace AlbeVex
{
    public class UITutorial : MonoBehaviour
    {
        
        public Image hand;
        public RectTransform moveJoy;
        public UIVirualJoy virjoy;
        public RectTransform enterbtn;
        public RectTransform skillbtn;
        public RectTransform skill2Btn;
        public RectTransform swapbtn;
        RectTransform m_targetTrans;
        /// <summary>
        /// Looping sequence built by DrogHand; all three hand methods kill it first, so only one
        /// hand animation runs at a time.
        /// </summary>
        Sequence m_sq;
        /// <summary>
        /// Highlight ring taken from UIMaskFullScreen.arrow in Awake; every Light method sets it,
        /// and every hand animation positions itself from it.
        /// </summary>
        RectTransform round;
        /// <summary>
        /// True while the fade coroutine runs; both hide methods return early while it is set, so a
        /// second hide call cannot restart the fade.
        /// </summary>
        bool ishide = false;
        void Awake()
        {
            ishide = false;
            round = GetComponent<UIMaskFullScreen>().arrow;
            hand.gameObject.SetActive(false);
        }
        
        void Start()
        {

            // Awake has already cached the ring, so the overlay can start hidden until a highlight
            // call opens it; deactivating here also runs OnDisable.
            this.gameObject.SetActive(false);
        }

        void OnEnable()
        {
            // The point-down press type lasts only while the tutorial is shown; OnDisable restores
            // AllTime.
            AutoGameControl.GetIns().uigame.virualjoy.SetMoveJoyPressType(GameInput.VirtualJoy.PressType.PointDown);
        }

        void OnDisable()
        {
            AutoGameControl.GetIns().uigame.virualjoy.SetMoveJoyPressType(GameInput.VirtualJoy.PressType.AllTime);
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.touchCount > 0)
            {
            }
        }

        /// <summary>
        /// Places the ring in the mask's anchored coordinates, unlike the Light methods, which copy
        /// a target's world position.
        /// </summary>
        public void SetHightLight(Vector2 pos, Vector2 size)
        {
            this.gameObject.SetActive(true);
            round.anchoredPosition = pos;
            round.sizeDelta = size;
        }

        /// <summary>
        /// Remembers the target and copies its world position and sizeDelta onto the ring.
        /// </summary>
        public void SetLightTarget(RectTransform target)
        {
            m_targetTrans = target;
            this.gameObject.SetActive(true);
            round.position = target.position;
            round.sizeDelta = target.sizeDelta;
        }


        public void LightMoveJoy()
        {
            this.gameObject.SetActive(true);
            round.position = moveJoy.position;
            round.sizeDelta = moveJoy.sizeDelta;
        }

        public void LightShootJoy()
        {
            this.gameObject.SetActive(true);
            // Highlights the first child of whichever shoot stick the settings have made active,
            // auto or manual.
            RectTransform shootjoy = virjoy.GetShootJoy().GetChild(0).GetComponent<RectTransform>();
            round.position = shootjoy.position;
            round.sizeDelta = shootjoy.sizeDelta;
        }

        public void LightEnterBtn()
        {
            this.gameObject.SetActive(true);
            round.position = enterbtn.position;
            round.sizeDelta = enterbtn.sizeDelta;
        }

        public void LighTSkillBtn()
        {
            this.gameObject.SetActive(true);
            round.position = skillbtn.position;
            round.sizeDelta = skillbtn.sizeDelta;
        }

        public void LighTSkill2Btn()
        {
            this.gameObject.SetActive(true);
            round.position = skill2Btn.position;
            round.sizeDelta = skill2Btn.sizeDelta;
        }

        public void LightSwapBtn()
        {
            this.gameObject.SetActive(true);
            round.position = swapbtn.position;
            round.sizeDelta = swapbtn.sizeDelta;
        }

        public void PressHand()
        {
            // Stops any drag sequence and running scale tweens, so the pulse below starts from a
            // clean scale of 1.
            if (m_sq != null)
            {
                m_sq.Kill();
                m_sq = null;
            }
            hand.transform.DOKill();
            hand.gameObject.SetActive(true);
            hand.transform.position = round.position;
            hand.transform.localScale = new Vector3(1, 1, 1);
            hand.transform.DOKill();
            // Adds 1.1 to each scale axis over 0.5 s and restarts forever; SetUpdate(true) uses
            // unscaled time, so the hand animates even when Time.timeScale is 0.
            hand.transform.DOBlendableScaleBy(new Vector3(1.1f, 1.1f, 1f), 0.5f).SetLoops(-1, LoopType.Restart).SetUpdate(true);
        }

        public void DrogHand()
        {
            if (m_sq != null)
            {
                m_sq.Kill();
                m_sq = null;
            }
            hand.gameObject.SetActive(true);
            hand.transform.position = round.position;
            // Starts slightly enlarged, so the first step reads as pressing down to scale 1.
            hand.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            hand.transform.DOKill();
            // Anchored start is captured after snapping to the ring, so each loop slides 150 units
            // right of the ring centre and restarts there.
            Vector3 hp = hand.GetComponent<RectTransform>().anchoredPosition3D;
            m_sq = DOTween.Sequence();
            m_sq.Append(hand.transform.DOScale(new Vector3(1, 1, 1), 0.3f));
            m_sq.Append(hand.GetComponent<RectTransform>().DOAnchorPos(hp + new Vector3(150, 0, 0), 0.5f));
            m_sq.Append(hand.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f));
            // One loop takes 1.1 s: press for 0.3 s, slide for 0.5 s, release for 0.3 s.
            m_sq.SetLoops(-1, LoopType.Restart).SetUpdate(true);
        }

        public void RoundHand()
        {
            if (m_sq != null)
            {
                m_sq.Kill();
                m_sq = null;
            }
            hand.transform.DOKill();
            hand.gameObject.SetActive(true);
            hand.transform.position = round.position;
            // Half the ring width: with a width of 200, dis is 100, so the hand starts 100 units
            // left of and below the centre and travels 200 units on each axis.
            float dis=round.sizeDelta.x/2;
            hand.GetComponent<RectTransform>().anchoredPosition = hand.GetComponent<RectTransform>().anchoredPosition + new Vector2(-dis,-dis);
            hand.transform.localScale = new Vector3(1, 1, 1);
            hand.GetComponent<RectTransform>().DOKill();
            hand.GetComponent<RectTransform>().DOAnchorPosX(hand.GetComponent<RectTransform>().anchoredPosition.x+dis*2, 1).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutCubic).SetUpdate(true);
            // Y starts 0.5 s after X, a quarter of each 2 s yoyo cycle, so the axes are out of
            // phase and the hand moves along a loop rather than a straight diagonal.
            hand.GetComponent<RectTransform>().DOAnchorPosY(hand.GetComponent<RectTransform>().anchoredPosition.y + dis*2, 1).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f).SetEase(Ease.InOutCubic).SetUpdate(true);
        }

        public void HideLightInmidiertily()
        {
            // Does nothing while a fade is running or when the overlay is already inactive.
            if (ishide || gameObject.activeInHierarchy==false)
            {
              return;
            }
            // Cancels any running fade before the overlay is turned off directly.
            StopAllCoroutines();
            hand.gameObject.SetActive(false);
            hand.transform.DOKill();
            hand.GetComponent<RectTransform>().DOKill();
            gameObject.SetActive(false);
            ishide = false;
        }
        public void HideLight()
        {
            if (ishide|| gameObject.activeInHierarchy == false)
            {
                return;
            }
            StopAllCoroutines();
            // The flag is set after starting, so the guard above blocks further hide calls until
            // HideMask clears it.
            StartCoroutine("HideMask");
            ishide = true;
        }

        IEnumerator HideMask()
        {
            hand.gameObject.SetActive(false);
            hand.transform.DOKill();
            hand.GetComponent<RectTransform>().DOKill();
            // The original mask colour is restored after deactivation, so the overlay shows in
            // that colour the next time it opens.
            Color basecolor = gameObject.GetComponent<UIMaskFullScreen>().color;

            while (true)
            {
                Color cl = gameObject.GetComponent<UIMaskFullScreen>().color;
                // Alpha falls by scaled frame time, so from 1 the fade takes about one second at
                // normal time scale.
                cl.a -= Time.deltaTime;
                // Alpha is clamped to zero, and the loop ends on the frame where it would go
                // negative.
                if (cl.a < 0)
                {
                    cl.a = 0;
                    gameObject.GetComponent<UIMaskFullScreen>().color = cl;
                    break;
                }
                gameObject.GetComponent<UIMaskFullScreen>().color = cl;
                gameObject.GetComponent<UIMaskFullScreen>()
                .arrow.GetComponent<Image>().color = cl;
                yield return null;
            }
            gameObject.SetActive(false);
            gameObject.GetComponent<UIMaskFullScreen>().color = basecolor;
            gameObject.GetComponent<UIMaskFullScreen>()
                .arrow.GetComponent<Image>().color = basecolor;
            ishide = false;
        }


    }
}
