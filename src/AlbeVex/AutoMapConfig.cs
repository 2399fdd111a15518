/*
 * Holds map-wide prefabs and the active cube, room and monster configuration in a singleton that
 * survives scene loads and is created from a Resources prefab. Awake loads group 0.
 * ResetLevelConfig picks a group from the saved auto level, and the GameGroup setter, used by
 * SetGroupLevel, ResetGame and ResetMonster, reloads all three configs for the group it receives.
 * Room lookups index the current MapRoomConfig arrays by RoomType, and monster lookups read
 * MonsterList, which MonsterInit fills with one group's prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex
{
	public class ChestInfor
	{
		public GameObject chest;

		public bool haveMonster;
		public ChestInfor ()
		{
		}
	}

	/// <summary>
	/// Configuration class that contains all the data of a map
	/// </summary>
	public class AutoMapConfig : MonoBehaviour
	{
		[ HideInInspector ]
		public int autoLevel;
		[Tooltip("出现boss关卡的间隔")]
		public int bossLevel=9;
		public GameObject levelupEffect;
		public GameObject lightCubeEffect;
		public GameObject pushCube;
		public GameObject shopItem;
		public GameObject lotteryMachine;
		public GameObject rouletteLightEffect;
		public GameObject transOut;
		public GameObject transIn;
		public GameObject targetArrow;
		public GameObject loadmonsterEff;
		public GameObject downArrow;
		public GameObject floorRange;

		[ HideInInspector ]
		public AutoCubeConfig cubeConfig;
		[ HideInInspector ]
		public MapRoomConfig currectRoomConfig;

		[ HideInInspector ]
		public List<GameObject> MonsterList=new List<GameObject>();
		/// <summary>
		/// Instances made by PoorMonster, kept so the next call can destroy them.
		/// </summary>
		private List<GameObject> mstpoor = new List<GameObject>();

		private int m_monsterlv;
		private int m_group;
		private int m_level;
		private int m_reviveTime;
		private int m_needplayVideo;
		private GameMode m_gamemode;
		private int m_headPosIndex;
		/// <summary>
		/// Backing field for GetIns; it stays null until the first call.
		/// </summary>
		public static AutoMapConfig g_automapconfig = null;

		public int ReviveTime{
			get{ return m_reviveTime; }
			set{ m_reviveTime = value; }
		}

		public int PlayVideo{
			get{ return m_needplayVideo; }
			set{ m_needplayVideo = value; }
		}

		/// <summary>
		/// Return Singleton
		/// </summary>
		/// <returns></returns>
		public static AutoMapConfig GetIns ()
		{
			if (g_automapconfig == null) {		//没有唯一实例，就生成实例
				g_automapconfig = GameObject.Instantiate (Resources.Load ("prefeb/config/AutoMapConfig") as GameObject).GetComponent<AutoMapConfig> ();
				// Marked DontDestroyOnLoad, so the instance survives scene changes and later calls
				// return the same object.
				DontDestroyOnLoad (g_automapconfig.gameObject);
			}
			return g_automapconfig;	//返回实例
		}

		//Initialization function
		private void Awake ()
		{
			// Starts in group 0, level mode and level 0, and loads that group's configs at once.
			m_group = 0;
			m_gamemode = GameMode.Level;
			m_level = 0;

			LoadCubeConfig (m_group);
			LoadRoomConfig (m_group);
			MonsterInit (m_group);

		}

		public void LoadCubeConfig (int index)
		{
			// Replaces cubeConfig with the AutoCubeConfig component on this group's prefab; for
			// example, index 2 loads AutoCubeConfig_2.
			string path = "prefeb/map/AutoCubeConfig/AutoCubeConfig_" + index;
			cubeConfig = (Resources.Load (path) as GameObject).GetComponent<AutoCubeConfig> ();
		}

		public void LoadRoomConfig (int index)
		{
			currectRoomConfig = MapRoomConfig.GetIns (index);
		}

		public GameObject GetRoomObj (RoomInfor roominfor)
		{
			// Uses roominfor.index into the array for the room type and roominfor.lv as the level.
			// Tutorial rooms are fetched without a level, and Test or unknown types return null.
			GameObject rtnobj = null;
			switch (roominfor.roomtype) {
			case RoomType.Little:
				rtnobj = currectRoomConfig.GetMapRoom (currectRoomConfig.smallFightRoom [roominfor.index],roominfor.lv);
				break;
			case RoomType.Mid:
				rtnobj = currectRoomConfig.GetMapRoom (currectRoomConfig.midFightRoom [roominfor.index],roominfor.lv);
				break;
			case RoomType.Big:
				rtnobj = currectRoomConfig.GetMapRoom (currectRoomConfig.bigFightRoom [roominfor.index],roominfor.lv);
				break;
			case RoomType.Trap:
				rtnobj = currectRoomConfig.GetMapRoom (currectRoomConfig.trapRoom [roominfor.index],roominfor.lv);
				break;
			case RoomType.Chest:
				rtnobj = currectRoomConfig.GetMapRoom (currectRoomConfig.chestRoom [roominfor.index],roominfor.lv);
				break;
			case RoomType.Boss:
				rtnobj = currectRoomConfig.GetMapRoom (currectRoomConfig.bossRoom [roominfor.index],roominfor.lv);
				break;
			case RoomType.Test:
				break;
			case RoomType.Tutorial://教程
				rtnobj = currectRoomConfig.GetMapRoom( currectRoomConfig.tutorialRoom [roominfor.index]);
				break;
			default:
				
				break;
			}
			return rtnobj;
		}

		public int GetRoomLenth (RoomType type)
		{
			// Gives the length of the same arrays GetRoomObj indexes; Test counts as 1 and unknown
			// types as 0.
			int rtn = 0;
			switch (type) {
			case RoomType.Little:
				rtn = currectRoomConfig.smallFightRoom.Length;
				break;
			case RoomType.Mid:
				rtn = currectRoomConfig.midFightRoom.Length;
				break;
			case RoomType.Big:
				rtn = currectRoomConfig.bigFightRoom.Length;
				break;
			case RoomType.Trap:
				rtn = currectRoomConfig.trapRoom.Length;
				break;
			case RoomType.Chest:
				rtn = currectRoomConfig.chestRoom.Length;
				break;
			case RoomType.Boss:
				rtn = currectRoomConfig.bossRoom.Length;
				break;
			case RoomType.Test:
				rtn = 1;
				break;
			case RoomType.Tutorial:
				rtn = currectRoomConfig.tutorialRoom.Length;
				break;
			default:
			
				break;
			}
			return rtn;
		}

		public void ResetLevelConfig ()
		{
			// A saved level of -1 is stored back as 0; try mode uses level 0 without saving it.
			autoLevel = GameManager.GetGameManager ().GetAutoLevel ();
			if (autoLevel == -1) {
				autoLevel = 0;
				GameManager.GetGameManager ().SetAutoLevel (0);
			}
			if (GameManager.GetGameManager ().GetIsTry ()) {
				autoLevel = 0;
			}

			// One group per bossLevel levels, starting at 1 and capped at 3: with bossLevel 9,
			// levels 0..8 give group 1, 9..17 give group 2, and 18 and above give group 3. The
			// configs load directly, so m_group and GameGroup stay unchanged.
			int group = autoLevel / bossLevel + 1;
			if (group > 3) {
				group = 3;
			}
			LoadCubeConfig (group);
			LoadRoomConfig (group);
			MonsterInit (group);
		}

		public int HeadPosIndex {
			get{ return m_headPosIndex; }
			set{ m_headPosIndex = value; }
		}

		public int GameGroup {
			get{ return m_group; }
			// Setting the group reloads cubes, rooms and monsters for it.
			set{ m_group = value;
				LoadCubeConfig (m_group);
				LoadRoomConfig (m_group);
				MonsterInit (m_group);
			}
		}

		public int GameLevel {
			get{ return m_level; }
			set{ m_level = value; }
		}

		public GameMode GameMode {
			get{ return m_gamemode; }
			set{ m_gamemode = value; }
		}

		public int MonsterLevel {
			get{ return m_monsterlv; }
			set{ m_monsterlv = value; }
		}

		public void ResetGame (GameMode mode, int group, int level, int monsterlv)
		{
			MonsterLevel = monsterlv;
			// A new game restores one revive and clears the video flag before switching group.
			ReviveTime = 1;
			PlayVideo = 0;
			GameMode = mode;
			SetGroupLevel (group, level);
		}

		public void ResetMonster(int group,int level , int monsterlv)
		{
			// Like ResetGame, but leaves revive, video and mode state untouched.
			MonsterLevel = monsterlv;
			SetGroupLevel (group, level);
		}

		public void SetGroupLevel (int group, int level)
		{
			GameGroup = group;
			GameLevel = level;
		}

		public void MonsterInit (int group)
		{
			// Wraps group into the number of monster groups, then copies that group's
			// monsterGroupSize prefabs. Example: 20 ids in groups of 5 make 4 groups, so group 5
			// wraps to 1 and takes ids 5..9.
			int tmp = group;
			while (tmp >= MonsterConfig.GetIns ().monsterIdList.Length / MonsterConfig.GetIns ().monsterGroupSize) {
				tmp -=  MonsterConfig.GetIns ().monsterIdList.Length / MonsterConfig.GetIns ().monsterGroupSize;
			}

			int index=tmp* MonsterConfig.GetIns ().monsterGroupSize;
			MonsterList.Clear ();
			for (int i = 0; i < MonsterConfig.GetIns ().monsterGroupSize; i++) {
				MonsterList.Add(MonsterConfig.GetIns ().GetMonster (index + i));
			}
		}

		public void PoorMonster ()
		{
			// Replaces the previous instances with one hidden copy of each prefab in MonsterList.
			for (int i = 0; i < mstpoor.Count; i++) {
				Destroy (mstpoor [i]);
			}
			mstpoor.Clear ();
			for (int i = 0; i < MonsterList.Count; i++) {
				mstpoor.Add (GameObject.Instantiate (MonsterList [i]));
			}

			for (int i = 0; i < mstpoor.Count; i++) {
				mstpoor [i].SetActive (false);
			}
		}

		public int GetActionSize ()
		{
			// Cells per room side: ActionInfor centres its 7..13-cell play areas and wall pictures in 21-cell tiles.
			return 21;
		}

		public GameObject GetMonster (MonsterType monstertype)
		{
			// Low, Poor, Normal, Elite and Boss map to entries 0..4. A type past the end of the
			// list, or any other type, falls back to entry 0, and an empty list gives null.
			switch (monstertype) {
			case MonsterType.Low:
				if (MonsterList.Count > 0) {
						return MonsterList [0];	
				}
				break;
			case MonsterType.Poor:
				if (MonsterList.Count > 1) {
						return MonsterList [1];	
				}
				break;
			case MonsterType.Normal:
				if (MonsterList.Count > 2) {
						return MonsterList [2];	
				}
				break;
			case MonsterType.Elite:
				if (MonsterList.Count > 3) {
						return MonsterList [3];	
				}
				break;
			case MonsterType.Boss:
				if (MonsterList.Count > 4) {
						return MonsterList [4];	
				}
				break;
			default:
				break;
			}
			if (MonsterList.Count > 0) {
					return MonsterList [0];	
			}
			return null;
		}
	}
}
