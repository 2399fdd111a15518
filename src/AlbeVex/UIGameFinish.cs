/*
 * Runs the level-clear screen. Awake merges the stars earned this run into the saved star bitmask,
 * advances the clear-progress record, grants currency through SetRewardValue and slows time to
 * 0.1. OnShowEnd sets showStep to 1, starts the star reveal and may play a video. GameFinish then
 * advances by showStep: at 1 it switches to the reward board, and at 2 it restores time and
 * closes. The tweens use SetUpdate(true) and the waits use WaitForSecondsRealtime, so the
 * animations run at normal speed despite the slowed time scale.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace AlbeVex
{
	public class UIGameFinish : MonoBehaviour
	{

		public RectTransform finishboard;
		public RectTransform targetboard;
		public RectTransform rewardboard;

		public AudioClip showStarClip;
		public Image[] stars;
		public Image[] target;
		public Image[] targetmark;
		public Text[] targetText;
		public Image goldreward;
		public Image gemreward;
		public Text goldtx;
		public Text gemtx;

		/// <summary>
		/// Star bitmasks: 1 is the clear itself, 2 is the second target and 4 is the third.
		/// </summary>
		private int m_oldstarflag;
		private int m_newstarflag;
		private Vector3 finishpos;
		private int  showStep;//0为新出现的星星图形，1为星星图形切换为奖励形式，2wei奖励面板。
		private int goldrewardnum;
		private int gemrewardnum;
		void Awake()
		{
			#region Game Levels
			int sectionclear = GameManager.GetGameManager().GetClearSection();
			int levelclear = GameManager.GetGameManager().GetClearLevel(sectionclear);
			int gamegroup = AutoMapConfig.GetIns().GameGroup;
			int gamelevel = AutoMapConfig.GetIns().GameLevel;
			#endregion
			m_oldstarflag = GameManager.GetGameManager().GetLevelStars(gamegroup,gamelevel);
			// OR keeps stars from earlier runs: saved 3 (1+2) with this run 5 (1+4) stores 7.
			m_newstarflag = m_oldstarflag | GetStarNumber();
			GameManager.GetGameManager().SetLevelStars(gamegroup,gamelevel,m_newstarflag);

			SetTargetText();

			//更新游戏通关记录
			if(sectionclear == gamegroup && gamegroup < LevelConfig.GetIns().sectionlist.Length)//未通关的section推进处理
			{
				// Progress is written only when the next level index passes the recorded one, so
				// replaying an old level never lowers it. In a 10-level section, clearing level 9
				// gives 10, which is not below 10, so progress moves to level 0 of the next
				// section if one exists.
				gamelevel++;
				if(gamelevel > levelclear)
				{
					if(gamelevel < LevelConfig.GetIns().sectionlist[gamegroup].levelList.Length)
					{
						GameManager.GetGameManager().SetClearLevel(gamegroup,gamelevel);
					}
					else
					{
						gamelevel = 0;
						gamegroup++;
						if(gamegroup < LevelConfig.GetIns().sectionlist.Length)
						{
							GameManager.GetGameManager().SetClearSection(gamegroup);
							GameManager.GetGameManager().SetClearLevel(gamegroup,gamelevel);
						}
					}
				}
			}

			finishpos = finishboard.anchoredPosition3D;
			// Assumes stars and target each hold at least 3 entries.
			for (int i = 0; i < 3; i++) 
			{
				stars[i].gameObject.SetActive(false);
				target[i].gameObject.SetActive(false);
			}
			targetboard.gameObject.SetActive(true);
			rewardboard.gameObject.SetActive(false);
			goldreward.gameObject.SetActive(false);
			gemreward.gameObject.SetActive(false);
			showStep = 0;
			SetRewardValue();
			
			
			//埋点统计
			if(AutoMapConfig.GetIns().GameMode == GameMode.Level)
			{
				TrackingManager.GetIns().ClearLevel("level_"+AutoMapConfig.GetIns().GameGroup+"_"+AutoMapConfig.GetIns().GameLevel);
				TrackingManager.GetIns().LevelScore("level_"+AutoMapConfig.GetIns().GameGroup+"_"+AutoMapConfig.GetIns().GameLevel,GetStarCoundNumber());
			}
			else if(AutoMapConfig.GetIns().GameMode == GameMode.Challenge)
			{
				TrackingManager.GetIns().ClearLevel("Challenge");
			}
			// Stays slowed until GameOver or GameFinish at step 2 sets the scale back to 1.
			Time.timeScale = 0.1f;

        }



		public void WatchCallBack(int state)
		{
			TrackingManager.GetIns().WatchVidio("Clear_Watch",state);
		}

		private void SetTargetText()
		{
			SectionConfig section = LevelConfig.GetIns().sectionlist[AutoMapConfig.GetIns().GameGroup];
			// The first target has fixed text because its star comes from clearing alone.
			targetText[0].text = TextConfig.GetIns().GetText(494);
			targetText[1].text = TargetConfig.GetIns().GetTargetStrByType(section.target2[AutoMapConfig.GetIns().GameLevel],section.target2Value[AutoMapConfig.GetIns().GameLevel]);
			targetText[2].text = TargetConfig.GetIns().GetTargetStrByType(section.target3[AutoMapConfig.GetIns().GameLevel],section.target3Value[AutoMapConfig.GetIns().GameLevel]);
		}

		public int GetStarNumber()
		{
			// Bit 1 is always set, so the result ranges from 1 to 7.
			int starflag = 1;
			SectionConfig section = LevelConfig.GetIns().sectionlist[AutoMapConfig.GetIns().GameGroup];
			if(HasTargetValue(section.target2[AutoMapConfig.GetIns().GameLevel],section.target2Value[AutoMapConfig.GetIns().GameLevel]))
			{
				starflag += 2;
			}
			if(HasTargetValue(section.target3[AutoMapConfig.GetIns().GameLevel],section.target3Value[AutoMapConfig.GetIns().GameLevel]))
			{
				starflag += 4;
			}
			return starflag;
		}

		/// <summary>
		/// Counts the same targets as GetStarNumber: with both met, the flag is 7 and the count is
		/// 3.
		/// </summary>
		public int GetStarCoundNumber()
		{
			int starcount = 1;
			SectionConfig section = LevelConfig.GetIns().sectionlist[AutoMapConfig.GetIns().GameGroup];
			if(HasTargetValue(section.target2[AutoMapConfig.GetIns().GameLevel],section.target2Value[AutoMapConfig.GetIns().GameLevel]))
			{
				starcount += 1;
			}
			if(HasTargetValue(section.target3[AutoMapConfig.GetIns().GameLevel],section.target3Value[AutoMapConfig.GetIns().GameLevel]))
			{
				starcount += 1;
			}
			return starcount;
		}

		/// <summary>
		/// A Time target is met when the play time is strictly below the value. A Life target is
		/// met when the hero's current-to-maximum life ratio is strictly above it, e.g. 60/100 =
		/// 0.6 against 0.5. Any other type returns false.
		/// </summary>
		private bool HasTargetValue(TargetType ty,float targetvalue)
		{
			float curvalue = 0;
			switch(ty)
			{
			case TargetType.Time:
				curvalue = AutoGameControl.GetIns().uigame.GetPlayTime();
				if(curvalue < targetvalue)
					return true;
				break;
			case TargetType.Life:
				curvalue = AutoGameControl.GetIns().currectHero.m_currectLife / AutoGameControl.GetIns().currectHero.GetActorAttribute(BuffType.Life,false);
				if(curvalue > targetvalue)
					return true;
				break;
			}
			return false;
		}

		public void OnShowEnd ()
		{
			// Setting step 1 lets the first GameFinish call open the reward board.
			showStep = 1;
			StartCoroutine("PlayTargetShow");
			if(AutoMapConfig.GetIns().PlayVideo > 0)
				{
					if(SdkManager.GetIns().HasVedio(1))
					{
						SdkManager.GetIns().WatchVedio(gameObject,1);
					}
					else if(SdkManager.GetIns().HasVedio(2))
					{
					SdkManager.GetIns().WatchVedio(gameObject,2);
				}
				else
				{
			SdkManager.GetIns().LevelClear();
			}
				AutoMapConfig.GetIns().PlayVideo = 0;
			}
			else
			{
				SdkManager.GetIns().LevelClear();
			}
		}

		IEnumerator PlayTargetShow()
		{
			yield return null;

			// Earned stars fill slots from the first one whatever target earned them: flag 5 fills
			// slots 0 and 1 for targets 0 and 2.
			int starindex = 0;
			int[] starflag = new int[]{1,2,4};
			for (int i = 0; i < 3; i++ ) 
			{
				target[i].gameObject.SetActive(true);
				targetText[i].gameObject.SetActive(true);
				if((m_newstarflag & starflag[i]) > 0)
				{
					stars[starindex].gameObject.SetActive(true);
					stars[starindex].transform.localScale = Vector3.zero;
					stars[starindex].transform.DOScale(new Vector3(1f,1f,1f),0.3f).SetUpdate(true).SetEase(Ease.OutBack);
					starindex++;
					targetmark[i].gameObject.SetActive(true);
					targetmark[i].transform.localScale = Vector3.zero;
					targetmark[i].transform.DOScale(new Vector3(1f,1f,1f),0.3f).SetUpdate(true).SetEase(Ease.OutBack);
					GameSound.GetIns().PlaySound(showStarClip);
				}
				else
				{
					targetmark[i].gameObject.SetActive(false);
				}
				// A real-time wait, so the 0.3 s gap is not stretched tenfold by the 0.1 time
				// scale.
				yield return new WaitForSecondsRealtime(0.3f);
			}

		}
		public void SetRewardValue()
		{
			int[] starflag = new int[]{1,2,4};
			for (int i = 0; i < 3; i++ ) 
			{
				// Only bits new in this run pay out: old 3 and new 7 rewards only i = 2, from
				// reward3.
				if((m_newstarflag & starflag[i]) > 0 && (m_oldstarflag & starflag[i]) == 0)
				{
					SectionConfig section = LevelConfig.GetIns().sectionlist[AutoMapConfig.GetIns().GameGroup];
					// rewardtype is indexed by star; any type other than Gold is paid as gems.
					if(section.rewardtype[i] == CurrencyType.Gold)
					{
						if(i == 0)
						{
							goldrewardnum += section.reward1[AutoMapConfig.GetIns().GameLevel];
						}
						else if(i == 1)
						{
							goldrewardnum += section.reward2[AutoMapConfig.GetIns().GameLevel];
						}
						else if(i == 2)
						{
							goldrewardnum += section.reward3[AutoMapConfig.GetIns().GameLevel];
						}
					}
					else
					{
						if(i == 0)
						{
							gemrewardnum += section.reward1[AutoMapConfig.GetIns().GameLevel];
						}
						else if(i == 1)
						{
							gemrewardnum += section.reward2[AutoMapConfig.GetIns().GameLevel];
						}
						else if(i == 2)
						{
							gemrewardnum += section.reward3[AutoMapConfig.GetIns().GameLevel];
						}
					}
				}
			}
			// Each currency grants at least 1, so a replay that earns no new star still gives 1
			// gold and 1 gem.
			if(goldrewardnum == 0)
				goldrewardnum = 1;
			if(gemrewardnum == 0)
				gemrewardnum = 1;
			GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gold,goldrewardnum);
			GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem,gemrewardnum);
			goldtx.text = string.Empty + goldrewardnum;
			gemtx.text = string.Empty + gemrewardnum;
			AutoGameControl.GetIns().uigame.RefreshGold();
			// The tracking source includes the game mode, e.g. "clear_level_Level_2_3".
			TrackingManager.GetIns().GetGold(goldrewardnum,"clear_level_" + AutoMapConfig.GetIns().GameMode + "_" + AutoMapConfig.GetIns().GameGroup + "_" + AutoMapConfig.GetIns().GameLevel);
			TrackingManager.GetIns().GetGem(gemrewardnum,"clear_level_" + AutoMapConfig.GetIns().GameMode + "_" + AutoMapConfig.GetIns().GameGroup + "_" + AutoMapConfig.GetIns().GameLevel);
		}



		IEnumerator PlayShowReward()
		{
			yield return null;
			goldreward.gameObject.SetActive(true);
			goldreward.transform.localScale = Vector3.zero;
			goldreward.transform.DOScale(new Vector3(1f,1f,1f),0.3f).SetUpdate(true).SetEase(Ease.OutBack);
			yield return new WaitForSecondsRealtime(0.3f);
			gemreward.gameObject.SetActive(true);
			gemreward.transform.localScale = Vector3.zero;
			gemreward.transform.DOScale(new Vector3(1f,1f,1f),0.3f).SetUpdate(true).SetEase(Ease.OutBack);
		}
		/// <summary>
		/// Step 2 makes the next GameFinish close the screen.
		/// </summary>
		public void ShowReward()
		{
			targetboard.gameObject.SetActive(false);
			rewardboard.gameObject.SetActive(true);
			StartCoroutine("PlayShowReward");
			showStep = 2;
		}

		/// <summary>
		/// Closes whatever the current step is, unlike GameFinish.
		/// </summary>
		public void GameOver()
		{
			Time.timeScale = 1f;
			AutoGameControl.GetIns().uigame.GameFinish();
			AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
		}
		public void GameFinish()
		{
			// At step 0, before OnShowEnd runs, the call does nothing.
			if(showStep == 1)
			{
				ShowReward();
			}
			else if(showStep == 2)
			{
				Time.timeScale = 1f;
				AutoGameControl.GetIns().uigame.GameFinish();
				AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
			}
		}

	}
}
