using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Gun button of the old lobby weapon page (WeaponList keys its buttons to it).
    /// </summary>
    public class UIButtonGun : MonoBehaviour
    {
    }
}
