/*
 * Drives the combat code through whole play scenarios. Each fact builds a fight scene with
 * BuildFight and adds monsters, props or pickups. It feeds input through Host as axes, touches and
 * clicks, advances the scene with Host.Run or Host.Frame, then asserts on life, layers, HUD text,
 * animator states and the objects left in the scene. Spawn and HoldShoot read AutoGameControl's
 * current hero and HUD, so they need BuildFight first. Singletons such as GameManager and
 * AutoMapConfig are read and set directly, so some facts set configuration before BuildFight. Most
 * facts end by asserting Host.Errors is empty.
 */
using System.Collections.Generic;
using AlbeVex.Example;
using UnityEngine;
using Xunit;

namespace AlbeVex.Tests
{
	// The actors: the hero on the joystick, guns, skills, monsters, hazards and loot.
	public class CombatTests : GameTest
	{
		// A fight as a level scene holds it: the floor the actors walk on (a nav-mesh source that the
		// directors' LocalNavMeshBuilder builds), the follow camera, the HUD and the loot root wired into
		// AutoGameControl as the directors do, and the hero brought in by the game's HeroLoader.
		static Hero BuildFight()
		{
			Host.Build(() =>
			{
				GameObject floor = new GameObject("floor");
				// Only the two corner vertices are given, so the mesh spans -40 to 40 on x and z,
				// and -1 to 0 in height.
				floor.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-40, -1, -40), new Vector3(40, 0, 40) } };
				floor.AddComponent<NavMeshSourceTag>();
				floor.AddComponent<LocalNavMeshBuilder>();
				GameObject cam = new GameObject("HeroCamera");
				cam.AddComponent<Camera>();
				AutoGameControl.GetIns().heroCamera = cam.AddComponent<VirtualCamera>();
				Scenes.BuildHud();
				AutoGameControl.GetIns().lootTrans = new GameObject("loottrans").transform;
				Object.Instantiate(Resources.Load<HeroLoader>("prefeb/actor/HeroLoader"), Vector3.zero, new Quaternion());
			});
			// The half second after building lets the loaded hero appear before currectHero is
			// read. A test that reads it at once would get whatever AutoGameControl held before.
			Host.Run(0.5f);
			return AutoGameControl.GetIns().currectHero;
		}

		// A monster brought in as the rooms' monster triggers do: an ObjLoader with the config's
		// monster (index in its groups of five tiers), set on the hero.
		static Monster Spawn(int index, Vector3 pos, RewardType reward)
		{
			GameObject go = new GameObject("monsterLoader");
			go.transform.position = pos;
			ObjLoader loader = go.AddComponent<ObjLoader>();
			// The monster type is the index modulo five, so index 9 gives type 4 and index 3 gives
			// type 3.
			loader.loadinfor = new MonsterLoadInofr { monster = MonsterConfig.GetIns().GetMonster(index), mtype = (MonsterType)(index % 5), rewardtype = reward };
			loader.loadeffect = AutoMapConfig.GetIns().loadmonsterEff;
			loader.effectDelay = 0.7f;
			loader.attackTarget = AutoGameControl.GetIns().currectHero.gameObject;
			// The 1.5 seconds run past the 0.7 second effect delay, so the loader has produced its
			// monster by the time the scene is searched.
			Host.Run(1.5f);
			Monster[] all = Object.FindObjectsOfType<Monster>();
			// The last element of the array is taken as the new monster, so callers rely on
			// FindObjectsOfType listing it last.
			return all[all.Length - 1];
		}

		// A finger held on (or lifted from) the HUD's shoot stick.
		static void HoldShoot(bool hold)
		{
			RectTransform joy = AutoGameControl.GetIns().uigame.virualjoy.GetShootJoy();
			// The touch lands at the centre of the shoot stick's rect, turned into the world point
			// that the touch position is compared against.
			Vector3 p = joy.TransformPoint(joy.rect.center);
			if (hold) Host.SetTouches(new Touch { fingerId = 1, position = p, phase = TouchPhase.Stationary });
			else Host.SetTouches();
		}

		[Fact]
		public void HeroWalksWithTheJoystickTurnsAndTheCameraFollows()
		{
			Hero hero = BuildFight();
			Vector3 cam = AutoGameControl.GetIns().heroCamera.transform.position;
			Host.SetAxis("MoveX", 1);
			Host.Run(1f);
			// The hero pushes MoveX 1 for one second and must cover more than 3 units of x. It
			// must also face along +x within a degree.
			Assert.True(hero.transform.position.x > 3, "hero at " + hero.transform.position);
			Assert.True(Vector3.Angle(hero.transform.forward, Vector3.right) < 1);
			Assert.True(AutoGameControl.GetIns().heroCamera.transform.position.x - cam.x > 2);
			Host.SetAxis("MoveX", 0);
			Host.Run(0.5f);
			// After release the hero gets half a second to settle, then must not move at all in
			// the next half second.
			Vector3 stop = hero.transform.position;
			Host.Run(0.5f);
			Assert.Equal(stop, hero.transform.position);
			Assert.Empty(Host.Errors);
		}

		// Where the screen's bottom-left corner meets the ground.
		static Vector3 ScreenCorner(Camera cam)
		{
			Ray r = cam.ViewportPointToRay(new Vector3(0, 0, 12));
			// The ray is followed until its y reaches the ground plane: t = -origin.y /
			// direction.y. For example, origin.y 10 and direction.y -0.5 give t = 20.
			return r.GetPoint(-r.origin.y / r.direction.y);
		}

		[Fact]
		public void InRoomModeTheCameraStopsWhereTheScreenMeetsTheRoomsEdge()
		{
			Hero hero = BuildFight();
			VirtualCamera cam = AutoGameControl.GetIns().heroCamera;
			cam.camereMoveType = CameraMoveType.Room;
			cam.moveScreenRect = new Rect(0.3f, 0.3f, 0.4f, 0.4f);
			// The room with its 1 of margin runs from -31 to 31 across and from -9 (off screen,
			// in front of the camera) to 53 in depth.
			cam.roomRect = new Rect(-30, -8, 60, 60);
			// Both start at 0 and keep the minimum over 480 frames. They record the farthest left
			// and nearest the screen corner ever got, not where it ended.
			float left = 0, near = 0;
			Host.SetAxis("MoveX", -1);
			for (int i = 0; i < 480; i++)
			{
				Host.Frame();
				left = Mathf.Min(left, ScreenCorner(cam.mycamera).x);
			}
			Host.SetAxis("MoveX", 0);
			Host.SetAxis("MoveY", -1);
			for (int i = 0; i < 480; i++)
			{
				Host.Frame();
				near = Mathf.Min(near, ScreenCorner(cam.mycamera).z);
			}
			Host.SetAxis("MoveY", 0);
			// The hero must go past the room's edge while the corner stays at the margin. This
			// shows the camera stopped rather than followed.
			Assert.True(hero.transform.position.x < -30 && hero.transform.position.z < -25, "hero at " + hero.transform.position);
			Assert.Equal(-31f, left, 2);
			Assert.Equal(-9f, near, 2);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HeroShootsTheNearestMonsterEmptiesTheClipAndReloads()
		{
			Hero hero = BuildFight();
			Monster elite = Spawn(3, new Vector3(7, 0, 0), RewardType.ElitMonster);
			// The elite spawned with index 3 starts at 150 life.
			Assert.Equal(150f, elite.m_currectLife);
			HoldShoot(true);
			Host.Run(1f);
			Assert.True(elite.m_currectLife < 150f);
			Assert.NotEmpty(Object.FindObjectsOfType<UIDamageText>());
			Assert.True(Vector3.Angle(hero.m_lookdir, elite.transform.position - hero.transform.position) < 10);
			// Up to 300 frames are waited for the clip to run dry while the finger is still held.
			for (int i = 0; i < 300 && hero.shootState != ShootState.Reload; i++) Host.Frame();
			Assert.Equal(ShootState.Reload, hero.shootState);
			Assert.Equal("0", hero.heroCanvas.clipsbar.num.text);
			HoldShoot(false);
			// After release, 1.2 seconds bring the gun back to Hold with a full clip of 16.
			Host.Run(1.2f);
			Assert.Equal(ShootState.Hold, hero.shootState);
			Assert.Equal("16", hero.heroCanvas.clipsbar.num.text);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SwapCyclesTheGunsAndALootedGunReplacesTheHeldOne()
		{
			GameManager gm = GameManager.GetGameManager();
			// Two guns are equipped before the fight, so the hero starts holding gun1 at index 0,
			// and one swap moves to index 1.
			gm.SetPlayerEquepWeaponList(new List<Weapon> { new Weapon("gun1", 0, 0, 0, 0, -1), new Weapon("gun2", 0, 0, 0, 1, -1) });
			Hero hero = BuildFight();
			Host.Run(0.5f);
			Assert.Equal("gun1", hero.GetComponentInChildren<GunAttribute>().GunID);
			Host.Click(AutoGameControl.GetIns().uigame.swapBtn.gameObject);
			Host.Run(0.1f);
			Assert.Equal(1, gm.GetPlayerWeaponIndex());
			Assert.Equal("gun2", hero.GetComponentInChildren<GunAttribute>().GunID);

			// The loot is placed one unit from the hero, and the half-second run gives the enter
			// bar time to offer it.
			GameObject loot = Object.Instantiate(RewardConfig.GetIns().gunLoot, new Vector3(1, 0, 0), new Quaternion());
			loot.GetComponent<AutoGunLoot>().weapon = new Weapon("gun4", 0, 0, 0, 2, -1);
			Host.Run(0.5f);
			Host.Click(AutoGameControl.GetIns().uigame.enterBar.gameObject);
			Host.Run(0.1f);
			Assert.Equal("gun4", hero.m_shold.GetComponentInChildren<GunAttribute>().GunID);
			// The looted gun takes the held gun's slot, index 1, so gun2 leaves the list and is
			// left on the ground as the new AutoGunLoot.
			Assert.Equal(new[] { "gun1", "gun4" }, gm.GetPlayerEquepWeaponList().ConvertAll(w => w.gunID));
			AutoGunLoot dropped = Object.FindObjectOfType<AutoGunLoot>();
			Assert.Equal("gun2", dropped.weapon.gunID);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DamageGoesThroughDefenseCritsAndTheHerosDodge()
		{
			Hero hero = BuildFight();
			Monster elite = Spawn(3, new Vector3(20, 0, 0), RewardType.ElitMonster);
			// Defense 2 takes its part of a hit: 10 deals 8, a sure crit (150%) 13.
			elite.BeAttack(new DamageData { damagevalue = 10 });
			// Traced: 150 - 8 = 142. The crit then deals 15 - 2 = 13, so 142 - 13 = 129.
			Assert.Equal(142f, elite.m_currectLife);
			GameObject shot = new GameObject("shot");
			AttackBase ab = shot.AddComponent<AttackBase>();
			ab.shooterDamage = 10;
			ab.cri = 100;
			ab.cridmg = 150;
			// With cri at 100 the crit roll cannot fail, so isCrit is asserted rather than left to
			// chance.
			DamageData crit = ab.GetDamageData();
			Assert.True(crit.isCrit);
			elite.BeAttack(crit);
			Assert.Equal(129f, elite.m_currectLife);
			// Hero: defense 2 from its level; with the dodge talent (config index 4) at 100% every hit misses.
			hero.BeAttack(new DamageData { damagevalue = 12 });
			// 12 less the hero's defense 2 is 10, so life goes from 100 to 90.
			Assert.Equal(90f, hero.m_currectLife);
			// Once the attribute at index 4 is set, the same 12-point hit is marked isMiss on the
			// DamageData passed in, and life stays 90.
			GameManager.GetGameManager().SetAttributeLevel(4, 50);
			DamageData miss = new DamageData { damagevalue = 12 };
			hero.BeAttack(miss);
			Assert.True(miss.isMiss);
			Assert.Equal(90f, hero.m_currectLife);
		}

		[Fact]
		public void HeroDiesIsOfferedAReviveAndComesBackShielded()
		{
			AutoMapConfig.GetIns().ReviveTime = 1;
			Hero hero = BuildFight();
			hero.BeAttack(new DamageData { damagevalue = 50 });
			// 50 less defense 2 is 48, so 100 - 48 = 52.
			Assert.Equal(52f, hero.m_currectLife);
			hero.BeAttack(new DamageData { damagevalue = 500 });
			Assert.True(hero.isDead);
			Assert.False(hero.gameObject.activeSelf);
			Host.Run(2.5f);
			// While the revive is offered, the time scale is 0. Clicking GemRevive costs 10 gems,
			// uses the one revive set above, and restores the time scale to 1.
			Assert.Equal(0f, Time.timeScale);
			int gems = GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem);
			Host.Click(GameObject.Find("GemRevive"));
			Host.Run(0.5f);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(gems - 10, GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem));
			Assert.Equal(0, AutoMapConfig.GetIns().ReviveTime);
			Assert.False(hero.isDead);
			Assert.True(hero.gameObject.activeSelf);
			Assert.Equal(100f, hero.m_currectLife);
			// The revived hero sits on Vir_hero for a time and is back on Hero two seconds later.
			Assert.Equal(LayerMask.NameToLayer("Vir_hero"), hero.gameObject.layer);
			Host.Run(2f);
			Assert.Equal(LayerMask.NameToLayer("Hero"), hero.gameObject.layer);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HeroCannotDieInTheTutorialAndWithoutRevivesTheRunFails()
		{
			AutoMapConfig.GetIns().ResetGame(GameMode.Tutorial, 0, 0, 0);
			Hero hero = BuildFight();
			hero.BeAttack(new DamageData { damagevalue = 500 });
			// In Tutorial mode the 500-point hit leaves the hero at 1 life instead of killing it.
			Assert.Equal(1f, hero.m_currectLife);
			Assert.False(hero.isDead);

			AutoMapConfig.GetIns().ResetGame(GameMode.Level, 0, 0, 0);
			// Switching to Level mode with no revives left means death brings the failed-level
			// screen, and the time scale is still 1 after 2.5 seconds.
			AutoMapConfig.GetIns().ReviveTime = 0;
			hero.BeAttack(new DamageData { damagevalue = 500 });
			Assert.True(hero.isDead);
			Host.Run(2.5f);
			Assert.Equal(1f, Time.timeScale);
			Assert.NotNull(AutoGameControl.GetIns().uigame.GetTopUI().GetComponent<UIFaildedLevel>());
		}

		[Fact]
		public void EnergyPickupsFlyToTheHeroAndLevelTheHalo()
		{
			Hero hero = BuildFight();
			HeroHalo halo = hero.GetComponentInChildren<HeroHalo>();
			for (int i = 0; i < 6; i++)
				Object.Instantiate(RewardConfig.GetIns().gunEnergy, new Vector3(0.5f, 0, 0), new Quaternion());
			Host.Run(3f);
			Assert.Empty(Object.FindObjectsOfType<GunEnergy>());
			Assert.Equal(1, halo.GetEnergyLevel());
			Assert.True(halo.powerBar[1].activeSelf);
			Assert.False(halo.powerBar[2].activeSelf);
		}

		[Fact]
		public void AKilledMonsterDropsLootThatFliesToTheHeroAndIsSaved()
		{
			Hero hero = BuildFight();
			GameManager gm = GameManager.GetGameManager();
			int gold = gm.GetCurrencyByType(CurrencyType.Gold);
			int exp = gm.GetPlayerExp();
			Monster low = Spawn(0, new Vector3(6, 0, 0), RewardType.NormalMonster);
			Vector3 deadPos = low.transform.position;
			HoldShoot(true);
			// deadPos is stored before each frame, so once the monster is destroyed it still holds
			// the last place the monster stood.
			for (int i = 0; i < 600 && low != null; i++)
			{
				deadPos = low.transform.position;
				Host.Frame();
			}
			HoldShoot(false);
			Assert.True(low == null);
			Assert.NotEmpty(Object.FindObjectsOfType<DeadAnim>());
			// Level 0 normal monster: 2 gold in two pickups, 2 exp in one, sometimes a life pickup.
			Assert.InRange(Object.FindObjectsOfType<AutoReward>().Length, 3, 4);
			// The hero walks over to the drop; gold and exp come to it and are kept.
			Vector3 way = deadPos - hero.transform.position;
			way.y = 0;
			Host.SetAxis("MoveX", way.normalized.x);
			Host.SetAxis("MoveY", way.normalized.z);
			// Walking for distance / 5 seconds assumes a move speed of 5, the value the belt test
			// reads for the hero's Move attribute.
			Host.Run(way.magnitude / 5f);
			Host.SetAxis("MoveX", 0);
			Host.SetAxis("MoveY", 0);
			Host.Run(2f);
			Assert.Empty(Object.FindObjectsOfType<AutoReward>());
			Assert.Equal(gold + 2, gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.Equal(exp + 2, gm.GetPlayerExp());
			Assert.Equal("" + (gold + 2), AutoGameControl.GetIns().uigame.goldtext.text);
			// Clearing the static instance and asking GetGameManager again means the asserted gold
			// must come from the next instance, not the one used above.
			GameManager.g_gameManager = null;
			Assert.Equal(gold + 2, GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gold));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ACollectedPickupShowsItsLabelOnTheHud()
		{
			BuildFight();
			AutoReward gold = Object.Instantiate(RewardConfig.GetIns().lootGold, new Vector3(1, 0, 0), new Quaternion()).GetComponent<AutoReward>();
			gold.SetRewardData(ItemType.Gold, 7);
			// The loop waits up to 120 frames for the pickup to be collected and destroyed. The
			// extra frame lets the HUD label appear before it is checked.
			for (int i = 0; i < 120 && gold != null; i++) Host.Frame();
			Host.Frame();
			UIAddItem label = AutoGameControl.GetIns().uigame.collectItem.GetComponentInChildren<UIAddItem>();
			Assert.True(label != null && label.gameObject.activeInHierarchy);
			Assert.Equal("+7", label.valuetext.text);
		}

		[Fact]
		public void ARoomChestSpillsItsEnergyWhenTheHeroTouchesIt()
		{
			Hero hero = BuildFight();
			GameObject chest = Object.Instantiate(Resources.Load<GameObject>("prefeb/loot/EnergyChest"), new Vector3(0.5f, 0, 0), new Quaternion());
			// The chest must be gone within 30 frames of touching the hero, leaving three energy
			// pickups that are collected within 3 seconds.
			for (int i = 0; i < 30 && chest != null; i++) Host.Frame();
			Assert.True(chest == null);
			Assert.Equal(3, Object.FindObjectsOfType<GunEnergy>().Length);
			Host.Run(3f);
			Assert.Empty(Object.FindObjectsOfType<GunEnergy>());
		}

		static bool InState(Monster m, params string[] states)
		{
			foreach (string st in states)
				if (m.m_animator.GetCurrentAnimatorStateInfo(0).IsName(st)) return true;
			return false;
		}

		[Fact]
		public void MonstersLandChaseCircleAndHitTheHero()
		{
			Hero hero = BuildFight();
			Monster low = Spawn(0, new Vector3(10, 0, 0), RewardType.NormalMonster);
			Assert.Equal(hero.gameObject, low.GetComponent<AIbase>().target);
			Assert.False(low.isboss);
			Host.Run(0.5f);
			// Half a second after spawning, the monster must be on the ground at y 0 with its x
			// scale at 1.
			Assert.Equal(0f, low.transform.position.y, 3);
			Assert.Equal(1f, low.transform.localScale.x, 3);
			Assert.True(InState(low, "show", "follow"));
			Host.Run(3f);
			Assert.True((low.transform.position - hero.transform.position).magnitude < 3f, "monster at " + low.transform.position);
			bool circled = false, attacked = false;
			// Each flag sticks once set, so the loop ends as soon as both a round state and an
			// attack state have been seen, or after 600 frames.
			for (int i = 0; i < 600 && !(circled && attacked); i++)
			{
				Host.Frame();
				circled |= InState(low, "round");
				attacked |= InState(low, "attack", "combolattack");
			}
			Assert.True(circled && attacked);
			Host.Run(1f);
			Assert.True(hero.m_currectLife < 100f);
			// A hit shows the monster's life bar on the HUD.
			low.BeAttack(new DamageData { damagevalue = 10 });
			Assert.NotEmpty(Object.FindObjectsOfType<UIAttackLifeBar>());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ARangedMonsterKeepsItsDistanceAndShoots()
		{
			Hero hero = BuildFight();
			Monster shooter = Spawn(2, new Vector3(14, 0, 0), RewardType.NormalMonster);
			// Index 2 gives a monster on the FlyMonster layer.
			Assert.Equal(LayerMask.NameToLayer("FlyMonster"), shooter.gameObject.layer);
			bool shot = false;
			for (int i = 0; i < 600 && !shot; i++)
			{
				Host.Frame();
				// A shot counts once any AttackBase in the scene names this monster as its
				// shooter.
				foreach (AttackBase ab in Object.FindObjectsOfType<AttackBase>())
					shot |= ab.shooter == shooter.gameObject;
			}
			Assert.True(shot);
			float dis = (shooter.transform.position - hero.transform.position).magnitude;
			Assert.True(dis > 3f && dis < 9f, "distance " + dis);
			Host.Run(3f);
			Assert.True(hero.m_currectLife < 100f);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheBossFillsTheBossBarAndChangesPhaseWithItsLife()
		{
			Hero hero = BuildFight();
			Monster boss = Spawn(4, new Vector3(12, 0, 0), RewardType.BossMonster);
			UIBossLifeBar bar = AutoGameControl.GetIns().uigame.bosslifeBar;
			Assert.True(boss.isboss);
			Assert.True(bar.gameObject.activeSelf);
			Assert.Equal(600f, boss.m_currectLife);
			boss.BeAttack(new DamageData { damagevalue = 303 });
			// 303 less the boss's defense 3 deals 300, so 600 - 300 = 300 life and the bar fills
			// 300 / 600 = 0.5.
			Assert.Equal(0.5f, bar.greenBar.fillAmount);
			// Entering a new phase the boss is untouchable for a second.
			Host.Frame();
			boss.BeAttack(new DamageData { damagevalue = 103 });
			Assert.Equal(300f, boss.m_currectLife);
			Host.Run(1.5f);
			boss.BeAttack(new DamageData { damagevalue = 203 });
			// The 103-point hit inside the untouchable second leaves life at 300. After it, 203
			// deals 200, so 300 - 200 = 100.
			Assert.Equal(100f, boss.m_currectLife);
			Host.Run(1.5f);
			Assert.NotEmpty(Object.FindObjectsOfType<OrbitBase>());
			bool third = false;
			for (int i = 0; i < 1200 && !third; i++)
			{
				Host.Frame();
				third = InState(boss, "chongjibo");
			}
			Assert.True(third);
			// Made new again (as on waking), the boss is back in its first phase: its third attack is attack3.
			boss.InitData();
			boss.GetComponent<AIbase>().InitData();
			string[] thirds = { "attack3", "lazer", "chongjibo" };
			string next = null;
			bool left = false;
			for (int i = 0; i < 1500 && next == null; i++)
			{
				Host.Frame();
				left |= InState(boss, "normal1");
				if (left) next = System.Array.Find(thirds, a => InState(boss, a));
			}
			Assert.Equal("attack3", next);
			boss.BeAttack(new DamageData { damagevalue = 1000 });
			Host.Run(0.5f);
			Assert.False(bar.gameObject.activeSelf);
			Assert.NotNull(Object.FindObjectOfType<AutoGunLoot>());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DashUsesItsChargesAndTheyComeBackAfterTheCooldown()
		{
			Hero hero = BuildFight();
			UISkillBar dash = AutoGameControl.GetIns().uigame.skillBar1;
			// The dash starts with 2 charges.
			Assert.Equal("2", dash.num.text);
			Host.Click(dash.gameObject);
			Host.Run(0.1f);
			Assert.True(hero.aftereff._OpenAfterImage);
			Host.Run(0.5f);
			Assert.False(hero.aftereff._OpenAfterImage);
			Assert.True(hero.transform.position.z > 3f, "hero at " + hero.transform.position);
			// Timeline: first dash at 0 s, second at 0.6 s, the refused third at 1.2 s. The check
			// at 3.3 s is past the 3 second cooldown, so one charge is back.
			Host.Click(dash.gameObject);
			Host.Run(0.6f);
			Assert.Equal("0", dash.num.text);
			// No charge left: nothing happens until the cooldown (3 s from the first use) gives one back.
			Vector3 pos = hero.transform.position;
			Host.Click(dash.gameObject);
			Host.Run(0.6f);
			Assert.Equal(pos, hero.transform.position);
			Assert.Equal("0", dash.num.text);
			Host.Run(1.5f);
			Assert.Equal("1", dash.num.text);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheShieldTakesTheHitsWhileTheHeroIsOffTheHeroLayer()
		{
			Hero hero = BuildFight();
			Monster shooter = Spawn(2, new Vector3(7, 0, 0), RewardType.NormalMonster);
			Host.Click(AutoGameControl.GetIns().uigame.skillbar2.gameObject);
			Host.Frame();
			HeroShield shield = Object.FindObjectOfType<HeroShield>();
			// The shield starts at 50 life. The hero moves to Vir_hero and skillbar2's count drops
			// to 0.
			Assert.Equal(50f, shield.m_currectLife);
			Assert.Equal(LayerMask.NameToLayer("Vir_hero"), hero.gameObject.layer);
			Assert.Equal("0", AutoGameControl.GetIns().uigame.skillbar2.num.text);
			// Up to 290 frames are waited for the ranged monster's first hit on the shield. The
			// hero's life must stay 100.
			for (int i = 0; i < 290 && shield.m_currectLife == 50f; i++) Host.Frame();
			Assert.True(shield.m_currectLife < 50f);
			Assert.Equal(100f, hero.m_currectLife);
			Host.Run(5f);
			Assert.True(shield == null);
			Assert.Equal(LayerMask.NameToLayer("Hero"), hero.gameObject.layer);
		}

		[Fact]
		public void RageBuffsForItsTimeHealRestoresAndATinGivesItsBuff()
		{
			GameManager.GetGameManager().SetPlayerEquepWeaponList(new List<Weapon> { new Weapon("gun1", 0, 0, 0, 2, 1) });
			Hero hero = BuildFight();
			UIGamePlay ui = AutoGameControl.GetIns().uigame;
			float attack = hero.GetActorAttribute(BuffType.Attack);
			Host.Click(ui.skillbar2.gameObject);
			Host.Frame();
			// Rage multiplies attack by 1.5 for about 5 seconds; after 5.2 seconds it is back to
			// the base value.
			Assert.Equal(attack * 1.5f, hero.GetActorAttribute(BuffType.Attack), 3);
			Host.Run(5.2f);
			Assert.Equal(attack, hero.GetActorAttribute(BuffType.Attack), 3);

			hero.BeAttack(new DamageData { damagevalue = 52 });
			// 52 less defense 2 is 50, so life is 50, and the heal on skillbar3 raises it by 30 to
			// 80.
			Assert.Equal(50f, hero.m_currectLife);
			Host.Click(ui.skillbar3.gameObject);
			Host.Frame();
			Assert.Equal(80f, hero.m_currectLife);

			GameObject tin = Object.Instantiate(Resources.Load<GameObject>("prefeb/loot/BuffTin"), new Vector3(0.5f, 0, 0), new Quaternion());
			Host.Run(0.2f);
			Assert.True(tin == null);
			Assert.Equal(attack * 1.5f, hero.GetActorAttribute(BuffType.Attack), 3);
			// A buff given again under its id while it lasts keeps its one effect, which ends with it.
			Host.Run(5.2f);
			int sid = GameManager.GetGameManager().GetInsID();
			GameObject eff = Resources.Load<GameObject>("prefeb/effect/HitEffect");
			// Both buffs share one instance id. After 1.2 seconds, no HitEffect clone may remain
			// under the hero.
			hero.AddActorBuff(new ActorBuff { buffsid = sid, buffType = BuffType.Move, addtype = AddType.Mul, value = 1, buffTime = 1, effect = eff });
			hero.AddActorBuff(new ActorBuff { buffsid = sid, buffType = BuffType.Move, addtype = AddType.Mul, value = 1, buffTime = 1, effect = eff });
			Host.Run(1.2f);
			Assert.Null(hero.transform.Find("HitEffect(Clone)"));
			Assert.Empty(Host.Errors);
		}

		static GameObject Place(string prefab, Vector3 pos)
		{
			return Object.Instantiate(Resources.Load<GameObject>("prefeb/effect/" + prefab), pos, new Quaternion());
		}

		[Fact]
		public void TrapsHurtTheHeroStandingInThem()
		{
			Hero hero = BuildFight();
			// Poison floor: a tenth of the life on stepping in and every second after, defense included.
			GameObject floor = Place("PoisonFloor", Vector3.zero);
			Host.Run(1.5f);
			// Within 1.5 seconds, the ticks on entry and at one second take life from 100 to 80.
			// Destroying the floor stops further loss.
			Assert.Equal(80f, hero.m_currectLife);
			Object.Destroy(floor);
			Host.Run(1f);
			Assert.Equal(80f, hero.m_currectLife);
			// A flame thrower behind the hero, aimed at it.
			GameObject flame = Place("FlameThrower", new Vector3(0, 0, -2));
			Host.Run(0.5f);
			float life = hero.m_currectLife;
			Assert.True(life < 80f);
			Object.Destroy(flame);
			// A laser across the hero.
			Place("LaserTrap", Vector3.zero);
			Host.Run(0.5f);
			Assert.True(hero.m_currectLife < life);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BeltsPushAndIceSlowsTheHero()
		{
			Hero hero = BuildFight();
			GameObject belt = Place("Conveyor", Vector3.zero);
			Host.Run(1f);
			// With no input, the belt must carry the hero past x -1 within one second.
			Assert.True(hero.transform.position.x < -1f, "hero at " + hero.transform.position);
			Object.Destroy(belt);
			Host.Run(0.1f);
			Place("IceFloor", hero.transform.position);
			Host.Run(0.1f);
			// The ice halves Move from 5 to 2.5. Walking off for 1.5 seconds brings it back to 5.
			Assert.Equal(2.5f, hero.GetActorAttribute(BuffType.Move));
			Host.SetAxis("MoveY", 1);
			Host.Run(1.5f);
			Host.SetAxis("MoveY", 0);
			Host.Run(0.1f);
			Assert.Equal(5f, hero.GetActorAttribute(BuffType.Move));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PropsBreakAndTheKegBlastsEverythingInRange()
		{
			Hero hero = BuildFight();
			GameObject barrel = Place("Barrel", new Vector3(-2, 0, 0));
			GameObject cannon = Place("FlowerCannon", new Vector3(0, 0, 6));
			GameObject crate = Place("BreakCube", new Vector3(0, 0, -6));
			GameObject keg = Place("ExplosiveObj", new Vector3(-1, 0, 1));
			Host.Frame();
			cannon.SendMessage("BeAttack", new DamageData { damagevalue = 31 });
			crate.SendMessage("BeAttack", new DamageData { damagevalue = 30 });
			// Breaking the cannon and the crate raises LocalNavMeshBuilder.updateWeight to 1. The
			// next frame destroys them.
			Assert.Equal(1, LocalNavMeshBuilder.updateWeight);
			Host.Frame();
			Assert.True(cannon == null && crate == null);
			// A keg hit shows its ring, then hurts the hero (half its life) and bursts the barrel.
			keg.SendMessage("BeAttack", new DamageData { damagevalue = 5 });
			Host.Frame();
			Assert.NotNull(Object.FindObjectOfType<CirclePlane>());
			Assert.Equal(100f, hero.m_currectLife);
			Assert.True(barrel != null);
			// The ring shows first with no damage done. After 1.2 seconds, the keg and the barrel
			// are gone and the hero has 50 life.
			Host.Run(1.2f);
			Assert.True(keg == null && barrel == null);
			Assert.Null(Object.FindObjectOfType<CirclePlane>());
			Assert.Equal(50f, hero.m_currectLife);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheMechBossPlaysThreeNormalAttacksThenASkillOneByPhase()
		{
			Hero hero = BuildFight();
			hero.SetWudiAdd();
			Monster mech = Spawn(9, new Vector3(8, 0, 0), RewardType.BossMonster);
			Assert.IsType<MechAI>(mech.GetComponent<AIbase>());
			string[] attacks = { "normalAttack1", "normalAttack2", "normalAttack3", "attack1", "attack2", "attack3", "attack4" };
			List<string> played = new List<string>();
			string last = null;
			// played records each change of attack state. After the fourth, a 303-point hit at
			// full life takes the mech to half.
			for (int i = 0; i < 2400 && played.Count < 6; i++)
			{
				Host.Frame();
				string now = System.Array.Find(attacks, a => InState(mech, a));
				if (now != null && now != last) played.Add(now);
				last = now;
				if (played.Count == 4 && mech.m_currectLife == 600f)
					mech.BeAttack(new DamageData { damagevalue = 303 });
			}
			Assert.Equal(new[] { "normalAttack1", "normalAttack1", "normalAttack1" }, played.GetRange(0, 3));
			Assert.Contains(played[3], new[] { "attack1", "attack4" });
			// Half its life gone: phase 1 opens with its skill attack, then its normal attacks change.
			Assert.Equal(new[] { "attack2", "normalAttack2" }, played.GetRange(4, 2));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AMonsterOfBossWeightIsTheBossAndPaysTheBossReward()
		{
			// The challenge's boss room: its wave's monster is told a boss by its weight alone.
			GameManager.GetGameManager().SetTutoriolStep(13);
			// The challenge is set before the scene loads, and the scene is polled every 0.05
			// seconds, up to 400 times (20 seconds), for its first monster.
			AutoMapConfig.GetIns().ResetGame(GameMode.Challenge, 0, 9, 9);
			UnityEngine.SceneManagement.SceneManager.LoadScene("group0");
			Monster boss = null;
			for (int i = 0; i < 400 && boss == null; i++)
			{
				Host.Run(0.05f);
				boss = Object.FindObjectOfType<Monster>();
			}
			Assert.True(boss.isboss);
			Assert.True(AutoGameControl.GetIns().uigame.bosslifeBar.gameObject.activeSelf);
			boss.BeAttack(new DamageData { damagevalue = 1000000 });
			Host.Run(0.5f);
			Assert.NotNull(Object.FindObjectOfType<AutoGunLoot>());
		}
	}
}
