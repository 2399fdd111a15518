/*
 * Builds a square grid of map cells, picks four room cells, links them with grid-aligned
 * corridors, and marks one room as start and a far cell as end. ResetActionInfor drives the whole
 * process: it sizes the grid and fills it with NullAction placeholders. It then calls GetRoomList,
 * the tree-growing GetPath overload (which uses GetNerlyPoint and the two-point GetPath) and
 * GetFarPathInList, and replaces path cells with PlayAction or RoadAction carrying a direction
 * bitmask from GetCross. Cells use a flat index where column = index % m_width and row = index /
 * m_width, so the query methods only give results after ResetActionInfor has run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex
{
    public class ActionPath
    {
        private int m_width;
        private int m_high;

        /// <summary>
        /// Row-major list of every cell; after ResetActionInfor its length is m_width * m_high, and
        /// entry i is column i % m_width, row i / m_width.
        /// </summary>
        private List<ActionInforBase> m_ActionList;

        private ActionInforBase m_start;
        private ActionInforBase m_end;

        /// <summary>
        /// Number of room cells to place; ResetActionInfor sets it to 4, and it also scales the
        /// search cutoff in GetActionByGameObj.
        /// </summary>
        private int m_actionNumber;
        private int m_actionSize;

        public ActionPath()
        {
            m_ActionList = new List<ActionInforBase>();
            m_ActionList.Clear();
        }

        public void ResetActionInfor(AutoMapConfig mapconfig)
        {
            m_actionNumber = 4;
            m_actionSize = mapconfig.GetActionSize();
            int framesize = 0;
            // Tutorial step 0 uses a fixed 4 x 4 grid for the fixed rooms 0, 2, 3, 4; otherwise
            // the side is ceil(sqrt(4)) + 1 = 3, giving 9 cells for 4 random rooms.
            if (GameManager.GetGameManager().GetTutoriolStep() == 0)
            {
                framesize = 4;
                m_width = framesize;
                m_high = framesize;
            }
            else
            {
                framesize = Mathf.CeilToInt(Mathf.Sqrt(m_actionNumber)) + 1;
                m_width = framesize;
                m_high = framesize;
            }


            //初始化房间
            m_ActionList.Clear();
            // Every index gets a placeholder first, so path cells can later overwrite their entry
            // by index.
            for (int i = 0; i < framesize * framesize; i++)
                m_ActionList.Add(new NullAction(i, m_actionSize, framesize));
            //选择房间
            List<int> gamelist = GetRoomList(mapconfig);
            //从第一个开始寻路
            List<int> pathlist = GetPath(gamelist[0], gamelist);
            List<int> startAndEndList = new List<int>();
            startAndEndList.Clear();


            //找到连接gamelist中最远首尾两点的路
            if (GameManager.GetGameManager().GetTutoriolStep() == 0)
            {
                startAndEndList.Add(gamelist[0]);
                startAndEndList.Add(gamelist[gamelist.Count - 1]);
            }
            else
                startAndEndList = GetFarPathInList(gamelist, pathlist);

            //DEBUG用
            string logstr = "gameAction:";
            foreach (int i in gamelist)
                logstr += i + ",";
            Debug.Log(logstr);
            logstr = "pathlist:";
            foreach (int i in pathlist)
                logstr += i + ",";
            Debug.Log(logstr);
            logstr = "start end:";
            foreach (int i in startAndEndList)
                logstr += i + ",";
            Debug.Log(logstr);
            //对比更新路线上的Action配置
            foreach (int i in pathlist)
            {
                ActionInforBase action = m_ActionList[i];
                // Cells whose index is a room become PlayAction and the rest of the path becomes
                // RoadAction; cross keeps only the directions whose neighbour is also on the path.
                if (gamelist.Contains(action.actionIndex))
                    action = new PlayAction(i, m_actionSize, m_width);
                else
                    action = new RoadAction(i, m_actionSize, m_width);
                action.cubeconfig = mapconfig.cubeConfig;
                action.cross = GetCross(i, pathlist);
                m_ActionList[i] = action;
            }
            //初始化Start和End
            m_start = m_ActionList[startAndEndList[0]];
            m_start.type = ActionType.Start;
            // Random.Range with int arguments excludes the upper bound, so the end is drawn from
            // entries 1 to Count - 1 and never from the start entry.
            m_end = m_ActionList[startAndEndList[Random.Range(1, startAndEndList.Count)]];
            m_end.type = ActionType.End;

            //对每个路块进行墙壁初始化
            for (int i = 0; i < m_ActionList.Count; i++)
            {
                // Runs on every cell, fillers included, after all types and crosses are final.
                m_ActionList[i].WallInit();
            }

        }

        public List<int> GetRoomList(AutoMapConfig mapconfig)
        {
            List<int> gamelist = new List<int>();
            gamelist.Clear();

            if (GameManager.GetGameManager().GetTutoriolStep() == 0)
            {
                // Fixed tutorial rooms: i = 0 gives 0 and i = 1..3 give i + 1, so the list is 0,
                // 2, 3, 4.
                for (int i = 0; i < 4; i++)
                {
                    if (i > 0)
                        gamelist.Add(i + 1);
                    else
                        gamelist.Add(i);
                }
            }
            else
            {
                List<int> tlist = new List<int>();
                tlist.Clear();
                for (int i = 0; i < m_high * m_width; i++)
                    tlist.Add(i);
                for (int i = 0; i < m_actionNumber; i++)
                {
                    // Each pick removes its index from tlist, so rooms never repeat; this requires
                    // m_actionNumber <= m_width * m_high.
                    int tmp = Random.Range(0, tlist.Count);
                    gamelist.Add(tlist[tmp]);
                    tlist.Remove(tlist[tmp]);
                }
            }

            return gamelist;
        }

        public ActionInforBase GetActionByGameObj(GameObject obj)
        {
            ActionInforBase result = null;
            // Only cells whose centre is closer than this in the XZ plane count: with cell size 10
            // and 4 rooms the cutoff is 80 units, and the method returns null if no centre is that
            // close.
            float mindis = m_actionSize * m_actionNumber * 2;
            Vector2 temp = new Vector2(
                obj.transform.position.x,
                obj.transform.position.z);
            foreach (ActionInforBase actioninfor in m_ActionList)
            {
                if ((actioninfor.rect.center - temp).magnitude < mindis)
                {
                    mindis = (actioninfor.rect.center - temp).magnitude;
                    result = actioninfor;
                }
            }
            return result;
        }

        //遍历所有的action,查找符合要求的action
        public List<ActionInforBase> GetActionList(int cross, int actionType)
        {
            List<ActionInforBase> result = new List<ActionInforBase>();
            result.Clear();
            //遍历
            foreach (ActionInforBase action in m_ActionList)
            {
                //添加符合条件的
                if ((action.cross & cross) > 0 && ((int)action.type & actionType) > 0)
                    result.Add(action);
            }
            return result;
        }

        public List<ActionInforBase> ShortActionListByCross(int crossNumber, int actionType)
        {
            // 15 sets all four direction bits, so every cell with at least one opening and a
            // matching type is included, then ordered by ascending GetCrossNumber; List.Sort is
            // not stable, so equal counts have no fixed order.
            List<ActionInforBase> result = GetActionList(15, actionType);
            result.Sort((ActionInforBase a, ActionInforBase b) =>
            {
                if (a.GetCrossNumber() > b.GetCrossNumber())
                    return 1;
                else if (a.GetCrossNumber() == b.GetCrossNumber())
                    return 0;
                else
                    return -1;
            });
            return result;
        }

        public int GetActionWidth()
        {
            return m_width;
        }
        public int GetActionHigh()
        {
            return m_high;
        }
        public ActionInforBase GetStartAction()
        {
            return m_start;
        }
        public ActionInforBase GetEndAction()
        {
            return m_end;
        }
        public List<ActionInforBase> GetActionList()
        {
            return m_ActionList;
        }

        /// <summary>
        /// Bits: 1 = neighbour at index + m_width, 2 = index - 1, 4 = index - m_width, 8 = index +
        /// 1. Starting from the in-grid directions, each bit is cleared when that neighbour is not
        /// in targetList. Example: width 3, index 4, targetList holding 1 and 5 turns 15 into 4 | 8
        /// = 12.
        /// </summary>
        public int GetCross(int index, List<int> targetList)
        {
            int cross = GetCross(index);
            int index2 = 0;

            if ((cross & (1 << 0)) > 0)
            {
                index2 = index + m_width;
                if (!targetList.Contains(index2))
                    cross = cross & 0xe;
            }
            if ((cross & (1 << 2)) > 0)
            {
                index2 = index - m_width;
                if (!targetList.Contains(index2))
                    cross = cross & 0xb;
            }
            if ((cross & (1 << 1)) > 0)
            {
                index2 = index - 1;
                if (!targetList.Contains(index2))
                    cross = cross & 0xd;
            }
            if ((cross & (1 << 3)) > 0)
            {
                index2 = index + 1;
                if (!targetList.Contains(index2))
                    cross = cross & 0x7;
            }
            return cross;
        }
        public int GetCross(int index)
        {
            return GetCross(index % m_width, index / m_width);
        }

        /// <summary>
        /// Sets a bit for each direction that stays inside the grid: column 0 gets only 8, the last
        /// column only 2, middle columns both; rows work the same way with 1 and 4. An axis of size
        /// 1 or an out-of-range coordinate adds nothing.
        /// </summary>
        public int GetCross(int windex, int hindex)
        {
            int result = 0;
            if (m_width > 1 && windex >= 0 && windex < m_width)
            {
                if (windex == 0)
                    result |= (1 << 3);
                else if (windex == m_width - 1)
                    result |= (1 << 1);
                else
                    result |= (1 << 1) | (1 << 3);
            }
            if (m_high > 1 && hindex >= 0 && hindex < m_high)
            {
                if (hindex == 0)
                    result |= (1 << 0);
                else if (hindex == m_high - 1)
                    result |= (1 << 2);
                else
                    result |= (1 << 0) | (1 << 2);
            }
            return result;
        }

        /// <summary>
        /// Manhattan distance in cells; e.g. width 3, cells 1 (column 1, row 0) and 8 (column 2,
        /// row 2) give 1 + 2 = 3.
        /// </summary>
        public int GetDes(int index1, int index2)
        {
            int w1 = index1 % m_width;
            int h1 = index1 / m_width;
            int w2 = index2 % m_width;
            int h2 = index2 / m_width;

            w1 = Mathf.Abs(w1 - w2);
            h1 = Mathf.Abs(h1 - h2);
            return w1 + h1;
        }

        /// <summary>
        /// Returns [index, minimum distance, every target at that distance], or an empty list when
        /// targetlist is empty. The start value m_high + m_width exceeds any distance in the grid,
        /// so the first target always sets the minimum.
        /// </summary>
        public List<int> GetNerlyPoint(int index, List<int> targetlist)
        {
            List<int> resultlist = new List<int>();
            resultlist.Clear();
            int mindes = m_high + m_width;
            resultlist.Add(index);
            resultlist.Add(mindes);
            foreach (int i in targetlist)
            {
                int destemp = GetDes(index, i);
                if (destemp < mindes)
                {
                    mindes = destemp;
                    resultlist.Clear();
                    resultlist.Add(index);
                    resultlist.Add(mindes);
                    resultlist.Add(i);
                }
                else if (destemp == mindes)
                    resultlist.Add(i);
            }
            if (resultlist.Count < 3)
                resultlist.Clear();
            return resultlist;
        }
        /// <summary>
        /// Keeps the clist cells whose nearest target is closest, breaks ties by the larger number
        /// of equally near targets, and keeps any cells still tied. It then returns GetNerlyPoint
        /// for one of them chosen at random, or an empty list when nothing qualifies.
        /// </summary>
        public List<int> GetNerlyPoint(List<int> clist, List<int> targetlist)
        {
            List<int> resultlist = new List<int>();
            List<int> resultlist2 = new List<int>();
            List<int> resultlist3 = new List<int>();
            resultlist.Clear();
            resultlist2.Clear();
            resultlist3.Clear();
            foreach (int i in clist)
            {
                List<int> tlist = GetNerlyPoint(i, targetlist);
                if (tlist.Count > 2)
                {
                    if (resultlist.Count == 0)
                    {
                        resultlist.Add(i);
                        resultlist2.Add(tlist[1]);
                        resultlist3.Add(tlist.Count);
                    }
                    else
                    {
                        // All kept entries share the same distance and count, so the outcome is
                        // decided at j = 0 and the break stops after any change; a worse candidate
                        // falls through with no effect.
                        for (int j = 0; j < resultlist.Count; j++)
                        {
                            if (tlist[1] < resultlist2[j])
                            {
                                resultlist.Clear();
                                resultlist2.Clear();
                                resultlist3.Clear();
                                resultlist.Add(i);
                                resultlist2.Add(tlist[1]);
                                resultlist3.Add(tlist.Count);
                                break;
                            }
                            else if (tlist[1] == resultlist2[j])
                            {
                                if (tlist.Count > resultlist3[j])
                                {
                                    resultlist.Clear();
                                    resultlist2.Clear();
                                    resultlist3.Clear();
                                    resultlist.Add(i);
                                    resultlist2.Add(tlist[1]);
                                    resultlist3.Add(tlist.Count);
                                    break;
                                }
                                else if (tlist.Count == resultlist3[j])
                                {
                                    resultlist.Add(i);
                                    resultlist2.Add(tlist[1]);
                                    resultlist3.Add(tlist.Count);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (resultlist.Count > 0)
                resultlist = GetNerlyPoint(resultlist[Random.Range(0, resultlist.Count)], targetlist);
            return resultlist;
        }

        /// <summary>
        /// Greedy path of flat indices with both ends included: each step moves one cell along the
        /// axis with the larger remaining gap, and a tie picks the axis at random; Abs(w)/w is the
        /// sign. Example: width 3 from 0 to 5 gives 0, 1, 2, 5 or 0, 1, 4, 5.
        /// </summary>
        public List<int> GetPath(int from, int to)
        {

            List<int> rpath = new List<int>();
            rpath.Clear();
            rpath.Add(from);
            int midx = from % m_width;
            int midy = from / m_width;

            int tidx = to % m_width;
            int tidy = to / m_width;
            while (midx != tidx || midy != tidy)
            {
                int w = tidx - midx;
                int h = tidy - midy;
                if (Mathf.Abs(w) > Mathf.Abs(h))
                    midx += Mathf.Abs(w) / w;
                else if (Mathf.Abs(w) < Mathf.Abs(h))
                    midy += Mathf.Abs(h) / h;
                else if (Random.Range(0, 2) == 0)
                    midx += Mathf.Abs(w) / w;
                else
                    midy += Mathf.Abs(h) / h;
                rpath.Add(midx + midy * m_width);
            }
            return rpath;
        }

        /// <summary>
        /// Grows a connected set from index: while targets remain, it takes the set cell nearest to
        /// them and one of that cell's nearest targets at random. It merges the greedy path to that
        /// target without duplicates and drops any target the path crosses, so each pass removes at
        /// least one target.
        /// </summary>
        public List<int> GetPath(int index, List<int> cpathList)
        {
            //找到第一条path
            List<int> resultlist = new List<int>();
            resultlist.Clear();
            resultlist.Add(index);
            //找到所有剩下的点
            List<int> tlist2 = new List<int>();
            foreach (int i in cpathList)
                tlist2.Add(i);
            // index is already in the set, so it is not a target; RemoveAll also drops any
            // duplicates of it.
            tlist2.RemoveAll((int i) => { return index == i; });
            //寻找到这些剩下的点并和第一条路径上的点联通即可
            while (tlist2.Count != 0)
            {
                List<int> tlist = GetNerlyPoint(resultlist, tlist2);
                // Entries from position 2 on are the equally near targets, so this picks one of
                // them uniformly.
                int toindex = tlist[2 + Random.Range(0, tlist.Count - 2)];
                tlist = GetPath(tlist[0], toindex);
                foreach (int i in tlist)
                {
                    if (!resultlist.Contains(i))
                        resultlist.Add(i);
                    if (tlist2.Contains(i))
                        tlist2.RemoveAll((int mi) => { return mi == i; });
                }
            }
            return resultlist;
        }

        //从入口开始查找actionlist
        public List<int> GetFarPathInList(List<int> actionlist, List<int> pathlist)
        {
            List<List<int>> poslist = new List<List<int>>();
            poslist.Clear();
            int longpathMax = 0;
            foreach (int i in actionlist)
            {
                List<int> tlist = new List<int>();
                tlist.Clear();
                foreach (int j in pathlist)
                    tlist.Add(j);
                List<int> resultlist = new List<int>();
                resultlist.Clear();
                resultlist.Add(i);
                tlist.RemoveAll((int j) => { return j == i; });
                int sqrtindex = 0;
                List<int> lastlist = new List<int>();
                lastlist.Clear();
                while (tlist.Count > 0)
                {
                    sqrtindex++;
                    List<int> templist = new List<int>();
                    templist.Clear();
                    foreach (int j in resultlist)
                    {
                        // Only the current frontier is expanded; reached cells were removed from
                        // tlist, so they are not added again.
                        List<int> roundlist = GetRoundPoint(j);
                        foreach (int k in roundlist)
                        {
                            if (!templist.Contains(k))
                                templist.Add(k);
                        }
                    }
                    resultlist.Clear();
                    lastlist.Clear();
                    foreach (int roundindex in templist)
                        if (tlist.Contains(roundindex))
                        {
                            tlist.RemoveAll((int j) => { return j == roundindex; });
                            resultlist.Add(roundindex);
                            lastlist.Add(roundindex);
                        }
                }
                // Example: 3 x 3 grid, path 0, 1, 2. Room 0 needs 2 layers and ends at 2, while
                // room 1 needs 1 layer, so room 0 yields [0, 2].
                if (sqrtindex > longpathMax)
                {
                    longpathMax = sqrtindex;
                    poslist.Clear();
                    List<int> lastalist = new List<int>();
                    lastalist.Clear();
                    lastalist.Add(i);
                    foreach (int j in lastlist)
                        lastalist.Add(j);
                    poslist.Add(lastalist);
                }
                else if (sqrtindex == longpathMax)
                {
                    List<int> lastalist = new List<int>();
                    lastalist.Clear();
                    lastalist.Add(i);
                    foreach (int j in lastlist)
                        lastalist.Add(j);
                    poslist.Add(lastalist);
                }

            }
            return poslist[Random.Range(0, poslist.Count)];
        }

        /// <summary>
        /// Four-neighbourhood of a flat index without wrap-around between rows; an out-of-range
        /// index gives an empty list.
        /// </summary>
        public List<int> GetRoundPoint(int index)
        {
            List<int> resultlist = new List<int>();
            resultlist.Clear();
            if (index < 0 || index >= m_width * m_high)
                return resultlist;
            int tw = index % m_width;
            int th = index / m_width;
            if (tw > 0)
                resultlist.Add(index - 1);
            if (tw < m_width - 1)
                resultlist.Add(index + 1);
            if (th > 0)
                resultlist.Add(index - m_width);
            if (th < m_high - 1)
                resultlist.Add(index + m_width);
            return resultlist;
        }

        /// <summary>
        /// Floors x and z divided by the cell size into column and row, e.g. size 10, x = 25, z =
        /// 12, width 3 gives column 2, row 1, index 5; returns null when the flat index falls
        /// outside the list.
        /// </summary>
        public ActionInforBase GetActionByPos(Vector3 pos)
        {
            int tindex1 = Mathf.FloorToInt(pos.x / m_actionSize);
            int tindex2 = Mathf.FloorToInt(pos.z / m_actionSize);
            if (tindex2 * m_width + tindex1 >= 0 && tindex2 * m_width + tindex1 < m_ActionList.Count)
                return m_ActionList[tindex2 * m_width + tindex1];
            else
                return null;
        }
    }
}
