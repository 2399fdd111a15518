using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// The scene's game controller; it registers itself with GameManager (SetGameControl) so the
    /// saved-progress side can reach it.
    /// </summary>
    public class GameControl : MonoBehaviour
    {
        void Awake()
        {
            GameManager.GetGameManager().SetGameControl(this);
        }
    }
}
