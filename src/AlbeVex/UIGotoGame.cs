using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Start button of the old level picker (UIStartGame holds it).
    /// </summary>
    public class UIGotoGame : MonoBehaviour
    {
    }
}
