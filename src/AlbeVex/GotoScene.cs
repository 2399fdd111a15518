/*
 * Sends the player to the scene in toSceneName through GameManager's shared loading step.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

namespace AlbeVex
{
    public class GotoScene : MonoBehaviour
    {
        public String toSceneName;
        public void GotoChooseScene()
        {
            GameManager.GetGameManager().gotoNextScene(toSceneName);
        }
    }
}
