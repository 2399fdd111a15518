/*
 * Plans a connected set of grid cells that reaches every registered target from a start cell, with
 * cells numbered row by row as h * width + w. AddPathPoint registers targets. GetPath(index) then
 * repeatedly takes the closest pair of reached cell and remaining target by Manhattan distance,
 * joins them with a one-step staircase and drops any target it crosses. The GetCross overloads
 * report which of the four neighbours exist, optionally limited to a cell list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AlbeVex
{
    public class AutoMonsterLoader : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}

/// <summary>
/// GetPath(index) consumes the pending targets, so targets must be added again before each planning
/// run.
/// </summary>
public class AutoPath
{
    int m_width;
    int m_high;
    /// <summary>
    /// Pending targets, without duplicates and each within 0 to width * high - 1, as AddPathPoint
    /// enforces.
    /// </summary>
    List<int> m_pathPoint;

    public AutoPath(int width, int high)
    {
        m_width = width;
        m_high = high;
        m_pathPoint = new List<int>();
        m_pathPoint.Clear();
    }

    /// <summary>
    /// Starts from the in-grid neighbours and clears each direction whose neighbour is not in
    /// targetList; the XOR runs only when the flag is set, so it always clears. Up is index +
    /// width, Down is index - width, Left is index - 1 and Right is index + 1.
    /// </summary>
    public int GetCross(int index, List<int> targetList)
    {
        int baseCross = GetCross(index);
        int tindex;
        if ((baseCross & (int)ECrossType.UpSide) > 0)
        {
            tindex = index + m_width;
            if (!targetList.Contains(tindex))
            {
                baseCross ^= (int)ECrossType.UpSide;
            }
        }
        if ((baseCross & (int)ECrossType.DownSide) > 0)
        {
            tindex = index - m_width;
            if (!targetList.Contains(tindex))
            {
                baseCross ^= (int)ECrossType.DownSide;
            }
        }
        if ((baseCross & (int)ECrossType.LeftSide) > 0)
        {
            tindex = index - 1;
            if (!targetList.Contains(tindex))
            {
                baseCross ^= (int)ECrossType.LeftSide;
            }
        }
        if ((baseCross & (int)ECrossType.RightSide) > 0)
        {
            tindex = index + 1;
            if (!targetList.Contains(tindex))
            {
                baseCross ^= (int)ECrossType.RightSide;
            }
        }
        return baseCross;
    }

    public int GetCross(int index)
    {
        int wIndex = index % m_width;
        int hIndex = index / m_width;
        return GetCross(wIndex, hIndex);
    }

    /// <summary>
    /// An axis of size 1, or an out-of-range coordinate, adds no flags on that axis. Example on a 4
    /// by 3 grid: (0,1) gives Right | Up | Down, and (3,2) gives Left | Down; Up points toward
    /// higher rows.
    /// </summary>
    public int GetCross(int windex, int hindex)
    {
        int result = 0;
        if (m_width > 1 && windex >= 0 && windex < m_width)
        {
            if (windex == 0)
            {
                result |= (int)ECrossType.RightSide;
            }
            else if (windex == m_width - 1)
            {
                result |= (int)ECrossType.LeftSide;
            }
            else
            {
                result |= (int)ECrossType.RightSide | (int)ECrossType.LeftSide;
            }
        }
        if (m_high > 1 && hindex >= 0 && hindex < m_high)
        {
            if (hindex == 0)
            {
                result |= (int)ECrossType.UpSide;
            }
            else if (hindex == m_high - 1)
            {
                result |= (int)ECrossType.DownSide;
            }
            else
            {
                result |= (int)ECrossType.UpSide | (int)ECrossType.DownSide;
            }
        }
        return result;
    }

    /// <summary>
    /// Out-of-grid indexes are ignored, and a repeated index is stored only once.
    /// </summary>
    public void AddPathPoint(int index)
    {
        if (index < 0 || index >= m_width * m_high)
        {
            return;
        }
        if (!m_pathPoint.Contains(index))
        {
            m_pathPoint.Add(index);
        }
    }

    public void AddPathPoint(int windex, int hindex)
    {
        if (windex < 0 || windex >= m_width || hindex < 0 || hindex >= m_high)
        {
            return;
        }
        int index = hindex * m_width + windex;
        AddPathPoint(index);
    }

    /// <summary>
    /// Example at width 5: cell 3 is (3,0) and cell 11 is (1,2), so the distance is 2 + 2 = 4.
    /// </summary>
    public int GetDes(int index1, int index2)
    {
        int wIndex1 = index1 % m_width;
        int hIndex1 = index1 / m_width;
        int wIndex2 = index2 % m_width;
        int hIndex2 = index2 / m_width;
        wIndex1 = Mathf.Abs(wIndex2 - wIndex1);
        hIndex1 = Mathf.Abs(hIndex2 - hIndex1);
        return wIndex1 + hIndex1;
    }
    
    /// <summary>
    /// Returns [index, smallest distance, every target at that distance], or an empty list when
    /// there are no targets. The start value width + high exceeds any grid distance, so the first
    /// target always replaces it. Example at width 5: from 0 with targets 6, 2 and 9 the result is
    /// [0, 2, 6, 2].
    /// </summary>
    public List<int> GetNerlyPoint(int index,List<int> targetlist)
    {
        List<int> tmpList = new List<int>();
        tmpList.Clear();
        int mindes = m_high + m_width;
        tmpList.Add(index);
        tmpList.Add(mindes);
        foreach(int tindex in targetlist)
        {
            int tdex = GetDes(index, tindex);
            if (tdex < mindes)
            {
                mindes = tdex;
                tmpList.Clear();
                tmpList.Add(index);
                tmpList.Add(mindes);
                tmpList.Add(tindex);
            }
            else if(tdex==mindes)
            {
                tmpList.Add(tindex);
            }
        }
        if (tmpList.Count < 3)
            tmpList.Clear();
        return tmpList;
    }

    /// <summary>
    /// Keeps the sources with the smallest nearest distance; on a tie, more equally near targets
    /// wins, and equal counts are all kept. All kept entries share one distance and count, so the
    /// first comparison decides. One survivor is picked at random and its result returned, or an
    /// empty list if no source has a target.
    /// </summary>
    public List<int> GetNerlyPoint(List<int> clist, List<int> targetlist)
    {
        List<int> nextlist = new List<int>();
        List<int> limitdes = new List<int>();
        List<int> limitcount = new List<int>();
        nextlist.Clear();
        limitdes.Clear();
        limitcount.Clear();
        foreach(int cindex in clist)
        {
            List<int> tmpList = GetNerlyPoint(cindex, targetlist);
            if(tmpList.Count>2)
            {
                if(nextlist.Count==0)
                {
                    nextlist.Add(cindex);
                    limitdes.Add(tmpList[1]);
                    limitcount.Add(tmpList.Count);
                }
                else
                {
                    for(int i=0;i<nextlist.Count;i++)
                    {
                        if(tmpList[1]<limitdes[i])
                        {
                            nextlist.Clear();
                            limitdes.Clear();
                            limitcount.Clear();
                            nextlist.Add(cindex);
                            limitdes.Add(tmpList[1]);
                            limitcount.Add(tmpList.Count);
                            break;
                        }
                        else if(tmpList[1]==limitdes[i])
                        {
                            if (tmpList.Count > limitcount[i])
                            {
                                nextlist.Clear();
                                limitdes.Clear();
                                limitcount.Clear();
                                nextlist.Add(cindex);
                                limitdes.Add(tmpList[1]);
                                limitcount.Add(tmpList.Count);
                                break;
                            }
                            else if(tmpList.Count==limitcount[i])
                            {
                                nextlist.Add(cindex);
                                limitdes.Add(tmpList[1]);
                                limitcount.Add(tmpList.Count);
                                break;
                            }
                        }
                    }
                }
            } 
        }
        if(nextlist.Count>0)
        {
            nextlist = GetNerlyPoint(nextlist[Random.Range(0, nextlist.Count)], targetlist);
        }
        return nextlist;
    }

    /// <summary>
    /// Each step moves along the axis with the larger remaining gap, or a random axis when the gaps
    /// are equal; Abs(d) / d gives the step sign. The result includes both ends and has distance +
    /// 1 cells. Example at width 10 from 0 to 23: first 1, then the gaps are 2 and 2, so the axis
    /// is random.
    /// </summary>
    public List<int> GetPath(int from, int to)
    {
        List<int> tmpList = new List<int>();
        tmpList.Clear();
        tmpList.Add(from);
        int wIndex1 = from % m_width;
        int hIndex1 = from / m_width;
        int wIndex2 = to % m_width;
        int hIndex2 = to / m_width;
        while(wIndex1!=wIndex2||hIndex1!=hIndex2)
        {
            int wdegree = wIndex2 - wIndex1;
            int hdegree = hIndex2 - hIndex1;
            if(Mathf.Abs(wdegree)>Mathf.Abs(hdegree))
            {
                wIndex1 += Mathf.Abs(wdegree) / wdegree;
            }
            else if(Mathf.Abs(wdegree) < Mathf.Abs(hdegree))
            {
                hIndex1 += Mathf.Abs(hdegree) / hdegree;
            }
            else
            {
                if(Random.Range(0,2)==0)
                {
                    wIndex1 += Mathf.Abs(wdegree) / wdegree;
                }
                else
                {
                    hIndex1 += Mathf.Abs(hdegree) / hdegree;
                }
            }
            tmpList.Add(wIndex1 + hIndex1 * m_width);
        }
        return tmpList;
    }

    /// <summary>
    /// The result lists index first, then new cells in the order they were added, so branches
    /// follow one another rather than forming one walk; m_pathPoint is empty afterwards.
    /// </summary>
    public List<int> GetPath(int index)
    {
        List<int> tmp = new List<int>();
        tmp.Clear();
        tmp.Add(index);
        m_pathPoint.RemoveAll(i => index == i);
        while(m_pathPoint.Count!=0)
        {
            List<int> tmpList = GetNerlyPoint(tmp, m_pathPoint);
            // tmpList is [source, distance, targets...], so this picks one of the tied targets; it
            // cannot be empty, since tmp holds a cell and targets remain.
            int tIndex = tmpList[2 + Random.Range(0, tmpList.Count - 2)];
            tmpList = GetPath(tmpList[0], tIndex);
            foreach(int i in tmpList)
            {
                if(!tmp.Contains(i))
                {
                    tmp.Add(i);
                }
                if(m_pathPoint.Contains(i))
                {
                    m_pathPoint.RemoveAll(mi => mi == i);
                }
            }
        }
        return tmp;
    }
}
