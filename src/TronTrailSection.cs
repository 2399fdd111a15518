/*
 * Data holder for one trail sample: its position, up direction and time; neither constructor sets
 * upDir.
 */
using UnityEngine;

// class TronTrailSection
internal class TronTrailSection
{
    public Vector3 point;
    public Vector3 upDir;
    public float time;
    public TronTrailSection(Vector3 p, float t)
    {
        point = p;
        time = t;
    }

    public TronTrailSection()
    {
    }
}
