using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Floor warning ring of radius radio: the PolygonPlane drawing under the name ExplosiveObj
    /// asks for.
    /// </summary>
    public class CirclePlane : PolygonPlane
    {
    }
}
