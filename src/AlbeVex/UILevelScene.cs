/*
 * Drives the level-select screen's sliding board panels and a stack of pop-up panels. At Start it
 * records each direct child's world position as that panel's home, parks the top, bottom, left,
 * right and actor boards off-screen, then queues animations that bring them all back. The show and
 * hide board calls take a bit mask of BoardUIType flags and queue one CubeMoveAnim per panel,
 * keyed by instance ID. Update advances each animation every frame and drops it once it reports
 * done. Pop-up panels sit on m_showUIList as a stack: the Show methods push one, reveal it and
 * slide some boards away, and ClearShowUI pops one and restores the boards once the stack is
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AlbeVex
{
    public class UILevelScene : MonoBehaviour 
    {
	    /// <summary>
	    /// Bit flags that callers combine with | into the int masks passed to ShowBoardUI and
	    /// HideBoardUI. ALL (0x1F) is the union of the five single bits, so a new board needs its
	    /// own power of two, and ALL must be widened to include it.
	    /// </summary>
	    public enum BoardUIType
	    {
	        TOP = 0x01,
	        BOTTOM = 0x02,
	        LEFT = 0x04,
	        RIGHT = 0x08,
            ACTOR = 0x10,
	        ALL = 0x1F
        };
	
	    public UIActorShow actorshow;

        public AnimationCurve boardCurve;
        public AnimationCurve pageCureve;

        public GameObject topui;
        public GameObject bottomui;
        public GameObject weaponui;
        public GameObject levelChooseui;
        public GameObject actorBoard;
        public GameObject leftui;
        public GameObject rightui;
	    public GameObject settingui;
        public GameObject goldGemui;

        /// <summary>
        /// Stack of open pop-up panels, with the last element on top. PushUI refuses duplicates, so
        /// each panel appears in it at most once.
        /// </summary>
        private ArrayList m_showUIList = new ArrayList();
        /// <summary>
        /// Home world position of each direct child of this object, recorded at Start and keyed by
        /// instance ID. UIMove, HideUI and ShowBoardUI index it directly, so any panel passed to
        /// them must be such a child, or the lookup throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, Vector3> m_uiBasePosList = new Dictionary<int, Vector3>();
        /// <summary>
        /// Holds at most one running animation per panel instance ID. A new UIMove for the same
        /// panel replaces the old one.
        /// </summary>
        private Dictionary<int, CubeMoveAnim> m_moveAnimList = new Dictionary<int, CubeMoveAnim>();
        /// <summary>
        /// Scratch list of finished keys, reused every frame so that Update can remove them after
        /// it has finished enumerating the dictionary.
        /// </summary>
        private ArrayList m_removekey = new ArrayList();

	    // Use this for initialization
	    void Start () 
	    {
	        m_showUIList.Clear();
            m_removekey.Clear();
            m_moveAnimList.Clear();
            m_uiBasePosList.Clear();
            // Base positions must be captured before HideAllUI moves the panels; otherwise the
            // off-screen spots would be recorded as home.
            UIDataInit();
            HideAllUI();
            // Every board is now off-screen, so ShowBoardUI(ALL) animates each one from its
            // current spot back toward home.
            ShowBoardUI((int)BoardUIType.ALL);
            SetBlur(false);
            ResetActorBtn();
	    }
	
	    // Update is called once per frame
	    void Update ()
	    {
            m_removekey.Clear();
            // Removing entries inside this foreach would throw InvalidOperationException for
            // modifying the dictionary while enumerating it. That is why removal happens in a
            // second pass.
            foreach (CubeMoveAnim cma in m_moveAnimList.Values)
            {
                if (cma.Update())
                {
                    // The panel's instance ID is the same key that UIMove stored the animation
                    // under.
                    m_removekey.Add(cma.cubeinfor.cube.GetInstanceID());
                }
            }
            foreach (int key in m_removekey)
            {
                m_moveAnimList.Remove(key);
            }
            m_removekey.Clear();
        }

        public void UIMove(GameObject uiobj, AnimationCurve curve, Vector3 dir, float totletime, float lenth)
        {
            CubeMoveAnim cma = new CubeMoveAnim();
            CubeInfor ci = new CubeInfor();
            ci.cube = uiobj;
            ci.basePos = m_uiBasePosList[uiobj.GetInstanceID()];
            cma.cubeinfor = ci;
            cma.curve = curve;
            cma.dir = dir;
            cma.totleTime = totletime;
            cma.maxLength = lenth;
            // Removing the old entry first keeps Dictionary.Add from throwing on a duplicate key
            // when a panel is shown and hidden in quick succession.
            if (m_moveAnimList.ContainsKey(uiobj.GetInstanceID()))
            {
                m_moveAnimList.Remove(uiobj.GetInstanceID());
            }
            m_moveAnimList.Add(uiobj.GetInstanceID(), cma);
        }

        private void UIDataInit()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                // Only direct children are recorded, because GetChild does not descend into
                // grandchildren.
                m_uiBasePosList.Add(transform.GetChild(i).gameObject.GetInstanceID(), transform.GetChild(i).transform.position);
            }
        }

        private void HideUI(GameObject ui, HideUIDir hidedir)
        {
            Vector3 p;
            p = new Vector3(0, 0, 0);
            // The offset is one panel height or width in the hide direction. For example, a top
            // bar 120 high ends at home + (0, 120, 0). An unlisted direction leaves the panel at
            // home.
            switch (hidedir)
            {
                case HideUIDir.Up:
                    p = new Vector3(0, ui.GetComponent<RectTransform>().rect.height, 0);
                    break;
                case HideUIDir.Down:
                    p = new Vector3(0, -ui.GetComponent<RectTransform>().rect.height, 0);
                    break;
                case HideUIDir.Left:
                    p = new Vector3(-ui.GetComponent<RectTransform>().rect.width, 0, 0);
                    break;
                case HideUIDir.Right:
                    p = new Vector3(ui.GetComponent<RectTransform>().rect.width, 0, 0);
                    break;
                default:
                    break;
            }
            // The panel is activated, not deactivated: here "hidden" means placed off-screen, so
            // the later slides stay visible.
            ui.gameObject.SetActive(true);
            ui.transform.position = m_uiBasePosList[ui.GetInstanceID()] + p;
        }

        private void HideAllUI()
        {
            HideUI(topui, HideUIDir.Up);
            HideUI(bottomui, HideUIDir.Down);
            HideUI(leftui.gameObject, HideUIDir.Left);
            HideUI(rightui.gameObject, HideUIDir.Right);
            HideUI(actorBoard, HideUIDir.Left);
        }

        public void ShowBoardUI(int bdui)
        {
            Debug.Log("ShowBoardUI");
            if ((bdui & (int)BoardUIType.TOP) != 0)
            {
                // The vector runs from the current position back to home, and the move lasts 1
                // second. For example, a top bar parked by HideUI at home + (0, 120, 0) gets (0,
                // -120, 0).
                UIMove(topui, boardCurve, m_uiBasePosList[topui.GetInstanceID()] - topui.transform.position, 1, 1);
            }
            if ((bdui & (int)BoardUIType.BOTTOM) != 0)
            {
                UIMove(bottomui, boardCurve, m_uiBasePosList[bottomui.GetInstanceID()] - bottomui.transform.position, 1, 1);
            }
            if ((bdui & (int)BoardUIType.LEFT) != 0)
            {
                UIMove(leftui.gameObject, boardCurve, m_uiBasePosList[leftui.gameObject.GetInstanceID()] - leftui.gameObject.transform.position, 1, 1);
            }
            if ((bdui & (int)BoardUIType.RIGHT) != 0)
            {
                UIMove(rightui.gameObject, boardCurve, m_uiBasePosList[rightui.gameObject.GetInstanceID()] - rightui.gameObject.transform.position, 1, 1);
            }
            if ((bdui & (int)BoardUIType.ACTOR) != 0)
            {
                UIMove(actorBoard.gameObject, boardCurve, m_uiBasePosList[actorBoard.gameObject.GetInstanceID()] - actorBoard.gameObject.transform.position, 1, 1);
            }
        }

        public void HideBoardUI(int bdui)
        {
            Debug.Log("HideBoardUI");
            if ((bdui & (int)BoardUIType.TOP) != 0)
            {
                // Hides use the same offsets as HideUI, with a shorter 0.3 second duration. Unlike
                // ShowBoardUI, the vector is a fixed offset from home rather than one measured
                // from the current position.
                UIMove(topui, boardCurve, new Vector3(0, topui.GetComponent<RectTransform>().rect.height, 0), 0.3f, 1);
            }
            if ((bdui & (int)BoardUIType.BOTTOM) != 0)
            {
                UIMove(bottomui, boardCurve, new Vector3(0, -bottomui.GetComponent<RectTransform>().rect.height, 0), 0.3f, 1);
            }
            if ((bdui & (int)BoardUIType.LEFT) != 0)
            {
                UIMove(leftui.gameObject, boardCurve, new Vector3(-leftui.gameObject.GetComponent<RectTransform>().rect.width, 0, 0), 0.3f, 1);
            }
            if ((bdui & (int)BoardUIType.RIGHT) != 0)
            {
                UIMove(rightui.gameObject, boardCurve, new Vector3(rightui.gameObject.GetComponent<RectTransform>().rect.width, 0, 0), 0.3f, 1);
            }
            if ((bdui & (int)BoardUIType.ACTOR) != 0)
            {
                UIMove(actorBoard.gameObject, boardCurve, new Vector3(-actorBoard.gameObject.GetComponent<RectTransform>().rect.width, 0, 0), 0.3f, 1);
            }
        }

        public void ClearShowUI()
        {
            // Only the topmost panel is closed. The boards come back only when this pop empties
            // the stack; on an already empty stack PopUI returns null and the restore still runs.
            GameObject clearobjui = PopUI();
            if (clearobjui != null)
            {
                clearobjui.GetComponent<UIBase>().HideUI();
            }
            if (m_showUIList.Count == 0)
            {
                SetBlur(false);
                ShowBoardUI((int)BoardUIType.ALL);
            }
        }

        public void ClearAllUI()
        {
            // Hides every open panel but leaves the boards where they are. The callers decide
            // which boards to move afterwards.
            foreach (GameObject obj in m_showUIList)
            {
                obj.GetComponent<UIBase>().HideUI();
            }
            m_showUIList.Clear();
        }

        public void ShowWeaponUI()
        {
            ClearAllUI();
            SetBlur(false);
            // ClearAllUI has just emptied the stack, so this push succeeds.
            if (PushUI(weaponui))
            {
                weaponui.GetComponent<UIBase>().ShowUI();
                // Mask 0x0E slides away the bottom, left and right boards. The top bar and the
                // actor board stay visible while the player chooses weapons.
                HideBoardUI((int)BoardUIType.BOTTOM | (int)BoardUIType.LEFT | (int)BoardUIType.RIGHT);
                weaponui.GetComponent<WeaponList>().ResetScrollPos();
            }
        }
        
        public void ShowLevelChooseUI()
        {
            GameManager.GetGameManager().gotoNextScene("arcade");
        }

        public void ShowSettingUI()
        {
            ClearAllUI();
            SetBlur(true);
            if (PushUI(settingui))
            {
                settingui.GetComponent<UIBase>().ShowUI();
                // Mask 0x1E also hides the actor board, leaving only the top bar.
                HideBoardUI((int)BoardUIType.BOTTOM | (int)BoardUIType.LEFT | (int)BoardUIType.RIGHT | (int)BoardUIType.ACTOR);
            }
        }

        public void ShowGoldShopUI()
        {
            ShowCurrencyShopUI(CurrencyType.Gold);            
        }

        public void ShowGemShopUI()
        {
            ShowCurrencyShopUI(CurrencyType.Gem);
        }

        public void ShowCurrencyShopUI(CurrencyType type)
        {
            // There is no ClearAllUI here, so the shop stacks over any panel already open, and
            // ClearShowUI closes the shop first. If the shop is already on the stack, nothing
            // changes, including the currency type.
            if (PushUI(goldGemui))
            {
                goldGemui.GetComponent<UIBase>().ShowUI();
                HideBoardUI((int)BoardUIType.BOTTOM | (int)BoardUIType.LEFT | (int)BoardUIType.RIGHT | (int)BoardUIType.ACTOR);
                goldGemui.GetComponent<UIGoldGemShop>().ResetShop(type);
            }
        }

        public bool PushUI(GameObject uiobj)
        {
            if (m_showUIList.Contains(uiobj))
            {
                return false;
            }
            m_showUIList.Add(uiobj);
            return true;
        }

        public GameObject PopUI()
        {
            if (m_showUIList.Count > 0)
            {
                // The last element is the top of the stack.
                GameObject retobj = m_showUIList[m_showUIList.Count - 1] as GameObject;
                m_showUIList.RemoveAt(m_showUIList.Count - 1);
                return retobj;
            }
            return null;
        }

        public void ChangeActor(GameObject actor)
        {
            actorshow.ChangeActor(actor);
            actorshow.ResetActorBtn();
        }

        public Hero GetCurrectActor()
        {
            // GetComponent returns null if the current actor object has no Hero component.
            return actorshow.GetCurrectActor().GetComponent<Hero>();
        }

        public UIActorShow GetActorShow()
        {
            return actorshow;
        }

        public void SetBlur(bool isblur)
        {
        }

        public void ChooseLeftActor()
        {
            // Only the button state is refreshed here; actual actor switching goes through
            // ChangeActor.
            ResetActorBtn();
        }

        public void ChooseRightActor()
        {
            ResetActorBtn();
        }

        public void ResetActorBtn()
        {
            actorshow.ResetActorBtn();
        }
    }
}
