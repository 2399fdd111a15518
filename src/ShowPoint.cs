/*
 * Computes a wait for targetpos as a distance from the origin pos divided by speed. st picks
 * either straight-line or largest-axis distance, and whether it is counted outward from pos or
 * inward from the rectangle corner farthest from pos.
 */
using UnityEngine;

public class ShowPoint
{
    public Vector3 pos;
    public MapShowType st;
    public float speed;

    public float GetDelay(Vector3 targetpos, Rect rt)
    {
        float delay = 0;
        if (st == MapShowType.Direct)
        {
            delay = 0;
        }
        else if (st == MapShowType.RoundBig)
        {
            // With pos (0,0,0), target (3,0,4) and speed 5, the distance is 5 and the delay is 1
            // s.
            Vector3 vDis = targetpos - pos;
            float dis = vDis.magnitude;
            delay = dis / speed;
        }
        else if (st == MapShowType.RoundSmall)
        {
            Vector3 vDis = targetpos - pos;
            float dis = vDis.magnitude;

            Vector3 mapPos = new Vector3(0, 0, 0);
            // Picks the rect edges farther from pos, reading rect y as world z, to get the
            // farthest corner.
            if (Mathf.Abs(rt.xMin - pos.x) > Mathf.Abs(rt.xMax - pos.x))
            {
                mapPos.x = rt.xMin;
            }
            else
            {
                mapPos.x = rt.xMax;
            }

            if (Mathf.Abs(rt.yMin - pos.z) > Mathf.Abs(rt.yMax - pos.z))
            {
                mapPos.z = rt.yMin;
            }
            else
            {
                mapPos.z = rt.yMax;
            }

            Vector3 vTargetDis = pos - mapPos;
            float tarDis = vTargetDis.magnitude;

            // Farther targets wait less. With rect 0..10 and pos at the origin, the corner is
            // (10,0,10), about 14.14 away, so that corner gets 0 and pos itself gets 14.14 /
            // speed.
            delay = (tarDis - dis) / speed;
            if (delay < 0)
                delay = 0;
        }
        else if (st == MapShowType.BlockBig)
        {
            Vector3 vDis = targetpos - pos;
            // The largest of |dx| and |dz| is used, so equal delays form squares: dx 3 and dz -7
            // give 7.
            float longValue = Mathf.Abs(vDis.x);
            if (Mathf.Abs(vDis.z) > longValue)
                longValue = Mathf.Abs(vDis.z);

            delay = longValue / speed;
        }
        else if (st == MapShowType.BlockSmall)
        {
            Vector3 vDis = targetpos - pos;
            float longValue = Mathf.Abs(vDis.x);
            if (Mathf.Abs(vDis.z) > longValue)
                longValue = Mathf.Abs(vDis.z);

            Vector3 backPos = new Vector3(0, 0, 0);
            if (Mathf.Abs(rt.xMin - pos.x) > Mathf.Abs(rt.xMax - pos.x))
            {
                backPos.x = rt.xMin;
            }
            else
            {
                backPos.x = rt.xMax;
            }

            if (Mathf.Abs(rt.yMin - pos.z) > Mathf.Abs(rt.yMax - pos.z))
            {
                backPos.z = rt.yMin;
            }
            else
            {
                backPos.z = rt.yMax;
            }

            vDis = pos - backPos;
            float bacLongValue = Mathf.Abs(vDis.x);
            if (Mathf.Abs(vDis.z) > bacLongValue)
                bacLongValue = Mathf.Abs(vDis.z);

            // Same inward timing as RoundSmall, using the largest-axis distance.
            delay = (bacLongValue - longValue) / speed;
            if (delay < 0)
                delay = 0;
        }
        else if (st == MapShowType.Line)
        {
        }
        // Line and any other type leave the delay at 0.
        return delay;
    }
}
