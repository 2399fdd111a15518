/*
 * Top bar that copies the player level, gold and gems from GameManager into its texts every frame.
 * It also shows either the player image or the back button, depending on the choose-scene state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AlbeVex;

namespace AlbeVex
{
    public class UITopBoard : MonoBehaviour
    {
        public UIChooseScene uichoose;
        public Text goldText;
        public Text getmText;

        public Text level;
        public Text playername;
        public Button back;
        public Image player;
        // Use this for initialization
        void Start()
        {
            ResetTop();
        }

        public void ResetTop()
        {
            // Stored level is shown plus one, so a stored 0 shows as "1".
            level.text = "" + (GameManager.GetGameManager().GetPlayerLevel() + 1);
            goldText.text = "" + GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gold);
            getmText.text = "" + GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem);

            // States above 2 show the back button and hide the player image; states 0 to 2 do the
            // opposite.
            if (uichoose.GetUIState() > 2)
            {
                player.gameObject.SetActive(false);
                back.gameObject.SetActive(true);
            }
            else 
            {
                player.gameObject.SetActive(true);
                back.gameObject.SetActive(false);
            }
        }

        public void OpenGoldShop()
        {

        }

        public void OpenGemShop()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Refreshes every frame, so changes in currency appear with no explicit call.
            ResetTop();
        }
    }
}
