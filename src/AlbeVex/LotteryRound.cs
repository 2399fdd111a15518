using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// One reel of a slot machine (the hub's LotteryModule and the generated map's lottery room).
    /// Its items sit on slots round the reel; slot 0 faces the player, and index is the item
    /// standing there.
    /// </summary>
    public class LotteryRound : MonoBehaviour
    {
        // One prefab per symbol; the array index is the symbol's item type.
        public GameObject[] itemPrefebs;
        public float radius = 0.5f;
        public float walkTime = 0.2f;
        // Reel number used when the reel sets itself up (a machine placed in the scene).
        public int rowIndex = 0;

        public List<GameObject> list = new List<GameObject>();
        public List<int> typeList = new List<int>();
        public List<Vector3> rollpath = new List<Vector3>();
        public int index = 0;

        void Start()
        {
            if (list.Count == 0)
            {
                SetItemeList(rowIndex);
            }
        }

        /// <summary>
        /// Builds the reel. Item 0 is type 0 on every reel, so rolling every reel to 0 always
        /// matches; the other types are turned by the reel number, so the reels differ.
        /// </summary>
        public void SetItemeList(int row)
        {
            for (int i = 0; i < list.Count; i++)
            {
                Destroy(list[i]);
            }
            list.Clear();
            typeList.Clear();
            rollpath.Clear();
            index = 0;
            int num = itemPrefebs.Length;
            for (int i = 0; i < num; i++)
            {
                int type = i == 0 ? 0 : 1 + (i - 1 + row) % (num - 1);
                float angle = Mathf.PI * 2 * i / num;
                rollpath.Add(new Vector3(0, Mathf.Sin(angle) * radius, -Mathf.Cos(angle) * radius));
                GameObject item = Instantiate(itemPrefebs[type]);
                item.transform.SetParent(transform, false);
                item.transform.localPosition = rollpath[i];
                list.Add(item);
                typeList.Add(type);
            }
        }

        int GetSlot(int item)
        {
            return ((item - index) % list.Count + list.Count) % list.Count;
        }

        /// <summary>
        /// The symbol type of an item; after Roll(i) item i stands on slot 0.
        /// </summary>
        public int GetItemIndex(int item)
        {
            return typeList[item];
        }

        /// <summary>
        /// Spins until item toindex stands on slot 0 and returns how long that takes.
        /// </summary>
        public float Roll(int toindex)
        {
            StopNormalRound();
            float maxtime = 0;
            // Three full loops plus the steps that bring toindex to the front.
            float totaltime = list.Count * 3 + GetSlot(toindex);
            // One random step time is shared by all items of this reel, so they stay in lockstep;
            // each reel draws its own, so the reels stop at different times.
            float walktime = Random.Range(-0.1f, 0.1f) + walkTime;
            for (int i = 0; i < list.Count; i++)
            {
                // All items run the same steps, so the last item's total is the reel's length.
                maxtime = 0;
                Sequence _mySequence = DOTween.Sequence();
                int toidx = GetSlot(i);
                for (int j = 0; j < totaltime; j++)
                {
                    toidx -= 1;
                    if (toidx < 0)
                    {
                        toidx = rollpath.Count - 1;
                    }
                    float jointtime = walktime;
                    // Only the last list.Count steps slow down; each adds 20% of walktime more
                    // than the one before, giving the ease-out at the stop.
                    if (j > totaltime - list.Count)
                    {
                        jointtime += (j - totaltime + list.Count) * walktime * 0.2f;
                    }
                    _mySequence.Append(list[i].transform.DOLocalMove(rollpath[toidx], jointtime).SetEase(Ease.Linear));
                    maxtime += jointtime;
                }
            }
            index = toindex;
            return maxtime;
        }

        /// <summary>
        /// Idle spin, one slot per walkTime, until StopNormalRound or Roll.
        /// </summary>
        public void NormalRound()
        {
            StopNormalRound();
            StartCoroutine("IdleRound");
        }

        IEnumerator IdleRound()
        {
            while (true)
            {
                index = (index + 1) % list.Count;
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].transform.DOLocalMove(rollpath[GetSlot(i)], walkTime).SetEase(Ease.Linear);
                }
                yield return new WaitForSeconds(walkTime);
            }
        }

        /// <summary>
        /// Stops the idle spin on whole slots: every item is put on its slot at once.
        /// </summary>
        public void StopNormalRound()
        {
            StopCoroutine("IdleRound");
            for (int i = 0; i < list.Count; i++)
            {
                list[i].transform.DOKill();
                list[i].transform.localPosition = rollpath[GetSlot(i)];
            }
        }
    }
}
