using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AlbeVex
{
    /// <summary>
    /// Script of the "Loading" scene that GameManager.gotoNextScene opens: after one frame of the
    /// loading screen it loads the scene that was asked for and ends the pending load, so the next
    /// gotoNextScene is accepted again.
    /// </summary>
    public class LoadingScene : MonoBehaviour
    {
        IEnumerator Start()
        {
            yield return null;
            SceneManager.LoadScene(GameManager.GetGameManager().getGotoScene());
            GameManager.GetGameManager().LoadSceneEnd();
        }
    }
}
