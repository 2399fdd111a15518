/*
 * Groups a set of NPC trigger objects with a floor made of child objects. The NPCs are hidden on
 * Awake, and callers can show, hide, enable or disable them together. PlayPlaneShow shrinks every
 * floor piece to zero and grows it back to its original scale after a delay set by its distance
 * from a start point. It returns the total time so the caller can wait for the reveal to end.
 * PlayNpcShow plays the shared transIn effect over each NPC and pops the NPC in the same way, with
 * no delay.
 */
using UnityEngine;
using DG.Tweening;

namespace AlbeVex
{
    public class HeadQuarterModule : MonoBehaviour
    {
        /// <summary>
        /// Every loop below dereferences each entry, so the array must hold no null slots.
        /// </summary>
        public UICreatTrigger[] Npclist;
        private void Awake()
        {
            for (int i = 0; i < Npclist.Length; i++)
            {
                Npclist[i].gameObject.SetActive(false);
            }
        }
        public void ShowModule()
        {
            for (int i = 0; i < Npclist.Length; i++)
            {
                Npclist[i].gameObject.SetActive(true);
            }
        }
        public void HideModule()
        {
            for (int i = 0; i < Npclist.Length; i++)
            {
                Npclist[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Switches only the UICreatTrigger component, not its GameObject, so NPCs stay visible
        /// while their interaction is turned on or off.
        /// </summary>
        public void SetNpcCanUse(bool canuse)
        {
            for (int i = 0; i < Npclist.Length; i++)
            {
                Npclist[i].enabled = canuse;
            }
        }
        /// <summary>
        /// 播放地板动画
        /// </summary>
        /// <param name="startpos">动画起始位置</param>
        /// <returns>动画时间</returns>
        public float PlayPlaneShow(Vector3 startpos)
        {
            float maxDelay = 0f;
            // The reveal wave travels at this many units per second, so a piece 16 units from
            // startpos starts growing after 16 / 8 = 2 seconds.
            float flyspeed = 8f;
            gameObject.SetActive(true);
            for (int i = 0; i < transform.childCount; i++)
            {
                // A child that has children of its own is treated as a group: the group is
                // activated and each of its children is animated. A leaf child is animated
                // directly. Only two levels are walked.
                if (transform.GetChild(i).childCount > 0)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                    for (int j = 0; j < transform.GetChild(i).childCount; j++)
                    {
                        // A fresh local is captured for each piece, so each OnStart closure
                        // reactivates its own piece when its delayed tween begins.
                        Transform child = transform.GetChild(i).GetChild(j);
                        // The piece is hidden and set to zero scale so it stays invisible until
                        // its tween starts. The original scale is read before zeroing so DOScale
                        // can restore it.
                        transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                        Vector3 orgscale = transform.GetChild(i).GetChild(j).localScale;
                        transform.GetChild(i).GetChild(j).localScale = new Vector3();
                        float flytime = (transform.GetChild(i).GetChild(j).position - startpos).magnitude / flyspeed;
                        transform.GetChild(i).GetChild(j).DOScale(orgscale, 0.4f).SetEase(Ease.OutBack).SetDelay(flytime).OnStart(() => {
                            child.gameObject.SetActive(true);
                    });
                        if (flytime > maxDelay)
                        {
                            maxDelay = flytime;
                        }
                    }
                }
                else
                {
                    Transform child = transform.GetChild(i);
                    transform.GetChild(i).gameObject.SetActive(false);
                    Vector3 orgscale = transform.GetChild(i).localScale;
                    transform.GetChild(i).localScale = new Vector3();
                    float flytime = (transform.GetChild(i).position - startpos).magnitude / flyspeed;
                    transform.GetChild(i).DOScale(orgscale, 0.4f).SetEase(Ease.OutBack).SetDelay(flytime).OnStart(() => {
                        child.gameObject.SetActive(true);
                });
                    if (flytime > maxDelay)
                    {
                        maxDelay = flytime;
                    }
                }
            }
            // The longest delay plus the 0.4 second tween length. For example, a farthest piece 2
            // seconds away gives 2.4 seconds.
            return maxDelay + 0.4f;
        }
        /// <summary>
        /// 播放NPC出现动画
        /// </summary>
        public void PlayNpcShow()
        {
            for (int i = 0; i < Npclist.Length; i++)
            {
                // Each effect instance is destroyed after 2 seconds.
                GameObject go = GameObject.Instantiate(AutoMapConfig.GetIns().transIn);
                go.transform.position = Npclist[i].transform.position + new Vector3(0, 0.05f, 0);
                GameObject.Destroy(go, 2f);
                GameObject npc = Npclist[i].gameObject;
                Vector3 orgscale = npc.transform.localScale;
                npc.SetActive(false);
                npc.transform.localScale = new Vector3();
                // There is no SetDelay here, so all NPCs grow in at the same moment.
                npc.transform.DOScale(orgscale, 0.4f).SetEase(Ease.OutBack).OnStart(() => {
                    npc.SetActive(true);
                });
            }
        }
        public void ShowNpcUI(int npcindex)
        {
            // An out-of-range index does nothing.
            if (npcindex >= 0 && npcindex < Npclist.Length)
            {
                Npclist[npcindex].EnterCall();
            }
        }
        public bool HasNpc(GameObject obj)
        {
            for (int i = 0; i < Npclist.Length; i++)
            {
                if (obj == Npclist[i].gameObject)
                    return true;
            }
            return false;
        }
    }
}
