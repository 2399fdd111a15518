/*
 * Runs the level-clear screen. On start it types out the reward text over one second. Its two
 * button handlers either move on to the next level or replay the current one. Both handlers finish
 * the same way: they store the chosen level name in GameManager and load that scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UIClearLevel : MonoBehaviour
    {
        public GameObject board;
        public GameObject star;
        public GameObject reward;
        public Text rewardtext;


        // Start is called before the first frame update
        void Start()
        {
            // The text already on the label is saved and cleared, then DOTween's DOText types it
            // back in over one second, so it appears character by character.
            string currstr = rewardtext.text;
            rewardtext.text = string.Empty;
            rewardtext.DOText(currstr, 1);
        }
        void Update()
        {
        }
        public void NextLevel()
        {
            int section = GameManager.GetGameManager().GetChooseSection();
            int level = GameManager.GetGameManager().GetChooseLevel();
            string configpath = GameManager.GetGameManager().GetSectionConfigName(section);
            GameObject configobj = Resources.Load(configpath) as GameObject;
            SectionConfig conf = configobj.GetComponent<SectionConfig>();
            // Passing the last level of a section moves to level 0 of the next section. For
            // example, with four levels, finishing index 3 gives 4, which fails the length check.
            level++;
            string levelname = null;
            if (level < conf.levelList.Length)
            {
                levelname = conf.levelList[level];
                GameManager.GetGameManager().SetChooseLevel(level);
                GameManager.GetGameManager().SetClearLevel(section, level);
            }
            else
            {
                section++;
                configpath = GameManager.GetGameManager().GetSectionConfigName(section);
                configobj = Resources.Load(configpath) as GameObject;
                // A null config means there is no next section, so levelname stays null and
                // nothing below runs.
                if (configobj!=null)
                {
                    conf = configobj.GetComponent<SectionConfig>();
                    level = 0;
                    levelname = conf.levelList[level];
                    GameManager.GetGameManager().SetChooseSection(section);
                    GameManager.GetGameManager().SetChooseLevel(level);
                    GameManager.GetGameManager().SetClearSection(section);
                }
            }
            if (levelname != null)
            {
                GameManager.GetGameManager().SetChooseLevelName(levelname);
                GameManager.GetGameManager().gotoNextScene(levelname);
            }
            
        }
        public void RetryLevel()
        {
            string levelname = GameManager.GetGameManager().GetChooseLevelConfig();
            if (levelname != null)
            {
                GameManager.GetGameManager().SetChooseLevelName(levelname);
                GameManager.GetGameManager().gotoNextScene(levelname);
            }
        }
    }
}
