using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// The headquarter's tutorial dialogues (objects carrying DialogueConfig), by tutorial step.
    /// </summary>
    public class DialogueList : MonoBehaviour
    {
        public GameObject[] dialoguelist;
    }
}
