/*
 * Holds one shared manager that sends scene changes through a Loading scene and keeps almost all
 * player progress in PlayerPrefs. Most members are get/set pairs over a single key, built from a
 * fixed prefix plus an id, an index or an enum name, and most setters save at once. Some values
 * live only in memory for the session: the chosen section and level, the trial hero and trial
 * flag, the active GameControl and the pending scene. Weapon lists are stored as numbered keys.
 * Shop, video and challenge picks are rerolled at random when the stored value is missing or out
 * of range.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Text;



namespace AlbeVex
{
	public class GameManager
	{
		/// <summary>
		/// The one instance handed out by GetGameManager; it stays null until the first call.
		/// </summary>
		static public GameManager g_gameManager = null;
		/// <summary>
		/// Counter behind GetInsID; it is static, so it keeps counting for the whole run.
		/// </summary>
		static public int gamesid = 0;

        /// <summary>
        /// Creates the instance on first use and runs DataInit once, so the chosen section and
        /// level start from the saved progress.
        /// </summary>
        public static GameManager GetGameManager()
        {
			if (g_gameManager != null) {
				return g_gameManager;
			}
			g_gameManager = new GameManager ();
			g_gameManager.DataInit ();
			return g_gameManager;
		}


		/// <summary>
		/// Starts the session at the last cleared section and at the level cleared in it. For
		/// example, ClearSection 2 and ClearLevel2 = 5 give section 2, level 5; with nothing saved,
		/// both are 0. Also clears any trial hero.
		/// </summary>
		public void DataInit(){

			m_chooseSection = GetClearSection ();
			m_chooseLevel = GetClearLevel(m_chooseSection);

			m_tryHero = null;


        }

		private string m_nextScene;
		private string m_currectScene;
		/// <summary>
		/// True from gotoNextScene until LoadSceneEnd; while it is set, new scene requests are
		/// dropped.
		/// </summary>
		bool m_isLoading;

		private string m_levelConfigName;
		private int m_chooseSection;
		private int m_chooseLevel;

		private GameControl m_gamecontrol;
		private bool m_istryGame;
		private string m_tryHero;

        /// <summary>
        /// Screen size that SetQuelity scales from; both values start at 0, so they must be set
        /// before SetQuelity runs.
        /// </summary>
        public int cswidth = 0;
        public int csheight = 0;

        /// <summary>
        /// Only records the target name and opens the Loading scene; getGotoScene passes the name
        /// on and LoadSceneEnd completes the switch. A second call before LoadSceneEnd is ignored,
        /// so the first request wins.
        /// </summary>
        public void gotoNextScene(string scname)
        {
            if (m_isLoading == true)
            {
                return;
            }
            m_nextScene = scname;
            SceneManager.LoadScene("Loading");
            m_isLoading = true;
        }

        public void SetChooseLevelName(string lvname)
		{
			m_levelConfigName = lvname;
		}

		public string GetChooseLevelConfig()
		{
			return m_levelConfigName;
		}

		/// <summary>
		/// The index is zero-based but the resource name is one-based: index 0 gives
		/// prefeb/Level/Section1.
		/// </summary>
		public string GetSectionConfigName(int index)
		{
			return "prefeb/Level/Section"+(index+1);
		}

		/// <summary>
		/// Marks the pending scene as current and lets gotoNextScene accept the next request.
		/// </summary>
		public void LoadSceneEnd(){
			m_currectScene = m_nextScene;
			m_isLoading = false;
		}

		public string getGotoScene()
		{
			return m_nextScene;
		}

        public string GetGunPrefebString(string gunid)
        {
            return "prefeb/gun/" + gunid;
        }

        public void SetHeroChooseGun(string heroID, string gunname)
        {
            string key = "actor" + heroID + "chooseGun";
            PlayerPrefs.SetString(key, gunname);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// A hero that never picked a gun gets gun1.
        /// </summary>
        public string GetHeroChooseGun(string heroID)
        {
            string key = "actor" + heroID + "chooseGun";
            return PlayerPrefs.GetString(key, "gun1");
        }

        public int GetChooseSection()
        {
            return m_chooseSection;
        }

        public void SetChooseSection(int chooseSection)
        {
            m_chooseSection = chooseSection;
        }

        public void SetChooseLevel(int chooseLevel)
        {
            m_chooseLevel = chooseLevel;
        }

        public int GetChooseLevel()
        {
            return m_chooseLevel;
        }

        public void SetClearSection(int sectionIndex)
        {
            PlayerPrefs.SetInt("ClearSection", sectionIndex);
            PlayerPrefs.Save();
        }

        public int GetClearSection()
        {
            return PlayerPrefs.GetInt("ClearSection", 0);
        }

        /// <summary>
        /// Kept per section under ClearLevel plus the index, e.g. ClearLevel3, so each section
        /// tracks its own progress.
        /// </summary>
        public void SetClearLevel(int sectionindex, int levelindex)
        {
            PlayerPrefs.SetInt("ClearLevel" + sectionindex, levelindex);
            PlayerPrefs.Save();
        }

        public int GetClearLevel(int sectionindex)
        {
            return PlayerPrefs.GetInt("ClearLevel" + sectionindex, 0);
        }

        /// <summary>
        /// The key joins both indexes with underscores, e.g. LevelStars_1_4; an unplayed level
        /// reads 0 stars.
        /// </summary>
        public int GetLevelStars(int sectionindex, int level)
        {
            return PlayerPrefs.GetInt("LevelStars_" + sectionindex + "_" + level, 0);
        }

        public void SetLevelStars(int sectionindex, int level, int value)
        {
            PlayerPrefs.SetInt("LevelStars_" + sectionindex + "_" + level, value);
            PlayerPrefs.Save();
        }

        public void SetSectionReward(int sectionindex, int value)
        {
            PlayerPrefs.SetInt("SectionReward" + sectionindex, value);
            PlayerPrefs.Save();
        }

        public int GetSectionReward(int sectionindex)
        {
            return PlayerPrefs.GetInt("SectionReward" + sectionindex, 0);
        }

        public string GetHeroPrefebString(string heroid)
        {
            return "prefeb/actor/" + heroid;
        }

        public void SetCurrectHero(string heroid)
        {
            PlayerPrefs.SetString("CurrectHero", heroid);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// A non-empty trial hero set by SetTryHero overrides the saved hero; a null or empty one
        /// falls back to CurrectHero, then to Actor_boy.
        /// </summary>
        public string GetCurrectHeroID()
        {
			if (m_tryHero != null && m_tryHero != string.Empty) {
				return m_tryHero;
			}
            return PlayerPrefs.GetString("CurrectHero", "Actor_boy");
        }

		public void SetTryHero(string heroid)
		{
			m_tryHero = heroid;
		}

		public void SetGameControl(GameControl gc)
		{
			m_gamecontrol = gc;
		}

		public GameControl GetGameControl()
		{
			return m_gamecontrol;
		}


        /// <summary>
        /// The key uses the enum name, e.g. CurrencyTypeGem; a missing key yields 888888888.
        /// </summary>
        public int GetCurrencyByType(CurrencyType type)
        {
            int coins = PlayerPrefs.GetInt("CurrencyType" + type, 888888888);
            return coins;
        }

		/// <summary>
		/// Reads, adds and writes back, so a negative addnumber spends; the total is floored at 0,
		/// e.g. 50 plus -80 stores 0 rather than -30.
		/// </summary>
		public void AddCurrencyByType(CurrencyType type, int addnumber)
		{
			int number = GetCurrencyByType (type);
			number += addnumber;
			if (number < 0) {
				number = 0;
			}
			SetCurrencyByType (type, number);
		}

        public void SetCurrencyByType(CurrencyType type, int number)
        {
            PlayerPrefs.SetInt("CurrencyType" + type, number);
            PlayerPrefs.Save();
        }

        public void SetGunLevel(string gunid, int gunlevel)
        {
            PlayerPrefs.SetInt(gunid + "Level", gunlevel);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns -1 when no level has been stored for the gun.
        /// </summary>
        public int GetGunLevel(string gunid)
        {
            return PlayerPrefs.GetInt(gunid + "Level", -1);
        }

        public void SetGunClips(string gunid, int clipsnum)
        {
            PlayerPrefs.SetInt(gunid + "Clips", clipsnum);
        }

        public int GetGunClips(string gunid)
        {
            return PlayerPrefs.GetInt(gunid + "Clips", 0);
        }

		public int GetAutoLevel()
		{
            return PlayerPrefs.GetInt("AutoLevel", -1);
		}

		public void SetAutoLevel(int level)
		{
			PlayerPrefs.SetInt ("AutoLevel", level);
			PlayerPrefs.Save ();
		}


        /// <summary>
        /// A hero starts at level 1 when nothing is stored.
        /// </summary>
        public int GetHeroLevel(string heroid)
        {
            string key = "actor" + heroid + "level";
            return PlayerPrefs.GetInt(key, 1);
        }

        public void SetHeroLevel(string heroid, int level)
        {
            string key = "actor" + heroid + "level";
            PlayerPrefs.SetInt(key, level);
            PlayerPrefs.Save();
        }

        public void SetGunTypeState(string gunid, int state)
        {
            string key = "GunTypeState" + gunid;
            PlayerPrefs.SetInt(key, state);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// gun1 reads state 1 by default and every other gun reads 0, so the starting gun has state
        /// 1 without any save.
        /// </summary>
        public int GetGunTypeState(string gunid)
        {
            string key = "GunTypeState" + gunid;
			if ("gun1"==gunid) {
				return PlayerPrefs.GetInt(key, 1);
			}
            return PlayerPrefs.GetInt(key, 0);
        }

        public void SetHeroExp(string heroid, int exp)
        {
            string key = "HeroExp" + heroid;
            PlayerPrefs.SetInt(key, exp);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Uses the GetInt overload without a default, which returns 0 for a missing key.
        /// </summary>
        public int GetHeroExp(string heroid)
        {
            string key = "HeroExp" + heroid;
            return PlayerPrefs.GetInt(key);
        }

        public void SetAttributeLevel(int index, int level)
        {
            string key = "attribute_" + index;
            PlayerPrefs.SetInt(key, level);
            PlayerPrefs.Save();
        }

        public int GetAttributeLevel(int index)
        {
            string key = "attribute_" + index;
            return PlayerPrefs.GetInt(key, 0);
        }

		/// <summary>
		/// DeleteAll removes every PlayerPrefs key, not only AutoLevel, so progress, currency,
		/// weapons and settings all read back as their defaults afterwards.
		/// </summary>
		public void ResetAutoLevel()
		{
			PlayerPrefs.DeleteAll ();
		}

		public int GetTutoriolStep()
		{
			return PlayerPrefs.GetInt ("TutoriolStep", 0);
		}

		public void SetTutoriolStep(int step)
		{
			PlayerPrefs.SetInt ("TutoriolStep", step);
			PlayerPrefs.Save ();
		}

		public int GetPlayerLevel()
		{
			return PlayerPrefs.GetInt ("PlayerLevel", 1);
		}

		public void SetPlayerLevel(int lv)
		{
			PlayerPrefs.SetInt ("PlayerLevel", lv);
			PlayerPrefs.Save ();
		}


		public int GetPlayerExp()
		{
			return PlayerPrefs.GetInt ("PlayerExp", 0);
		}
		/// <summary>
		/// Returns exp unchanged after storing it.
		/// </summary>
		public int SetPlayerExp(int exp)
		{
			PlayerPrefs.SetInt ("PlayerExp", exp);
			PlayerPrefs.Save ();
			return exp;
		}

		public int GetPossiveSkillState(int id)
		{
			string key = "PossiveSkillState_" + id;
			return PlayerPrefs.GetInt (key, 0);
		}

		public void SetPossiveSkillState(int id, int state){
			
			string key = "PossiveSkillState_" + id;
			PlayerPrefs.SetInt (key, state);
			PlayerPrefs.Save ();
		}



        /// <summary>
        /// Actor_boy reads state 1 by default and every other actor reads 0, matching the default
        /// hero in GetCurrectHeroID.
        /// </summary>
        public int GetActorState(string actorid)
        {
			if (actorid == "Actor_boy") {
				return PlayerPrefs.GetInt ("ActorState_" + actorid, 1);
			}
            return PlayerPrefs.GetInt("ActorState_" + actorid, 0);
        }

        public void SetActorState(string actorid, int state)
        {
            PlayerPrefs.SetInt("ActorState_" + actorid, state);
            PlayerPrefs.Save();
        }


		public void SetIsTry(bool trygame)
		{
			m_istryGame = trygame;
		}
		public bool GetIsTry()
		{
			return m_istryGame;
		}


		/// <summary>
		/// Two slots plus the ADDGUN attribute, cast to int so any fraction is dropped: an
		/// attribute of 1.7 gives 3 slots.
		/// </summary>
		public int GetPlayerEquepMaxNumber()
		{
			int addgun = (int)AttributeConfig.GetIns().GetAttributeByType(AttributeType.ADDGUN);
			return 2 + addgun;
		}

		/// <summary>
		/// Flattens the list into numbered keys, e.g. slot 0's id under Player_Equep_Weapon_gun0,
		/// with the count under Player_Equep_Weapon_len. Keys beyond a shorter new list stay in
		/// place, but the stored length stops GetPlayerEquepWeaponList from reading them.
		/// </summary>
		public void SetPlayerEquepWeaponList(List<Weapon> wlist)
		{
			string dicString = "Player_Equep_Weapon_";
			PlayerPrefs.SetInt(dicString + "len" , wlist.Count);
			for (int i = 0; i < wlist.Count; i++) {
				PlayerPrefs.SetString (dicString + "gun" + i, wlist [i].gunID);
				PlayerPrefs.SetInt (dicString + "star" + i, wlist [i].starLevel);
				PlayerPrefs.SetInt (dicString + "level" + i, wlist [i].gunLevel);
				PlayerPrefs.SetInt(dicString + "baseLevel" + i, wlist [i].baseLevel);
				PlayerPrefs.SetInt(dicString + "skillID1" + i, wlist [i].skillID1);
				PlayerPrefs.SetInt(dicString + "skillID2" + i, wlist [i].skillID2);
			}
			PlayerPrefs.Save ();
		}

		/// <summary>
		/// Reads back len entries in order and skips any slot whose id is empty. Weapon's
		/// constructor takes baseLevel before star and level, not in the order the fields are
		/// saved.
		/// </summary>
		public List<Weapon> GetPlayerEquepWeaponList()
		{
			List<Weapon> glist = new List<Weapon>();
			glist.Clear ();
			string dicString = "Player_Equep_Weapon_";
			int dicLeng = PlayerPrefs.GetInt (dicString + "len", 0);
			for (int i = 0; i < dicLeng; i++) {
				string id = PlayerPrefs.GetString (dicString + "gun" + i, string.Empty);
				if (id != string.Empty) {
					int star =  PlayerPrefs.GetInt (dicString + "star" + i, 0);
					int level=  PlayerPrefs.GetInt (dicString + "level" + i, 0);
					int baselevel = PlayerPrefs.GetInt(dicString + "baseLevel" + i , 0);
					int skill1 = PlayerPrefs.GetInt (dicString + "skillID1" + i, 0);
					int skill2 = PlayerPrefs.GetInt (dicString + "skillID2" + i, 0);
					Weapon gs = new Weapon (id, baselevel, star, level,skill1,skill2);
					glist.Add (gs);
				}
			}
			// An empty list is never returned: with no stored weapons the player gets a gun1 with
			// zero levels and skillID2 set to -1.
			if (glist.Count == 0) {
				Weapon gs = new Weapon ("gun1", 0, 0, 0,0,-1);
				glist.Add (gs);
			}

			return glist;

		}

		public void SetPlayerWeaponIndex(int index)
		{
			string dicString = "Player_weaponIndex";
			PlayerPrefs.SetInt(dicString, index);
			PlayerPrefs.Save ();
		}

		public int GetPlayerWeaponIndex()
		{
			string dicString = "Player_weaponIndex";
			return PlayerPrefs.GetInt (dicString, 0);
		}


		/// <summary>
		/// Same layout as the equipped list but under the Player_weapon_ prefix, so owned and
		/// equipped weapons are stored separately.
		/// </summary>
		public void SetPlayerWeaponList(List<Weapon> wlist)
		{
			string dicString = "Player_weapon_";
			PlayerPrefs.SetInt(dicString + "len" , wlist.Count);
			for (int i = 0; i < wlist.Count; i++) {
				PlayerPrefs.SetString (dicString + "gun" + i, wlist [i].gunID);
				PlayerPrefs.SetInt (dicString + "star" + i, wlist [i].starLevel);
				PlayerPrefs.SetInt (dicString + "level" + i, wlist [i].gunLevel);
				PlayerPrefs.SetInt(dicString + "baseLevel" + i, wlist [i].baseLevel);
				PlayerPrefs.SetInt(dicString + "skillID1" + i, wlist [i].skillID1);
				PlayerPrefs.SetInt(dicString + "skillID2" + i, wlist [i].skillID2);
			}
			PlayerPrefs.Save ();
		}
		/// <summary>
		/// Scans the owned weapons, then the equipped ones, and returns the highest gunLevel; the
		/// search starts from 0, so negative levels never win.
		/// </summary>
		public int GetPlayerWeaponMaxLevel()
		{
			List<Weapon> wlist = GetPlayerWeaponList ();
			int maxlevel = 0;
			for (int i = 0; i < wlist.Count; i++) {
				if (maxlevel < wlist [i].gunLevel) {
					maxlevel = wlist [i].gunLevel;
				}
			}
			wlist = GetPlayerEquepWeaponList ();
			for (int i = 0; i < wlist.Count; i++) {
				if (maxlevel < wlist [i].gunLevel) {
					maxlevel = wlist [i].gunLevel;
				}
			}
			return maxlevel;

		}
	/// <summary>
	/// Unlike GetPlayerEquepWeaponList, this can return an empty list when nothing is saved.
	/// </summary>
	public List<Weapon> GetPlayerWeaponList()
		{
			List<Weapon> glist = new List<Weapon>();
			glist.Clear ();
			string dicString = "Player_weapon_";
			int dicLeng = PlayerPrefs.GetInt (dicString + "len", 0);
			for (int i = 0; i < dicLeng; i++) {
				string id = PlayerPrefs.GetString (dicString + "gun" + i, string.Empty);
				if (id != string.Empty) {
					int star =  PlayerPrefs.GetInt (dicString + "star" + i, 0);
					int level=  PlayerPrefs.GetInt (dicString + "level" + i, 0);
					int baselevel = PlayerPrefs.GetInt(dicString + "baseLevel" + i , 0);
					int skill1 = PlayerPrefs.GetInt (dicString + "skillID1" + i, 0);
					int skill2 = PlayerPrefs.GetInt (dicString + "skillID2" + i, 0);
					Weapon gs = new Weapon (id, baselevel, star, level,skill1,skill2);
					glist.Add (gs);
				}
			}
			return glist;
		}




        /// <summary>
        /// Ids start at 1 and grow by one per call; they are not saved, so they restart after a
        /// relaunch.
        /// </summary>
        public int GetInsID()
        {
            gamesid++;
            return gamesid;
        }


		public int GetVideoGunPros()
		{
			string keyindex = "VideoGunPros";
			return PlayerPrefs.GetInt(keyindex, 0);
		}

		public void SetVideoGunPros(int num){
			string keyindex = "VideoGunPros";
			PlayerPrefs.SetInt (keyindex, num);
			PlayerPrefs.Save ();
		}

		/// <summary>
		/// A missing key (-1), or an index outside RewardConfig's gunList, triggers a random
		/// reroll, so the result is a valid index whenever the list is non-empty.
		/// </summary>
		public int GetVideoGunIndex()
		{
			string keyindex = "VideoGunIndex";
			int currectindex = PlayerPrefs.GetInt(keyindex, -1);
			int totalLen = RewardConfig.GetIns().gunList.Length;
			if (currectindex >= 0 && currectindex < totalLen) {
			} else {
				currectindex = ResetVideoGunIndex ();
			}
			return currectindex;
		}

		public int ResetVideoGunIndex()
		{
			string keyindex = "VideoGunIndex";


			int totalLen = RewardConfig.GetIns().gunList.Length;
			// Integer Random.Range excludes its upper bound, so the pick runs from 0 to Length-1;
			// with 4 guns it is 0 to 3.
			int currectindex = UnityEngine.Random.Range (0, totalLen);
			PlayerPrefs.SetInt (keyindex, currectindex);
			PlayerPrefs.Save ();

			return currectindex;

		}

		/// <summary>
		/// Each currency keeps its own pick, e.g. ShopGunIndexGem. The Gem shop's first read is set
		/// to index 1 and saved; if gunList has fewer than 2 entries, that 1 is out of range and
		/// gets rerolled.
		/// </summary>
		public int GetGoldShopGunIndex(CurrencyType ctype)
		{
			string keyindex = "ShopGunIndex"+ctype;
			int currectindex = PlayerPrefs.GetInt(keyindex, -1);
			
			int totalLen = RewardConfig.GetIns().gunList.Length;
			if (currectindex == -1 && ctype==CurrencyType.Gem) {
				currectindex = 1;
				PlayerPrefs.SetInt (keyindex, currectindex);
				PlayerPrefs.Save ();
			}

			if (currectindex >= 0 && currectindex < totalLen) {
			} else {
				currectindex = ResetShopGunIndex (ctype);
			}
			return currectindex;
		}

		public int ResetShopGunIndex(CurrencyType ctype)
		{
			string keyindex = "ShopGunIndex"+ctype;


			int totalLen = RewardConfig.GetIns().gunList.Length;
			int currectindex = UnityEngine.Random.Range (0, totalLen);
			PlayerPrefs.SetInt (keyindex, currectindex);
			PlayerPrefs.Save ();

			return currectindex;

		}

		/// <summary>
		/// Stored as DateTime.ToString text; when the key is missing or fails to parse, the time is
		/// reset to now, stored and returned.
		/// </summary>
		public DateTime GetShopRefreshTime()
		{
			string keytime = "ShopRefreshTime";
			string refreshTimeStr = PlayerPrefs.GetString(keytime, string.Empty);

			DateTime timedate = DateTime.Now;
			bool isvaldate = DateTime.TryParse (refreshTimeStr, out timedate);
			if (isvaldate) {
			} else {
				timedate = ResetShopRefreshTime ();
			}
			return timedate;
		}

		public DateTime ResetShopRefreshTime()
		{
			string keytime = "ShopRefreshTime";

			DateTime timedate = DateTime.Now;

			PlayerPrefs.SetString (keytime, timedate.ToString ());
			PlayerPrefs.Save();
			return timedate; //当前的一天
		}

		public int GetChallengeModeGroup()
		{
			string keygroup = "ChallengeModeGroup";
			return PlayerPrefs.GetInt(keygroup, 0);
		}

		/// <summary>
		/// Rolls 0 to 4 but steps past oldgroup, wrapping 4 to 0: with old 2, a roll of 2 gives 3;
		/// with old 4, a roll of 4 gives 0.
		/// </summary>
		public void ReSetChallengeModeGroup(int oldgroup = 0)
		{
			string keygroup = "ChallengeModeGroup";

			int newgroup = UnityEngine.Random.Range(0, 5);
			if (newgroup == oldgroup) {
				newgroup++;
				if (newgroup >= 5) {
					newgroup = 0;
				}
			}
			PlayerPrefs.SetInt(keygroup, newgroup);
			PlayerPrefs.Save ();

		}


		public int GetChallengeModeLevel()
		{
			string keygroup = "ChallengeModeLevel";
			return PlayerPrefs.GetInt(keygroup, 0);
		}

		public void SetChallengeModeLevel(int lv)
		{
			string keylevel = "ChallengeModeLevel";
			PlayerPrefs.SetInt(keylevel, lv);
			PlayerPrefs.Save ();

		}


		public int GetChallengeRewardIndex()
		{
			string keygroup = "ChallengeModeReward";
			return PlayerPrefs.GetInt(keygroup, 0);
		}

		public void SetChallengeRewardIndex(int index)
		{
			string keylevel = "ChallengeModeReward";
			PlayerPrefs.SetInt(keylevel, index);
			PlayerPrefs.Save ();

		}




		/// <summary>
		/// Same store-or-reset scheme as GetShopRefreshTime, keyed by the enum name, e.g.
		/// TimeByTypeLottery.
		/// </summary>
		public DateTime GetTimeByType(TimeType timetype)
		{
			string keytime = "TimeByType"+timetype;
			string refreshTimeStr = PlayerPrefs.GetString(keytime, string.Empty);

			DateTime timedate = DateTime.Now;
			bool isvaldate = DateTime.TryParse (refreshTimeStr, out timedate);
			if (isvaldate) {
			} else {
				timedate = ResetTimeByType (timetype);
			}
			return timedate;
		}

		public DateTime ResetTimeByType(TimeType timetype)
		{
			string keytime = "TimeByType"+timetype;

			DateTime timedate = DateTime.Now;

			PlayerPrefs.SetString (keytime, timedate.ToString ());
			PlayerPrefs.Save();
			return timedate; //当前的一天
		}

        /// <summary>
        /// A stored value wins. Without one, Quelity defaults to 2, ShootJoy defaults to 1 when
        /// FibManager's input_joy_shoot reads free, and every other setting defaults to 0.
        /// </summary>
        public int GetSettingFlag(SettingType type)
        {
            string key = "GameSettingFlag" + type;
            int defaultValue = 0;
            if (type == SettingType.Quelity)
            {
                defaultValue = 2;
            }
            if (type == SettingType.ShootJoy)
            {
                string value = FibManager.GetIns().GetValue("input_joy_shoot");
                if (value == "free")
                {
                    defaultValue = 1;
                }
            }
            return PlayerPrefs.GetInt(key, defaultValue);
        }


        public void SetSettingFlag(SettingType type,int flg)
        {
            string key = "GameSettingFlag" + type;
            PlayerPrefs.SetInt(key, flg);
            PlayerPrefs.Save();
        }

        public int GetBossDeadTime(string bossid)
        {
            string key = "BossDeadTime" + bossid;
            return PlayerPrefs.GetInt(key, 0);
        }

        public void SetBossDeadTime(string bossid, int value)
        {
            string key = "BossDeadTime" + bossid;
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }


        /// <summary>
        /// Caps the stored screen size at 1280 wide, then at 720 high, keeping the aspect ratio,
        /// then scales by the quality flag: 0 halves it, 1 takes three quarters, any other value
        /// keeps it. Example: 2560x1440 caps to 1280x720; flag 0 then gives 640x360 and flag 1
        /// gives 960x540. The same flag also sets the Unity quality level.
        /// </summary>
        public void SetQuelity()
        {
            int quelityflg = GetSettingFlag(SettingType.Quelity);
            float w = cswidth;
            float h = csheight;
            if (w > 1280)
            {
                float d = 1280 / w;
                w = 1280;
                h = h * d;
            }
            // Checked after the width cap, so a tall screen such as 1080x2400 ends at 720 high and
            // 324 wide.
            if (h > 720)
            {
                float d = 720 / h;
                h = 720;
                w = w * d;
            }
            switch (quelityflg)
            {
                case 0:
                    w /= 2f;
                    h /= 2f;
                    break;
                case 1:
                    w = w / 2f + w / 4f;
                    h = h / 2f + h / 4f;
                    break;
                default:
                    break;
            }
            Screen.SetResolution((int)w, (int)h, true);
            QualitySettings.SetQualityLevel(quelityflg);
        }

		/// <summary>
		/// Returns today's count from Lottery_Time. If the stored Lottery time falls on another day
		/// of the year, the time is first reset to now and the count to 0. If no time was stored
		/// yet, GetTimeByType stores now, the days match, and the -1 default comes back.
		/// </summary>
		public int GetLotteryTime()
		{
			string keyFree = "Lottery_Time";
			DateTime freeTime = GetTimeByType (TimeType.Lottery);
			if (freeTime.DayOfYear != DateTime.Now.DayOfYear) {
				ResetTimeByType (TimeType.Lottery);
				PlayerPrefs.SetInt (keyFree, 0);
			}
			return PlayerPrefs.GetInt (keyFree, -1);
		}

		/// <summary>
		/// Adds one to the stored count, so a -1 default becomes 0.
		/// </summary>
		public void AddLotteryTime()
		{
			string keyFree = "Lottery_Time";
			int frestime = PlayerPrefs.GetInt (keyFree, -1);
			PlayerPrefs.SetInt (keyFree, frestime+1);
		}

	}

}
