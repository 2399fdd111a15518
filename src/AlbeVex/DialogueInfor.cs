using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    /// <summary>
    /// One speech box of UIDialogue: the speaker's icon and the line typed in over a given time,
    /// on unscaled time so it runs while the game is paused.
    /// </summary>
    public class DialogueInfor : MonoBehaviour
    {
        public Image icon;
        public Text text;
        private Sequence m_tw;

        public void SetDialog(Sprite sp, string str, float typetime)
        {
            icon.sprite = sp;
            text.text = string.Empty;
            m_tw = DOTween.Sequence();
            m_tw.Append(text.DOText(str, typetime));
            m_tw.SetUpdate(true);
        }

        public Sequence GetTw()
        {
            return m_tw;
        }
    }
}
