using System.Collections.Generic;
using AlbeVex.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace AlbeVex.Tests
{
	// The data layer: saved progress, scene changes through the Loading scene, config look-ups, sound.
	public class DataTests : GameTest
	{
		[Fact]
		public void SavedProgressRoundTripsThroughPlayerPrefs()
		{
			GameManager gm = GameManager.GetGameManager();
			gm.AddCurrencyByType(CurrencyType.Gold, -888888800);
			gm.AddCurrencyByType(CurrencyType.Gold, 12);
			gm.SetPlayerLevel(3);
			gm.SetPlayerExp(40);
			gm.SetHeroLevel("Actor_boy", 4);
			gm.SetHeroExp("Actor_boy", 30);
			gm.SetClearSection(1);
			gm.SetClearLevel(1, 3);
			gm.SetLevelStars(1, 2, 7);
			gm.SetTutoriolStep(2);
			gm.SetSettingFlag(SettingType.Music, 1);
			List<Weapon> equep = new List<Weapon> { new Weapon("gun2", 3, 2, 1, 1, -1), new Weapon("gun1", 1, 0, 0, 0, 2) };
			gm.SetPlayerEquepWeaponList(equep);
			gm.SetPlayerWeaponList(new List<Weapon> { new Weapon("gun3", 5, 4, 2, 3, 0) });

			// A new session: a fresh GameManager reads what was saved and starts on the cleared section.
			GameManager.g_gameManager = null;
			gm = GameManager.GetGameManager();
			Assert.Equal(100, gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.Equal(new[] { 1, 3 }, new[] { gm.GetChooseSection(), gm.GetChooseLevel() });
			Assert.Equal(new[] { 7, 0 }, new[] { gm.GetLevelStars(1, 2), gm.GetLevelStars(1, 3) });
			Assert.Equal(new[] { 3, 40, 220 }, new[] { gm.GetPlayerLevel(), gm.GetPlayerExp(), ActorAttributeConfig.GetIns().GetPlayerExp() });
			Assert.Equal(new[] { 4, 30 }, new[] { gm.GetHeroLevel("Actor_boy"), gm.GetHeroExp("Actor_boy") });
			Assert.Equal(2, gm.GetTutoriolStep());
			Assert.Equal(1, gm.GetSettingFlag(SettingType.Music));
			Assert.Equal(equep, gm.GetPlayerEquepWeaponList());
			Assert.Equal(new Weapon("gun3", 5, 4, 2, 3, 0), Assert.Single(gm.GetPlayerWeaponList()));
			Assert.Equal(2, gm.GetPlayerWeaponMaxLevel());
		}

		[Fact]
		public void FreshProgressHasTheCodesDefaultsAndClampsCurrencyAtZero()
		{
			GameManager gm = GameManager.GetGameManager();
			Assert.Equal(888888888, gm.GetCurrencyByType(CurrencyType.Gem));
			gm.AddCurrencyByType(CurrencyType.Gem, -999999999);
			Assert.Equal(0, gm.GetCurrencyByType(CurrencyType.Gem));

			// Level 1 needs the first exp entry; past the table the last entry repeats.
			Assert.Equal(new[] { 1, 0, 100 }, new[] { gm.GetPlayerLevel(), gm.GetPlayerExp(), ActorAttributeConfig.GetIns().GetPlayerExp() });
			gm.SetPlayerLevel(99);
			Assert.Equal(1200, ActorAttributeConfig.GetIns().GetPlayerExp());
			Assert.Equal(1, gm.GetHeroLevel("Actor_girl"));

			// Quality defaults to 2; the shoot stick to 0 (auto-aim), as there is no remote value.
			Assert.Equal(new[] { 0, 0, 2, 0 }, new[] { gm.GetSettingFlag(SettingType.Music), gm.GetSettingFlag(SettingType.Sound),
				gm.GetSettingFlag(SettingType.Quelity), gm.GetSettingFlag(SettingType.ShootJoy) });

			// Nothing usable saved: the equipped list holds one "gun1", the only gun owned from the start.
			gm.SetPlayerEquepWeaponList(new List<Weapon>());
			Assert.Equal(new Weapon("gun1", 0, 0, 0, 0, -1), Assert.Single(gm.GetPlayerEquepWeaponList()));
			Assert.Equal(new[] { 1, 0 }, new[] { gm.GetGunTypeState("gun1"), gm.GetGunTypeState("gun2") });
			Assert.Equal("gun1", gm.GetHeroChooseGun("Actor_boy"));
		}

		[Fact]
		public void SceneChangeGoesThroughLoadingAndKeepsTheSingletons()
		{
			// A bare "archor" for as long as the map part registers none (its builder replaces this one).
			Host.Reset();
			Host.AddScene("archor", () => new GameObject("archor"));
			Scenes.Register();
			AutoMapConfig map = AutoMapConfig.GetIns();
			SdkManager sdk = SdkManager.GetIns();
			GameSound sound = GameSound.GetIns();
			GameObject sceneObj = new GameObject("scene object");
			GameManager gm = GameManager.GetGameManager();

			gm.gotoNextScene("archor");
			gm.gotoNextScene("StartScene");
			Host.Frame();
			Assert.Equal(Scenes.Loading, SceneManager.GetActiveScene().name);
			Assert.True(sceneObj == null);
			Assert.Equal("archor", gm.getGotoScene());

			Host.Run(0.1f, 0.02f);
			Assert.Equal("archor", SceneManager.GetActiveScene().name);
			Assert.True(map != null && sdk != null && sound != null);
			Assert.Same(map, AutoMapConfig.GetIns());
			Assert.Same(sdk, SdkManager.GetIns());
			Assert.Same(sound, GameSound.GetIns());

			// The load has ended, so the next change is taken again.
			gm.gotoNextScene(Scenes.Loading);
			Host.Frame();
			Assert.Equal(Scenes.Loading, gm.getGotoScene());
		}

		[Fact]
		public void ConfigLookUpsGiveTheTablesValues()
		{
			GameObject label = new GameObject("label");
			label.SetActive(false);
			label.AddComponent<Text>();
			label.AddComponent<UIText>().textid = 356;
			label.SetActive(true);
			Assert.Equal("Not enough gold", label.GetComponent<Text>().text);
			Assert.Equal("Clear within 120 seconds", TargetConfig.GetIns().GetTargetStrByType(TargetType.Time, 120));
			Assert.Equal("Finish with over 60% life", TargetConfig.GetIns().GetTargetStrByType(TargetType.Life, 0.6f));
			Assert.Equal("Pistol", TextConfig.GetIns().GetText("Pistol"));

			// Weapons: the tier is the highest one unlocked at baseLevel+gunLevel, each star 25% up its range.
			Assert.Equal(10f, new Weapon("gun1", 0, 0, 0, 0, -1).Attack);
			Assert.Equal(22f, new Weapon("gun2", 2, 4, 1, 0, -1).Attack);
			Assert.Equal(35f, new Weapon("gun2", 6, 2, 2, 0, -1).Attack);
			Assert.Equal(4000, ActorAttributeConfig.GetIns().GetWeaponData(50).goldprice);

			// Monsters grow 20% per monster level from their tier's level-0 stats.
			MonsterAttribute boss = ActorAttributeConfig.GetIns().GetMonsterAttr((int)MonsterType.Boss, 5);
			Assert.Equal(new[] { 40f, 1200f, 6f }, new[] { boss.attack, boss.hp, boss.def });

			// Talents: each saved level adds the talent's value to its stat.
			GameManager.GetGameManager().SetAttributeLevel(0, 3);
			GameManager.GetGameManager().SetAttributeLevel(8, 1);
			Assert.Equal(6f, AttributeConfig.GetIns().GetAttributeByType(AttributeType.ATK));
			Assert.Equal(3, GameManager.GetGameManager().GetPlayerEquepMaxNumber());
			AttriButeData cri = AttributeConfig.GetIns().GetAttributeByIndex(2, 3);
			Assert.Equal("+6%", cri.ValueDes);
			Assert.Equal(AttributeType.CIR, AttributeConfig.GetIns().attritype[cri.index]);

			// Lottery: the day's first draws are free, then the price grows with level and draws.
			Assert.Equal(-1, GameManager.GetGameManager().GetLotteryTime());
			Assert.Equal(0, ActorAttributeConfig.GetIns().GetLotteryPrice(4, GameManager.GetGameManager().GetLotteryTime()));
			GameManager.GetGameManager().AddLotteryTime();
			GameManager.GetGameManager().AddLotteryTime();
			Assert.Equal(40, ActorAttributeConfig.GetIns().GetLotteryPrice(4, GameManager.GetGameManager().GetLotteryTime()));

			// Challenge: every round of roundLenth levels has a gold and a gem reward.
			ChallengeConfig ch = ChallengeConfig.GetIns();
			Assert.Equal(50, ch.maxRound * ch.roundLenth);
			Assert.True(ch.goldRewardlist.Length >= ch.maxRound && ch.gemRewardlist.Length >= ch.maxRound);
			Assert.Equal(new[] { 3000, 30 }, new[] { ch.goldRewardlist[2], ch.gemRewardlist[2] });
		}

		[Fact]
		public void MapConfigPicksTheRoomGroupFromTheSavedLevel()
		{
			AutoMapConfig map = AutoMapConfig.GetIns();
			GameManager gm = GameManager.GetGameManager();
			// Nothing saved: level 0 is saved back; every bossLevel (9) levels the group goes up, capped at 3.
			map.ResetLevelConfig();
			Assert.Equal(0, gm.GetAutoLevel());
			Assert.Equal("group1", map.currectRoomConfig.sceneName);
			gm.SetAutoLevel(9);
			map.ResetLevelConfig();
			Assert.Equal("group2", map.currectRoomConfig.sceneName);
			gm.SetAutoLevel(30);
			map.ResetLevelConfig();
			Assert.Equal("group3", map.currectRoomConfig.sceneName);
			gm.SetIsTry(true);
			map.ResetLevelConfig();
			Assert.Equal("group1", map.currectRoomConfig.sceneName);

			// A challenge run of group 4 plays in that group's scene with one revive.
			map.ReviveTime = 0;
			map.ResetGame(GameMode.Challenge, 4, 40, 40);
			Assert.Equal("group4", map.currectRoomConfig.sceneName);
			Assert.Equal(new[] { 4, 40, 40, 1 }, new[] { map.GameGroup, map.GameLevel, map.MonsterLevel, map.ReviveTime });
			Assert.Equal(MonsterConfig.GetIns().monsterGroupSize, map.MonsterList.Count);
		}

		[Fact]
		public void GameSoundPlaysMusicAndUiSoundsAndTheSettingsSilenceThem()
		{
			GameSound gs = GameSound.GetIns();
			gs.PlayMusic(gs.groupbgm[AutoMapConfig.GetIns().GameGroup]);
			gs.PlaySound(SoundDef.Btn_click);
			Assert.Equal("bgm_group0", gs.m_gameBgm.clip.name);
			Assert.True(gs.m_gameBgm.isPlaying && gs.m_gameBgm.loop);
			Assert.Equal("btn_click", Assert.Single(gs.m_gameUISound.played).name);
			Assert.Equal(1f, gs.m_gameBgm.volume);

			gs.StopMusic(0.5f);
			Host.Run(0.6f, 0.05f);
			Assert.False(gs.m_gameBgm.isPlaying);
			Assert.Equal(1f, gs.m_gameBgm.pitch);

			GameManager.GetGameManager().SetSettingFlag(SettingType.Music, 1);
			GameManager.GetGameManager().SetSettingFlag(SettingType.Sound, 1);
			gs.SetMusicState();
			gs.SetSoundState();
			Assert.Equal(0f, gs.m_gameBgm.volume);
			Assert.Equal(0f, gs.m_gameUISound.volume);

			// A new session starts with the saved settings.
			Host.Reset();
			GameManager.g_gameManager = null;
			GameManager.GetGameManager().SetSettingFlag(SettingType.Music, 1);
			gs = GameSound.GetIns();
			Assert.Equal(0f, gs.m_gameBgm.volume);
			Assert.Equal(1f, gs.m_gameUISound.volume);
		}
	}
}
