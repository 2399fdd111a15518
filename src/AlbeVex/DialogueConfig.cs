using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// One dialogue: per line the speaker's side, the text key and the speaker's icon.
    /// </summary>
    public class DialogueConfig : MonoBehaviour
    {
        public DialogueSide[] side;
        public string[] dialogues;
        public Sprite[] icons;

        public int GetDialogueSize()
        {
            return dialogues.Length;
        }
    }
}
