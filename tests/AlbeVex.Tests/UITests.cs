/*
 * Drives the game's menus and HUD panels through a shared harness and checks the state they leave
 * in the GameManager singleton and on screen. Each test first sets whatever progress it needs on
 * GameManager, then builds its scene: a bare play HUD (BuildPlay), the home base (OpenBase) or the
 * lobby (OpenLobby). It then taps objects by name or by path, lets the game run for a given time,
 * and asserts on currencies, progress, active flags and texts. Most tests end with NoExceptions,
 * which scans the errors the harness collected during the run. The helpers wait after each tap so
 * that panels and tweens have settled before anything is read.
 */
using System.Linq;
using AlbeVex.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace AlbeVex.Tests
{
	// The UI: title screen, lobby pages, shops and upgrades, and the in-game HUD with its panels.
	public class UITests : GameTest
	{
		/// <summary>
		/// Looks up an object by its global name and fails with that name if the lookup finds
		/// nothing. Unity's GameObject.Find skips inactive objects, so a hidden button fails here
		/// the same way a missing one does.
		/// </summary>
		static GameObject Find(string name)
		{
			GameObject go = GameObject.Find(name);
			Assert.True(go != null, "no active object " + name);
			return go;
		}

		// Nothing the game ran threw (missing data of other parts is not this part's fault).

		static void NoExceptions()
		{
			// Only entries that contain "Exception" count, and they are joined into the assertion
			// message, so a failing run prints every exception at once rather than just a count.
			string errors = string.Join("\n", Host.Errors.Where(e => e.Contains("Exception")));
			Assert.True(errors == "", errors);
		}

		/// <summary>
		/// Clicks by global name, then runs half a second so the panel or scene change the tap
		/// starts has taken effect before the caller asserts.
		/// </summary>
		static void Tap(string name)
		{
			Host.Click(Find(name));
			Host.Run(0.5f);
		}

		// A play scene as the directors wire it: the HUD, the game camera and the current hero.

		static UIGamePlay BuildPlay()
		{
			// Filled in inside the Host.Build lambda; it stays null until Host.Build has run that
			// lambda.
			UIGamePlay hud = null;
			Host.Build(() =>
			{
				hud = Scenes.BuildHud();
				// The game camera goes on the controller before the HeroLoader prefab is
				// instantiated, keeping the order in which the directors wire a play scene.
				AutoGameControl.GetIns().heroCamera = Scenes.BuildCamera();
				Object.Instantiate(Resources.Load<GameObject>("prefeb/actor/HeroLoader"));
			});
			// Tests read AutoGameControl's currectHero right after BuildPlay returns, so the
			// loaded hero must exist by the end of this half second.
			Host.Run(0.5f);
			return hud;
		}

		static GameObject Push(UIGamePlay hud, string panel)
		{
			// Panel prefabs live under "prefeb/ui/"; PushUI puts the instance on the HUD's panel
			// stack and returns it.
			GameObject ui = hud.PushUI(Resources.Load<GameObject>("prefeb/ui/" + panel));
			Host.Run(0.5f);
			return ui;
		}

		static void Tap(GameObject root, string path)
		{
			// Transform.Find takes a slash-separated path below root and returns null when nothing
			// matches; the assertion names both the path and the root, so a renamed child is easy
			// to locate.
			Transform t = root.transform.Find(path);
			Assert.True(t != null, "no " + path + " under " + root.name);
			Host.Click(t.gameObject);
			Host.Run(0.5f);
		}

		/// <summary>
		/// Name of the panel on top of the HUD stack with Unity's "(Clone)" suffix removed, so it
		/// can be compared with prefab names such as "UIGemShop"; null when the stack is empty.
		/// </summary>
		static string Top(UIGamePlay hud)
		{
			GameObject top = hud.GetTopUI();
			return top == null ? null : top.name.Replace("(Clone)", "");
		}

		/// <summary>
		/// A shorthand that fetches the GameManager singleton anew on every access; the tests use
		/// it to set up and read the player's saved progress and currencies.
		/// </summary>
		static GameManager Gm { get { return GameManager.GetGameManager(); } }

		static void Hit(float damage)
		{
			// Hits the current hero with a DamageData that sets only damagevalue. Tests pass
			// 100000 to kill outright and 10 to leave the hero alive.
			AutoGameControl.GetIns().currectHero.BeAttack(new DamageData { damagevalue = damage });
		}

		static bool Active(GameObject root, string path)
		{
			// Reads activeSelf, the object's own flag, so a child can report true while one of its
			// parents is hidden.
			return root.transform.Find(path).gameObject.activeSelf;
		}

		// The home base as the game opens it, with every area shown.

		static UIGamePlay OpenBase()
		{
			// The tutorial step is set before the scene loads. CloseTheLessonsPanelAtOnce uses
			// steps 5 and 7 the same way to get a base that opens into a lesson.
			Gm.SetTutoriolStep(20);
			SceneManager.LoadScene(Scenes.Base);
			Host.Run(3f);
			// The HUD of a scene the game loads itself is taken from the controller's uigame, not
			// built by BuildPlay.
			return AutoGameControl.GetIns().uigame;
		}

		static GameObject OpenLobby()
		{
			SceneManager.LoadScene(Scenes.Lobby);
			Host.Run(1.5f);
			// The lobby's root object carries the scene's own name.
			return Find(Scenes.Lobby);
		}

		/// <summary>
		/// Runs an action with Console.Out redirected into a StringWriter and the harness's quiet
		/// mode off, and returns what was printed. The finally block restores both, even when the
		/// action throws. Host.Quiet is set back to true, not to the value it held before.
		/// </summary>
		static string Logged(System.Action run)
		{
			System.IO.TextWriter old = System.Console.Out;
			System.IO.StringWriter log = new System.IO.StringWriter();
			System.Console.SetOut(log);
			Host.Quiet = false;
			try { run(); }
			finally { Host.Quiet = true; System.Console.SetOut(old); }
			return log.ToString();
		}

		[Fact]
		public void TitleScreenShowsVersionAndStartsTheTutorialForANewPlayer()
		{
			SceneManager.LoadScene(Scenes.First);
			Host.Run(1f);
			// The version label is text 390 followed by Application.version.
			Assert.Equal(TextConfig.GetIns().GetText(390) + Application.version, Find("Version").GetComponent<Text>().text);
			Tap("start");
			// A player with no saved tutorial step starts in tutorial mode and is sent to the
			// group0 map.
			Assert.Equal(GameMode.Tutorial, AutoMapConfig.GetIns().GameMode);
			Assert.Equal("group0", GameManager.GetGameManager().getGotoScene());
		}

		[Fact]
		public void TitleScreenStartGoesHomeContinueToTheLobbyNewGameClears()
		{
			// With step 3 saved, Start goes home to "archor". The title is then loaded again so
			// that New game resets the step to 0, and Continue after that goes to "arcade".
			GameManager.GetGameManager().SetTutoriolStep(3);
			SceneManager.LoadScene(Scenes.First);
			Host.Run(1f);
			Tap("start");
			Assert.Equal("archor", GameManager.GetGameManager().getGotoScene());

			SceneManager.LoadScene(Scenes.First);
			Host.Run(1f);
			Tap("newgame");
			Assert.Equal(0, GameManager.GetGameManager().GetTutoriolStep());
			Tap("continue");
			Assert.Equal("arcade", GameManager.GetGameManager().getGotoScene());
		}

		[Fact]
		public void PauseStopsTimeResumeRestartsQuitFromTheTutorialGoesToTitle()
		{
			UIGamePlay hud = BuildPlay();
			// The tutorial overlay stays hidden when the HUD is not running a lesson.
			Assert.False(hud.tutorialui.gameObject.activeSelf);
			Tap("PauseBtn");
			// Pause freezes the game by setting timeScale to 0, and Resume sets it back to 1.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("UIPause", Top(hud));
			Tap("Resume");
			Assert.Equal(1f, Time.timeScale);
			// Resume restores time at once, but the pause panel flies out over half a second (see
			// PanelsFlyInAndOutOnUnscaledTime), so the stack is only checked after this extra
			// wait.
			Host.Run(0.5f);
			Assert.Null(hud.GetTopUI());
			Assert.Null(GameObject.Find("UIPause(Clone)"));

			// What Quit does depends on the mode: in the tutorial it goes to the title scene, and
			// time is unfrozen on the way.
			AutoMapConfig.GetIns().GameMode = GameMode.Tutorial;
			Tap("PauseBtn");
			Tap("Quit");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal("StartScene", Gm.getGotoScene());
			NoExceptions();
		}

		[Fact]
		public void FallenHeroIsOfferedARevivalForGemsThenTheFailedScreen()
		{
			UIGamePlay hud = BuildPlay();
			AutoMapConfig.GetIns().ResetGame(GameMode.Level, 0, 0, 0);
			Hero hero = AutoGameControl.GetIns().currectHero;
			Hit(10);
			// The life text reads current life, a slash, then the Life attribute as
			// GetActorAttribute(BuffType.Life, false) returns it.
			Assert.Equal(hero.m_currectLife + "/" + hero.GetActorAttribute(BuffType.Life, false), hud.heroBar.life.text);
			Hit(100000);
			// The 2.5 seconds let the death play out before the continue offer shows. Time is then
			// frozen while the offer waits.
			Host.Run(2.5f);
			Assert.Equal("UIContinue", Top(hud));
			Assert.Equal(0f, Time.timeScale);
			GameObject offer = hud.GetTopUI();
			// The video revive option is hidden, because no ad is available here (compare WatchTv
			// and VideoGun).
			Assert.False(offer.transform.Find("Board/Video").gameObject.activeSelf);

			// Nine gems are not enough, so the gem shop opens and the hero stays dead. With 25 the
			// revive succeeds and 15 remain, so it costs 10 gems.
			Gm.SetCurrencyByType(CurrencyType.Gem, 9);
			Tap(offer, "Board/GemRevive");
			Assert.Equal("UIGemShop", Top(hud));
			Assert.True(hero.isDead);
			// The shop is taken off by hand so the offer is on top again for the second try.
			hud.RemoveUI(hud.GetTopUI());
			Host.Run(0.5f);

			Gm.SetCurrencyByType(CurrencyType.Gem, 25);
			Tap(offer, "Board/GemRevive");
			Assert.Equal(15, Gm.GetCurrencyByType(CurrencyType.Gem));
			Assert.False(hero.isDead);
			Assert.True(hero.gameObject.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			// The revive used up the run's revives, so the next death cannot be revived again.
			Assert.Equal(0, AutoMapConfig.GetIns().ReviveTime);

			// No revive left: the failed screen, its upgrade buttons only after their tutorial steps.
			Hit(100000);
			Host.Run(2.5f);
			Assert.Equal("UIFaildedLevel", Top(hud));
			GameObject failed = hud.GetTopUI();
			// A fresh save has not reached the tutorial steps these two buttons wait for, so both
			// stay hidden.
			Assert.False(failed.transform.Find("Board/UpgradeWeapon").gameObject.activeSelf);
			Assert.False(failed.transform.Find("Board/UpgradeAttribute").gameObject.activeSelf);
			NoExceptions();
		}

		[Fact]
		public void FinishScreenCountsStarsPaysNewOnesOnceAndAdvancesProgress()
		{
			UIGamePlay hud = BuildPlay();
			AutoMapConfig.GetIns().ResetGame(GameMode.Level, 0, 0, 0);
			hud.SetModeTime(GameMode.Level, 0, 0);
			int gold = Gm.GetCurrencyByType(CurrencyType.Gold), gems = Gm.GetCurrencyByType(CurrencyType.Gem);
			hud.ShowGameFinish();
			// The finish screen pays out and saves progress during these two seconds, before the
			// player taps anything.
			Host.Run(2f);
			// Cleared fast and unhurt: all three stars; rewards 100 + 100 gold and 5 gems.
			Assert.Equal(7, Gm.GetLevelStars(0, 0));
			// GetClearLevel counts the cleared levels in a section; clearing level 0 makes it 1.
			Assert.Equal(1, Gm.GetClearLevel(0));
			Assert.Equal(gold + 200, Gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.Equal(gems + 5, Gm.GetCurrencyByType(CurrencyType.Gem));
			GameObject finish = hud.GetTopUI();
			// Counts how many of Star0 to Star2 are showing on the board.
			Assert.Equal(3, Enumerable.Range(0, 3).Count(i => finish.transform.Find("Board/Star" + i).gameObject.activeSelf));
			Tap(finish, "Board/Next");
			// Next turns the board over to a rewards panel whose gold line repeats the 200 that
			// was paid.
			Assert.True(finish.transform.Find("Board/Rewards").gameObject.activeSelf);
			Assert.Equal("200", finish.transform.Find("Board/Rewards/Gold/Text").GetComponent<Text>().text);

			// The same stars again pay only the least reward, one of each.
			hud.ShowGameFinish();
			Host.Run(0.5f);
			// A replay with no new stars pays 1 gold and 1 gem: 201 - 200 and 6 - 5.
			Assert.Equal(gold + 201, Gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.Equal(gems + 6, Gm.GetCurrencyByType(CurrencyType.Gem));
			NoExceptions();
		}

		[Fact]
		public void ClearBannerGoesAwayAndClearScreenMovesToTheNextLevel()
		{
			UIGamePlay hud = BuildPlay();
			GameObject banner = hud.ShowClearUI();
			Host.Run(1f);
			// Unity overloads == so that a destroyed object compares equal to null, which is why
			// the checks use == rather than Assert.Null. The banner still exists at one second and
			// is gone by three.
			Assert.True(banner != null);
			Host.Run(2f);
			Assert.True(banner == null);

			Gm.SetChooseSection(0);
			// Level index 4 is the last of the five level slots, so Next wraps to section 1, level
			// 0. It also marks section 1 as reached and sends the player to that level's scene.
			Gm.SetChooseLevel(4);
			GameObject clear = Push(hud, "UIClearLevel");
			Host.Run(0.6f);
			Assert.Equal("Level clear", clear.transform.Find("Board/Reward/Text").GetComponent<Text>().text);
			NoExceptions();
			// The click has no wait after it, because Next changes the chosen section and the
			// target scene at once.
			Host.Click(clear.transform.Find("Board/Next").gameObject);
			Assert.Equal(1, Gm.GetChooseSection());
			Assert.Equal(0, Gm.GetChooseLevel());
			Assert.Equal(1, Gm.GetClearSection());
			Assert.Equal(LevelConfig.GetIns().sectionlist[1].levelList[0], Gm.getGotoScene());
		}

		[Fact]
		public void JoysticksSlideInAndFeedTheInputThenOut()
		{
			UIGamePlay hud = BuildPlay();
			RectTransform left = hud.virualjoy.leftJoy;
			Vector3 rest = new Vector3(-440, -160, 0);
			// While hidden, the left stick sits one width to the left of its rest position at x =
			// -440.
			Assert.Equal(rest.x - left.rect.width, left.anchoredPosition3D.x, 3);
			hud.virualjoy.ShowVirualJoy();
			Host.Run(0.6f);
			Assert.Equal(rest.x, left.anchoredPosition3D.x, 3);
			Host.SetAxis("MoveX", 1);
			Host.Run(0.1f);
			// Once the stick is shown, the axis fed to it reads back through GameInputManager.
			Assert.Equal(1f, GameInput.GameInputManager.GetAxis("MoveX"), 3);
			hud.virualjoy.HideVirualJoy();
			Host.Run(0.6f);
			Assert.Equal(rest.x - left.rect.width, left.anchoredPosition3D.x, 3);
			// Hiding turns the stick's VirtualJoy component off, and the axis then reads 0 even
			// though MoveX was set to 1 before.
			Assert.False(left.GetComponent<GameInput.VirtualJoy>().enabled);
			Assert.Equal(0f, GameInput.GameInputManager.GetAxis("MoveX"));
			NoExceptions();
		}

		[Fact]
		public void EnterBarShowsNearestObjectAndATapOpensItsPanel()
		{
			UIGamePlay hud = BuildPlay();
			Vector3 heroPos = AutoGameControl.GetIns().currectHero.transform.position;
			GameObject near = null, far = null;
			Host.Build(() =>
			{
				near = new GameObject("ShopNpc");
				near.AddComponent<UICreatTrigger>().uiprefeb = Resources.Load<GameObject>("prefeb/ui/UILottery");
				near.transform.position = heroPos + new Vector3(1, 0, 0);
				far = new GameObject("LevelNpc");
				far.AddComponent<UICreatTrigger>().uiprefeb = Resources.Load<GameObject>("prefeb/ui/UIChooseLevel");
				// The near object is 1 unit from the hero and the far one 5 units, each with a
				// UICreatTrigger that names the panel a tap should open.
				far.transform.position = heroPos + new Vector3(5, 0, 0);
			});
			// The enter bar is hidden by scale, not by active state: zero scale while nothing is
			// in reach, unit scale while something is.
			Assert.Equal(Vector3.zero, hud.enterBar.transform.localScale);
			hud.enterBar.AddEnterObject(far);
			hud.enterBar.AddEnterObject(near);
			Host.Run(0.5f);
			// Far was added first, yet the bar picks near, so the choice goes by distance and not
			// by the order of adding.
			Assert.Equal(near, hud.enterBar.GetEnterObj());
			Assert.Equal(Vector3.one, hud.enterBar.transform.localScale);
			Tap("EnterBar");
			// Tapping the bar opens the uiprefeb of the highlighted object's UICreatTrigger.
			Assert.Equal("UILottery", Top(hud));
			hud.enterBar.RemoveEnterObject();
			Host.Run(0.5f);
			// After RemoveEnterObject the bar is hidden even though far was also added, so no
			// object stays highlighted.
			Assert.Equal(Vector3.zero, hud.enterBar.transform.localScale);

			// The only highlighted object destroyed (a keg blown up) takes the bar away too.
			hud.enterBar.AddEnterObject(far);
			Host.Run(0.5f);
			Assert.Equal(Vector3.one, hud.enterBar.transform.localScale);
			// Unity destroys the object at the end of the frame; the next run lets the bar see
			// that it is gone.
			Object.Destroy(far);
			Host.Run(0.5f);
			Assert.Equal(Vector3.zero, hud.enterBar.transform.localScale);
			NoExceptions();
		}

		[Fact]
		public void TextBannerSlidesUpWithItsTextAndDropsAway()
		{
			UIGamePlay hud = BuildPlay();
			RectTransform rt = hud.textinfor.GetComponent<RectTransform>();
			// While hidden, the banner sits one full height below its anchor.
			Assert.Equal(-rt.sizeDelta.y, rt.anchoredPosition.y, 3);
			// With time frozen the banner still slides, so it moves on unscaled time.
			Time.timeScale = 0;
			hud.textinfor.ShowTextInfor(null, "Find the exit");
			Host.Run(0.6f);
			Assert.Equal(-280f, rt.anchoredPosition.y, 3);
			Assert.Equal("Find the exit", hud.textinfor.infor.text);
			// A null icon argument shows the banner's default picture.
			Assert.Equal(hud.textinfor.defaultpic, hud.textinfor.icon.sprite);
			hud.textinfor.HideTextInfor();
			// Hiding is checked with no wait at all, so the banner snaps back instead of sliding.
			Assert.Equal(-rt.sizeDelta.y, rt.anchoredPosition.y, 3);
			NoExceptions();
		}

		[Fact]
		public void DialogueTypesEachLineATapCompletesItThenItCloses()
		{
			UIGamePlay hud = BuildPlay();
			// The dialogue prefab holds text ids; dialogues[0] is the id of the first line, which
			// the HUD turns into text through TextConfig.
			DialogueConfig cf = Resources.Load<GameObject>("prefeb/map/dialogue/Dialogue_Npc").GetComponent<DialogueConfig>();
			GameObject ui = hud.ShowDialugueUI();
			ui.GetComponent<UIDialogue>().SetDialogue(cf.gameObject);
			Host.Run(0.1f);
			Text first = ui.transform.Find("Board/Left(Clone)/Text").GetComponent<Text>();
			string line = TextConfig.GetIns().GetText(cf.dialogues[0]);
			// A tenth of a second in, the first line is only partly typed.
			Assert.True(first.text.Length < line.Length);
			Host.Click(ui);
			// One frame after the click is enough for the full line to show.
			Host.Frame();
			Assert.Equal(line, first.text);
			Host.Run(0.4f);
			// The reply appears as a right-hand bubble under the board.
			Assert.NotNull(ui.transform.Find("Board/Right(Clone)"));
			Host.Run(2f);
			// Once the last line is done the dialogue closes by itself: the panel is destroyed and
			// the stack is empty.
			Assert.True(ui == null);
			Assert.Null(hud.GetTopUI());
			NoExceptions();
		}

		[Fact]
		public void SwapButtonShowsWithTwoGunsAndCyclesThem()
		{
			Gm.SetPlayerEquepWeaponList(new System.Collections.Generic.List<Weapon> { new Weapon("gun1", 0, 0, 0, -1, -1) });
			UIGamePlay hud = BuildPlay();
			Assert.False(hud.swapBtn.gameObject.activeSelf);
			Gm.SetPlayerEquepWeaponList(new System.Collections.Generic.List<Weapon> { new Weapon("gun1", 0, 0, 0, -1, -1), new Weapon("gun2", 0, 2, 0, -1, -1) });
			// The swap button does not follow the equipped list on its own; SwapBtnShowCheck must
			// be called again after the list changes.
			hud.SwapBtnShowCheck();
			Assert.True(hud.swapBtn.gameObject.activeSelf);
			Assert.True(hud.gunMiniInfor.gunlist[1].gameObject.activeSelf);
			Assert.False(hud.gunMiniInfor.gunlist[2].gameObject.activeSelf);
			// A swap waits for a reload under way to end.
			Host.Run(1f);
			Tap("SwapBtn");
			// The first tap moves from weapon 0 to 1, and the button takes the icon from gun2's
			// GunAttribute.
			Assert.Equal(1, Gm.GetPlayerWeaponIndex());
			Assert.Equal(Resources.Load<GameObject>("prefeb/gun/gun2").GetComponent<GunAttribute>().icon, hud.swapBtn.gunpic.sprite);
			Tap("SwapBtn");
			// A second tap right away changes nothing, since the swap is still under way. After a
			// second, the next tap goes back to weapon 0, so with two guns the index goes 0, 1, 0.
			Assert.Equal(1, Gm.GetPlayerWeaponIndex());
			Host.Run(1f);
			Tap("SwapBtn");
			Assert.Equal(0, Gm.GetPlayerWeaponIndex());
			NoExceptions();
		}

		[Fact]
		public void PanelsFlyInAndOutOnUnscaledTime()
		{
			UIGamePlay hud = BuildPlay();
			Time.timeScale = 0;
			GameObject ui = Push(hud, "UILottery");
			RectTransform board = ui.transform.Find("Board").GetComponent<RectTransform>();
			// Even with time frozen the board has reached its rest position within Push's half
			// second.
			Assert.Equal(Vector3.zero, board.anchoredPosition3D);
			hud.RemoveUI(ui);
			Host.Run(0.1f);
			// On removal the board flies upward, and the panel is destroyed within half a second.
			Assert.True(board.anchoredPosition.y > 0);
			Host.Run(0.4f);
			Assert.True(ui == null);
			NoExceptions();
		}

		[Fact]
		public void LevelChooseOpensStagesByProgressAndPaysTheSectionRewardOnce()
		{
			Gm.SetClearSection(0);
			// Section 0 with two levels cleared unlocks Level0 to Level2 and locks Level3 and
			// Level4. The choose marker starts on Level2, the first one not yet cleared.
			Gm.SetClearLevel(0, 2);
			UIGamePlay hud = BuildPlay();
			GameObject ui = Push(hud, "UIChooseLevel");
			Assert.Equal(new[] { false, false, false, true, true }, Enumerable.Range(0, 5).Select(i => Active(ui, "Board/Levels/Level" + i + "/Lock")));
			Assert.True(Active(ui, "Board/Levels/Level2/Choose"));
			Tap(ui, "Board/Levels/Level1");
			Assert.True(Active(ui, "Board/Levels/Level1/Choose"));
			Assert.False(Active(ui, "Board/Levels/Level2/Choose"));
			// Tapping the locked Level4 leaves the choice on Level1.
			Tap(ui, "Board/Levels/Level4");
			Assert.True(Active(ui, "Board/Levels/Level1/Choose"));
			// Section 0 is the first, so there is no Left arrow.
			Assert.False(Active(ui, "Board/Left"));

			// The next section: every stage locked, no way further right.
			Tap(ui, "Board/Right");
			// Labels are one-based section and level numbers: section index 1, level 0 reads
			// "2-1".
			Assert.Equal("2-1", ui.transform.Find("Board/Levels/Level0/Text").GetComponent<Text>().text);
			Assert.True(Active(ui, "Board/Levels/Level0/Lock"));
			Assert.False(Active(ui, "Board/Right"));
			Tap(ui, "Board/Left");

			// All 15 stars of a section: its gold reward, once.
			Assert.False(ui.transform.Find("Board/SectionReward").GetComponent<Button>().interactable);
			// Five levels at 7 (all three stars) make 15 stars. The Right and Left taps rebuild
			// the page so it reads the new star counts, and the fifteenth marker, Star14, lights.
			for (int i = 0; i < 5; i++)
				Gm.SetLevelStars(0, i, 7);
			Tap(ui, "Board/Right");
			Tap(ui, "Board/Left");
			Assert.True(Active(ui, "Board/Stars/Star14/On"));
			int gold = Gm.GetCurrencyByType(CurrencyType.Gold);
			Tap(ui, "Board/SectionReward");
			Assert.Equal(gold + LevelConfig.GetIns().sectionlist[0].goldReward, Gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.False(Active(ui, "Board/SectionReward"));
			// Once paid, the reward button gives way to a Rewarded mark, and GetSectionReward(0)
			// records the payment, so the reward cannot be paid twice.
			Assert.True(Active(ui, "Board/Rewarded"));
			Assert.Equal(1, Gm.GetSectionReward(0));

			Tap(ui, "Board/Upgrade");
			Assert.Equal("UIGunUpgrade", Top(hud));
			NoExceptions();
		}

		[Fact]
		public void ChallengeShowsRoundProgressAndPaysEachRoundOnce()
		{
			// The challenge timer is reset first so the saved round progress and reward index
			// count as today's.
			Gm.ResetTimeByType(TimeType.ChallengeMode);
			// Twelve cleared levels fill round one's ten points and put two into round two: there
			// Point0 and Point1 are cleared and Point2 is current.
			Gm.SetChallengeModeLevel(12);
			UIGamePlay hud = BuildPlay();
			GameObject ui = Push(hud, "UIChalengeMode");
			// Round 1 (levels 0-9) is done and unpaid; the round cannot be left before it is paid.
			Assert.True(Enumerable.Range(0, 10).All(i => Active(ui, "Board/Points/Point" + i + "/Cleared")));
			Assert.True(ui.transform.Find("Board/Reward").GetComponent<Button>().interactable);
			// The Right arrow stays hidden until round one is paid.
			Assert.False(Active(ui, "Board/Right"));
			int gold = Gm.GetCurrencyByType(CurrencyType.Gold), gems = Gm.GetCurrencyByType(CurrencyType.Gem);
			Tap(ui, "Board/Reward");
			ChallengeConfig cf = ChallengeConfig.GetIns();
			Assert.Equal(gold + cf.goldRewardlist[0], Gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.Equal(gems + cf.gemRewardlist[0], Gm.GetCurrencyByType(CurrencyType.Gem));
			// GetChallengeRewardIndex counts rounds paid; after the first payment the screen moves
			// itself on to round two.
			Assert.Equal(1, Gm.GetChallengeRewardIndex());

			// Now on round 2: two levels cleared, the third is the current one, not payable yet.
			Assert.Equal(TextConfig.GetIns().GetText(373) + 2, ui.transform.Find("Board/SectionName").GetComponent<Text>().text);
			Assert.True(Active(ui, "Board/Points/Point1/Cleared"));
			Assert.True(Active(ui, "Board/Points/Point2/Current"));
			Assert.False(Active(ui, "Board/Points/Point3/Cleared"));
			Assert.False(ui.transform.Find("Board/Reward").GetComponent<Button>().interactable);
			Tap(ui, "Board/Left");
			Assert.True(Active(ui, "Board/Rewarded"));
			Assert.False(Active(ui, "Board/Reward"));
			NoExceptions();

			// Every round paid the same day: the screen opens on the last round, paid.
			hud.RemoveUI(ui);
			// Level maxRound * roundLenth means every round is cleared, and reward index maxRound
			// means every round is paid. The screen then opens on the last round instead of one
			// past it.
			Gm.SetChallengeModeLevel(cf.maxRound * cf.roundLenth);
			Gm.SetChallengeRewardIndex(cf.maxRound);
			ui = Push(hud, "UIChalengeMode");
			Assert.Equal(TextConfig.GetIns().GetText(373) + cf.maxRound, ui.transform.Find("Board/SectionName").GetComponent<Text>().text);
			Assert.True(Active(ui, "Board/Rewarded"));
			Assert.False(Active(ui, "Board/Reward"));
			NoExceptions();
		}

		[Fact]
		public void LotteryFirstDrawIsFreeThenCostsGoldAndShortSendsToTheShop()
		{
			UIGamePlay hud = BuildPlay();
			GameObject ui = Push(hud, "UILottery");
			// With no draws recorded the draw is free.
			Assert.True(Active(ui, "Board/Play/Free"));
			hud.RemoveUI(ui);
			Gm.AddLotteryTime();
			Gm.AddLotteryTime();
			// The price is asked for GetPlayerLevel() + 1, the same one-based level the lobby
			// shows.
			int price = ActorAttributeConfig.GetIns().GetLotteryPrice(Gm.GetPlayerLevel() + 1, 1);
			ui = Push(hud, "UILottery");
			Assert.Equal("" + price, ui.transform.Find("Board/Play/Price").GetComponent<Text>().text);
			Gm.SetCurrencyByType(CurrencyType.Gold, price - 1);
			Tap(ui, "Board/Play");
			// One gold short, nothing is taken and the gem shop opens in place of a draw.
			Assert.Equal(price - 1, Gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.Equal("UIGemShop", Top(hud));
			NoExceptions();
		}

		[Fact]
		public void WatchTvFindsNoAdSoTheButtonStaysOffAndPaysNothing()
		{
			UIGamePlay hud = BuildPlay();
			GameObject ui = Push(hud, "UIWatchTV");
			// The free countdown shows as minutes and seconds; setting freetime to 0 brings it to
			// "00:00".
			Assert.Equal("05:00", ui.transform.Find("Board/Watch/TimeBoard/Time").GetComponent<Text>().text);
			ui.GetComponent<UIWatchTV>().freetime = 0;
			Host.Run(0.5f);
			Assert.Equal("00:00", ui.transform.Find("Board/Watch/TimeBoard/Time").GetComponent<Text>().text);
			int gold = Gm.GetCurrencyByType(CurrencyType.Gold);
			Tap(ui, "Board/Watch");
			// With no ad to play, a tap pays nothing, the timer board stays up and the button is
			// greyed to half brightness.
			Assert.Equal(gold, Gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.True(Active(ui, "Board/Watch/TimeBoard"));
			Assert.False(Active(ui, "Board/Watch/Reward"));
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), ui.transform.Find("Board/Watch").GetComponent<Image>().color);
			NoExceptions();
		}

		[Fact]
		public void BaseNpcOpensLevelChooseWhoseStartTakesTheHeroIntoTheLevel()
		{
			UIGamePlay hud = OpenBase();
			GameObject npc = GameObject.Find("LevelNpc");
			// The NPC is registered with the enter bar directly, so the hero does not have to walk
			// up to it.
			hud.enterBar.AddEnterObject(npc);
			Host.Run(0.2f);
			Tap("EnterBar");
			Assert.Equal("UIChooseLevel", Top(hud));
			Tap(hud.GetTopUI(), "Board/StartGame");
			// StartGame loads the first level scene of section 0 in Level mode; three seconds
			// leave room for the load.
			Host.Run(3f);
			Assert.Equal(GameMode.Level, AutoMapConfig.GetIns().GameMode);
			Assert.Equal(LevelConfig.GetIns().sectionlist[0].levelList[0], SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void HeroChoiceBrowsesUnlocksWithGemsOrSendsToTheShop()
		{
			GameObject lobby = OpenLobby();
			UIChooseScene choose = lobby.GetComponentInChildren<UIChooseScene>();
			Transform buttons = lobby.transform.Find("ChooseScene/Actors/Content");
			// The lobby lists two heroes. The first is owned, so Play shows and Unlock does not.
			Assert.Equal(2, buttons.childCount);
			Assert.True(Active(lobby, "ChooseScene/Play"));
			Assert.False(Active(lobby, "ChooseScene/Unlock"));

			// The second hero is not owned: its price and the try button show.
			Host.Click(buttons.GetChild(1).gameObject);
			Host.Run(0.5f);
			// Selecting a hero sets it as current even when it is not owned; Try and a 60-gem
			// Unlock take the place of Play.
			Assert.Equal("Actor_girl", Gm.GetCurrectHeroID());
			Assert.True(Active(lobby, "ChooseScene/Unlock"));
			Assert.Equal("60", lobby.transform.Find("ChooseScene/Unlock/Price").GetComponent<Text>().text);
			Assert.True(Active(lobby, "ChooseScene/Try"));
			Assert.False(Active(lobby, "ChooseScene/Play"));

			Gm.SetCurrencyByType(CurrencyType.Gem, 59);
			Tap(lobby, "ChooseScene/Unlock");
			// With 59 gems the unlock sends the lobby to its shop state and the hero stays unowned
			// (state 0).
			Assert.Equal((int)UISTATE.SHOP, choose.GetUIState());
			Assert.Equal(0, Gm.GetActorState("Actor_girl"));
			Tap(lobby, "LevelScene/Top/Back");
			Assert.Equal((int)UISTATE.ACTOR, choose.GetUIState());

			Gm.SetCurrencyByType(CurrencyType.Gem, 100);
			Tap(lobby, "ChooseScene/Unlock");
			// 100 - 60 leaves 40 gems, and actor state 1 marks the hero owned; the top bar's gem
			// count follows.
			Assert.Equal(40, Gm.GetCurrencyByType(CurrencyType.Gem));
			Assert.Equal(1, Gm.GetActorState("Actor_girl"));
			Assert.True(Active(lobby, "ChooseScene/Play"));
			Assert.True(Active(lobby, "ChooseScene/Possive"));
			Assert.Equal("40", lobby.transform.Find("LevelScene/Top/Gem/Text").GetComponent<Text>().text);
			// The top bar shows the player level plus one.
			Assert.Equal("" + (Gm.GetPlayerLevel() + 1), lobby.transform.Find("LevelScene/Top/Level").GetComponent<Text>().text);

			Tap(lobby, "ChooseScene/Play");
			// Play after a real purchase is not a trial and heads to the base.
			Assert.False(Gm.GetIsTry());
			Assert.Equal(Scenes.Base, Gm.getGotoScene());
			NoExceptions();
		}

		[Fact]
		public void HeroPassivesUnlockAtTheirLevelForTheirPrice()
		{
			Gm.SetCurrectHero("Actor_girl");
			GameObject lobby = OpenLobby();
			UIChooseScene choose = lobby.GetComponentInChildren<UIChooseScene>();
			Tap(lobby, "ChooseScene/Stars");
			// The passives page is one level deeper in the lobby's state stack.
			Assert.Equal((int)UISTATE.ACTORSTAR, choose.GetUIState());
			// Up in the stack the top bar offers the way back instead of the player picture.
			Assert.True(Active(lobby, "LevelScene/Top/Back"));
			Assert.True(Active(lobby, "ChooseScene/ActorStars/Strength2/Icon/Lock"));
			Assert.Equal("300", lobby.transform.Find("ChooseScene/ActorStars/Levelup/Price").GetComponent<Text>().text);
			int gold = Gm.GetCurrencyByType(CurrencyType.Gold);
			Tap(lobby, "ChooseScene/ActorStars/Levelup");
			// Unlocking the first passive costs 300 gold and records state 1 under
			// GetPossiveSkillState(1). The Levelup button then hides.
			Assert.Equal(gold - 300, Gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.Equal(1, Gm.GetPossiveSkillState(1));
			Assert.False(Active(lobby, "ChooseScene/ActorStars/Levelup"));

			// The second passive waits for player level 3.
			Tap(lobby, "ChooseScene/ActorStars/Strength1");
			// Selecting a passive that is still out of reach shows its level requirement instead
			// of a price.
			Assert.Equal("unlock in level 3", lobby.transform.Find("ChooseScene/ActorStars/UnlockText").GetComponent<Text>().text);
			Assert.False(Active(lobby, "ChooseScene/ActorStars/Levelup"));
			Tap(lobby, "LevelScene/Top/Back");
			Assert.Equal((int)UISTATE.ACTOR, choose.GetUIState());
			// Back at the top state, the top bar shows the player picture again instead of Back.
			Assert.False(Active(lobby, "LevelScene/Top/Back"));
			Assert.True(Active(lobby, "LevelScene/Top/Player"));
			NoExceptions();

			// One level short of the second passive: the owned hero's overview offers no unlock either.
			Gm.SetPlayerLevel(2);
			Gm.SetCurrectHero("Actor_boy");
			lobby = OpenLobby();
			Assert.True(Active(lobby, "ChooseScene/Possive"));
			// The passive entry shows, but its CanUnlock badge stays off.
			Assert.False(Active(lobby, "ChooseScene/Possive/CanUnlock"));
		}

		[Fact]
		public void LobbyPagesSlideInStackAndTheBoardsReturnWhenAllClose()
		{
			GameObject lobby = OpenLobby();
			Transform setting = lobby.transform.Find("LevelScene/Setting"), shop = lobby.transform.Find("LevelScene/GoldGem"), bottom = lobby.transform.Find("LevelScene/Bottom");
			Vector3 bottomBase = bottom.position;
			Vector3 settingBase = lobby.transform.Find("LevelScene").position;
			// The settings page starts away from the LevelScene position and slides onto it when
			// opened, pushing the bottom board away.
			Assert.NotEqual(settingBase, setting.position);
			Tap(lobby, "LevelScene/Bottom/Setting");
			Host.Run(0.5f);
			Assert.Equal(settingBase, setting.position);
			Assert.NotEqual(bottomBase, bottom.position);

			Tap(lobby, "LevelScene/Top/Gold");
			Host.Run(0.5f);
			Assert.Equal(settingBase, shop.position);
			// The gold button opens the shop page on its gold side.
			Assert.True(Active(lobby, "LevelScene/GoldGem/GoldPage"));
			Assert.False(Active(lobby, "LevelScene/GoldGem/GemPage"));

			// Close takes the top page away; the boards come back only with the last one.
			Tap(lobby, "LevelScene/Bottom/Close");
			Host.Run(0.5f);
			Assert.NotEqual(settingBase, shop.position);
			Assert.Equal(settingBase, setting.position);
			Assert.NotEqual(bottomBase, bottom.position);
			Tap(lobby, "LevelScene/Bottom/Close");
			// Closing the last page takes a full second, because the page leaves and the bottom
			// board comes back.
			Host.Run(1f);
			Assert.NotEqual(settingBase, setting.position);
			Assert.Equal(bottomBase, bottom.position);
			NoExceptions();
		}

		[Fact]
		public void LobbyLevelListOffersTheSectionsReached()
		{
			GameObject lobby = OpenLobby();
			Tap(lobby, "LevelScene/Bottom/Levels");
			Transform sections = lobby.transform.Find("LevelScene/LevelChoose/Sections/Content");
			Text choose = lobby.transform.Find("LevelScene/LevelChoose/Choose").GetComponent<Text>();
			Assert.Equal("1-1", choose.text);
			Assert.True(Active(lobby, "LevelScene/LevelChoose/Levels/Level4"));
			// Section 2 is drawn greyed at half brightness while unreached, and tapping it leaves
			// section 0 chosen.
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), sections.Find("1/Icon").GetComponent<Image>().color);
			Tap(sections.gameObject, "1");
			Assert.Equal(0, Gm.GetChooseSection());

			Gm.SetClearSection(1);
			Tap(sections.gameObject, "1");
			// Once section 1 is reached, the tab selects it, the label reads "2-1" and the Select
			// marker moves.
			Assert.Equal(1, Gm.GetChooseSection());
			Assert.Equal("2-1", choose.text);
			Assert.True(Active(sections.gameObject, "1/Select"));
			Assert.False(Active(sections.gameObject, "0/Select"));
			NoExceptions();
		}

		[Fact]
		public void LobbyLevelListChoosesAnOpenLevelWhichStartLoads()
		{
			Gm.SetClearLevel(0, 1);
			// One level cleared opens Level1 and locks Level2. Stars 5 show Star0 and Star2 on
			// Level0, per the bit mask noted above.
			Gm.SetLevelStars(0, 0, 5);
			GameObject lobby = OpenLobby();
			Tap(lobby, "LevelScene/Bottom/Levels");
			GameObject levels = lobby.transform.Find("LevelScene/LevelChoose/Levels").gameObject;
			Assert.Equal("1-2", levels.transform.Find("Level1/Text").GetComponent<Text>().text);
			Assert.False(Active(levels, "Level1/Lock"));
			Assert.True(Active(levels, "Level2/Lock"));
			Assert.Equal(new[] { true, false, true }, new[] { "Star0", "Star1", "Star2" }.Select(s => Active(levels, "Level0/" + s)));
			Tap(levels, "Level2");
			// A locked level cannot be chosen.
			Assert.False(Active(levels, "Level2/Choose"));
			Tap(levels, "Level1");
			Assert.True(Active(levels, "Level1/Choose"));
			Assert.Equal("1-2", lobby.transform.Find("LevelScene/LevelChoose/Choose").GetComponent<Text>().text);
			// A chapter tab drops the level chosen in the other chapter: Start waits for one of its own.
			Gm.SetClearSection(1);
			Tap(lobby, "LevelScene/LevelChoose/Sections/Content/1");
			Tap(lobby, "LevelScene/LevelChoose/Start");
			Host.Run(1f);
			Assert.Equal(Scenes.Lobby, SceneManager.GetActiveScene().name);
			Tap(levels, "Level0");
			Tap(lobby, "LevelScene/LevelChoose/Start");
			Host.Run(3f);
			// Level 0 of section 1 is the "sc2_lv1" scene.
			Assert.Equal("sc2_lv1", SceneManager.GetActiveScene().name);
			// The run is set up as the chosen level, with its revive.
			AutoMapConfig config = AutoMapConfig.GetIns();
			// The run is set up as group 1, level 0, with one revive, compared as a tuple.
			Assert.Equal((GameMode.Level, 1, 0, 1), (config.GameMode, config.GameGroup, config.GameLevel, config.ReviveTime));
		}

		[Fact]
		public void LobbyTalentUpgradeChargesGemsAndRaisesTheStageHero()
		{
			GameObject lobby = OpenLobby();
			Tap(lobby, "ChooseScene/Talent");
			Hero hero = lobby.GetComponentInChildren<UILevelScene>().GetCurrectActor();
			float attack = hero.GetActorAttribute(BuffType.Attack);
			int gems = Gm.GetCurrencyByType(CurrencyType.Gem);
			// The price is read from the label so the check does not depend on the talent price
			// data.
			int price = int.Parse(lobby.transform.Find("ChooseScene/Attribute/Module/Gem").GetComponent<Text>().text);
			Tap(lobby, "ChooseScene/Attribute/Module/Levelup");
			Assert.Equal(1, Gm.GetAttributeLevel(0));
			Assert.Equal(gems - price, Gm.GetCurrencyByType(CurrencyType.Gem));
			// The hero standing on the lobby stage gains attack at once, without a reload.
			Assert.True(hero.GetActorAttribute(BuffType.Attack) > attack);
			NoExceptions();
		}

		[Fact]
		public void BaseHeroCardBuysWithGemsTriesAndChoosesTheHero()
		{
			UIGamePlay hud = OpenBase();
			// Each hero has its own card prefab named "UIChooseActor_" plus the hero id; the story
			// text comes from ActorConfig.
			GameObject card = Push(hud, "UIChooseActor_Actor_girl");
			Assert.Equal(ActorConfig.GetIns().GetActorDes("Actor_girl"), card.transform.Find("Board/Story/Content/Text").GetComponent<Text>().text);
			Assert.True(Active(card, "Board/Buy"));
			Assert.False(Active(card, "Board/Choose"));
			Gm.SetCurrencyByType(CurrencyType.Gem, 59);
			Tap(card, "Board/Buy");
			Assert.Equal("UIGemShop", Top(hud));
			Assert.Equal(0, Gm.GetActorState("Actor_girl"));
			hud.RemoveUI(hud.GetTopUI());

			// Trying needs no purchase: the hero is swapped for this run only.
			card.GetComponent<UIChooseActor>().SetTryEnable();
			Tap(card, "Board/Try");
			Assert.Equal("Actor_girl", AutoGameControl.GetIns().currectHero.actorID);
			Assert.Equal("Actor_boy", PlayerPrefs.GetString("CurrectHero", "Actor_boy"));
			Assert.Null(hud.GetTopUI());
			// The trial is cleared so that the purchase that follows works on the saved hero.
			Gm.SetTryHero(null);

			card = Push(hud, "UIChooseActor_Actor_girl");
			Gm.SetCurrencyByType(CurrencyType.Gem, 100);
			Tap(card, "Board/Buy");
			// 100 - 60 = 40 gems. Choose then makes the hero current, spawns it in play, rebinds
			// the HUD's hero bar to it and closes the card.
			Assert.Equal(40, Gm.GetCurrencyByType(CurrencyType.Gem));
			Assert.Equal(1, Gm.GetActorState("Actor_girl"));
			Assert.True(Active(card, "Board/Choose"));
			Tap(card, "Board/Choose");
			Assert.Equal("Actor_girl", Gm.GetCurrectHeroID());
			Hero hero = AutoGameControl.GetIns().currectHero;
			Assert.Equal("Actor_girl", hero.actorID);
			Assert.Equal(hero, hud.heroBar.hero);
			Assert.Null(hud.GetTopUI());
			NoExceptions();
		}

		[Fact]
		public void ChooseTutorialFramesOneButtonAtATimeAdvancesOnItsTapAndSavesTheStep()
		{
			Gm.SetTutoriolStep(1);
			GameObject lobby = OpenLobby();
			Transform arrow = lobby.transform.Find("ChooseScene/Tutorial/Arrow");
			Host.Run(1f);
			// At step 1 the guide's arrow frames the passive button, and the hand shows.
			Assert.Equal(lobby.transform.Find("ChooseScene/Possive").position, arrow.position);
			Assert.True(Active(lobby, "ChooseScene/Tutorial/Hand"));
			// Tapping elsewhere does not move it on.
			Tap(lobby, "ChooseScene/Stars");
			Host.Run(2f);
			Assert.Equal(lobby.transform.Find("ChooseScene/Possive").position, arrow.position);

			Tap(lobby, "ChooseScene/Possive");
			Host.Run(1.5f);
			Assert.Equal(lobby.transform.Find("ChooseScene/ActorStars/Strength0").position, arrow.position);
			Tap(lobby, "ChooseScene/ActorStars/Strength0");
			// Each correct tap moves the arrow to the next control: passives, the first passive,
			// Levelup, Back, then Play.
			Assert.Equal(lobby.transform.Find("ChooseScene/ActorStars/Levelup").position, arrow.position);
			Tap(lobby, "ChooseScene/ActorStars/Levelup");
			// The Levelup tap both saves step 2 and unlocks the passive.
			Assert.Equal(2, Gm.GetTutoriolStep());
			Assert.Equal(1, Gm.GetPossiveSkillState(1));
			Assert.Equal(lobby.transform.Find("LevelScene/Top/Back").position, arrow.position);
			Tap(lobby, "LevelScene/Top/Back");
			Host.Run(1f);
			Assert.Equal(lobby.transform.Find("ChooseScene/Play").position, arrow.position);
			NoExceptions();
			// No wait after this click, because Play sets the target scene at once.
			Host.Click(lobby.transform.Find("ChooseScene/Play").gameObject);
			Assert.Equal(Scenes.Base, Gm.getGotoScene());

			// Past step 3 the overlay stays off.
			Gm.SetTutoriolStep(4);
			lobby = OpenLobby();
			Assert.False(Active(lobby, "ChooseScene/Tutorial"));
		}

		[Fact]
		public void HudTutorialLightsOneControlHoldsTheMoveStickToATapAndFadesAway()
		{
			UIGamePlay hud = BuildPlay();
			UITutorial tut = hud.tutorialui;
			RectTransform ring = tut.GetComponent<UIMaskFullScreen>().arrow;
			// LightMoveJoy puts the ring on the left stick and switches the stick to PointDown
			// pressing; LightEnterBtn then moves the ring to the enter bar.
			tut.LightMoveJoy();
			tut.RoundHand();
			Host.Run(0.2f);
			Assert.True(tut.gameObject.activeSelf);
			Assert.Equal(hud.virualjoy.leftJoy.position, ring.position);
			Assert.Equal(GameInput.VirtualJoy.PressType.PointDown, hud.virualjoy.leftJoy.GetComponent<GameInput.VirtualJoy>().pressType);
			tut.LightEnterBtn();
			tut.PressHand();
			Assert.Equal(hud.enterBar.transform.position, ring.position);
			Assert.True(tut.hand.gameObject.activeSelf);

			tut.HideLight();
			Host.Run(0.5f);
			Assert.True(tut.gameObject.activeSelf);
			// HideLight fades the mask: it is partly faded after half a second, and inactive after
			// one and a half.
			Assert.InRange(tut.GetComponent<UIMaskFullScreen>().color.a, 0.01f, 0.5f);
			Host.Run(1f);
			Assert.False(tut.gameObject.activeSelf);
			Assert.Equal(0.6f, tut.GetComponent<UIMaskFullScreen>().color.a, 3);
			// Once the overlay is gone, the mask alpha is back at 0.6 and the stick is back to
			// AllTime pressing, ready for the next lesson.
			Assert.Equal(GameInput.VirtualJoy.PressType.AllTime, hud.virualjoy.leftJoy.GetComponent<GameInput.VirtualJoy>().pressType);
			NoExceptions();
		}

		[Fact]
		public void TuningPanelSlidersSetTheirValueAndThePanelLeavesOffTheWindowsEditor()
		{
			UIGamePlay hud = null;
			// Only the HUD is built here, with no camera and no hero.
			Host.Build(() => hud = Scenes.BuildHud());
			Transform panel = hud.transform.Find("TestPanel");
			panel.Find("JoyBackSpeed/Slider").GetComponent<Slider>().value = 12;
			// A slider writes its value both to the stick's backSpeed and to its label.
			Assert.Equal(12f, hud.virualjoy.leftJoy.GetComponent<GameInput.VirtualJoy>().backSpeed);
			Assert.Equal("12", panel.Find("JoyBackSpeed/Value").GetComponent<Text>().text);
			Host.Run(0.1f);
			// After a tenth of a second the tuning panel is removed from the HUD.
			Assert.Null(hud.transform.Find("TestPanel"));
		}

		[Fact]
		public void TestScenesLogAnglesTweenTheCubeAndNameWhatIsClicked()
		{
			string log = Logged(() =>
			{
				Host.Build(() => new GameObject("Atan2").AddComponent<TestAtan2>());
				Host.Frame();
			});
			Assert.Contains("vector 2,1 = 26.56505", log);
			Assert.Contains("vector -2,-1 = -153.4349", log);
			// These are Atan2 angles in degrees of (x, y): (2, 1) is 26.565, (-2, -1) is -153.435,
			// and (-1, 0) is 180.
			Assert.Contains("vector -1,0 = 180", log);

			GameObject cube = null;
			log = Logged(() =>
			{
				Host.Build(() =>
				{
					cube = new GameObject("Cube");
					GameObject target = new GameObject("Target");
					target.transform.position = new Vector3(0, 0, 10);
					// The click aims at this 4 by 4 collider ten units in front of the camera, and
					// UITouch logs the name of what it hits.
					target.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
					GameObject cam = new GameObject("Camera");
					cam.AddComponent<Camera>();
					cam.AddComponent<UITouch>().cube = cube.transform;
				});
				// After 6.1 seconds the cube's tween has ended at (1, 1, 1) and logged "end".
				Host.Run(6.1f);
				Host.SetMousePosition(new Vector3(640, 360, 0));
				Host.SetMouseButton(0, true);
				Host.Frame();
			});
			Assert.Equal(new Vector3(1, 1, 1), cube.transform.localPosition);
			Assert.Contains("end", log);
			Assert.Contains("Target", log);
			// The background music is also checked: the first group track is set and playing.
			Assert.Equal(GameSound.GetIns().groupbgm[0], GameSound.GetIns().m_gameBgm.clip);
			Assert.True(GameSound.GetIns().m_gameBgm.isPlaying);
		}

		[Fact]
		public void MiniMapLaysOutTheRoomsAndRevealsThoseAroundTheVisitedOne()
		{
			UIGamePlay hud = BuildPlay();
			UIMiniMap map = hud.GetComponentInChildren<UIMiniMap>();
			ActionPath path = new ActionPath();
			path.ResetActionInfor(AutoMapConfig.GetIns());
			map.SetMiniMapData(path);
			System.Collections.Generic.List<Image> rooms = map.transform.Cast<Transform>().Where(t => t.name == "Room(Clone)").Select(t => t.GetComponent<Image>()).ToList();
			// The map builds one Room image per action in the path, and all of them start hidden.
			Assert.Equal(path.GetActionList().Count, rooms.Count);
			Assert.True(rooms.All(r => !r.gameObject.activeSelf));
			// The level label is text 375.
			Assert.Equal(TextConfig.GetIns().GetText(375), map.level.text);

			int start = path.GetActionList().IndexOf(path.GetStartAction());
			map.LightRoom(start);
			Host.Run(2f);
			Assert.True(rooms[start].gameObject.activeSelf);
			// Lighting the start room shows it at alpha 0.8 after two seconds.
			Assert.Equal(0.8f, rooms[start].color.a, 3);
			System.Collections.Generic.List<int> around = path.GetRoundPoint(start);
			for (int i = 0; i < rooms.Count; i++)
				if (i != start && !around.Contains(i))
					Assert.False(rooms[i].gameObject.activeSelf);
			foreach (int i in around)
				Assert.Equal(path.GetActionList()[i].type != ActionType.None, rooms[i].gameObject.activeSelf);
			NoExceptions();
		}

		[Fact]
		public void ChargePipsOnePerUnitFilledByTheCharge()
		{
			UIGamePlay hud = BuildPlay();
			UIChargeBar bar = Object.Instantiate(Resources.Load<GameObject>("prefeb/ui/UIChargeBar"), hud.infoboard, false).GetComponent<UIChargeBar>();
			bar.SetCharge(AutoGameControl.GetIns().currectHero.gameObject, 2.3f);
			bar.SetChargeNumber(1.4f);
			Host.Run(0.1f);
			Image[] pips = bar.transform.Cast<Transform>().Where(t => t.name == "Pip(Clone)").Select(t => t.GetChild(0).GetComponent<Image>()).ToArray();
			// A charge of 2.3 rounds up to three pips.
			Assert.Equal(3, pips.Length);
			// A charge number of 1.4 fills the first pip, leaves the second at 0.4 and the third
			// empty. Alphas are rounded to three decimals to compare floats.
			Assert.Equal(new[] { 1f, 0.4f, 0f }, pips.Select(p => (float)System.Math.Round(p.color.a, 3)));
			Assert.Equal(-20f, pips[0].transform.parent.GetComponent<RectTransform>().anchoredPosition.x, 3);
			NoExceptions();
		}

		[Fact]
		public void LifeBarShowsLifeOverMaxAndSlidesInAndOut()
		{
			UIGamePlay hud = BuildPlay();
			UILifeBar bar = hud.GetComponentInChildren<UILifeBar>();
			RectTransform rt = bar.GetComponent<RectTransform>();
			// The hidden life bar rests at y = -500.
			Assert.Equal(-500f, rt.anchoredPosition.y, 3);
			bar.SetLifeBar(100, 40);
			Assert.Equal(120f, bar.changeImg.rect.width, 3);
			// SetLifeBar takes the maximum first, then the current life: (100, 40).
			Assert.Equal("40", bar.clifetext.text);
			Assert.Equal("100", bar.tlifetext.text);
			bar.ShowLifeBar();
			// One second of real time, give or take the last frame's step.
			Host.Run(1.2f);
			// Shown, the bar slides to about -300 in one second of real time; hidden, it slides
			// back to about -500.
			Assert.InRange(rt.anchoredPosition.y, -305f, -295f);
			bar.HideLifeBar();
			Host.Run(1.2f);
			Assert.InRange(rt.anchoredPosition.y, -505f, -495f);

			// Shown again and hidden halfway in, the bar ends where it was hidden.
			bar.ShowLifeBar();
			Host.Run(0.5f);
			bar.HideLifeBar();
			Host.Run(1.2f);
			// A hide halfway through a show still ends at the hidden position.
			Assert.InRange(rt.anchoredPosition.y, -505f, -495f);
			NoExceptions();
		}

		[Fact]
		public void ClipsBarShowsTheRoundsAndATapReloadsWithTheTimerOverTheHero()
		{
			UIGamePlay hud = BuildPlay();
			Hero hero = AutoGameControl.GetIns().currectHero;
			GunShootBase gun = hero.GetComponentInChildren<GunShootBase>();
			float reload = gun.GetReloadDelay();
			// The bar counts the rounds of every gun in hand together.
			string rounds = "" + hero.GetComponentsInChildren<GunShootBase>().Sum(g => g.CurrectClips);
			Host.Run(reload + 0.5f);
			UIClipsBar bar = hero.GetComponentInChildren<UIClipsBar>();
			Assert.Equal(rounds, bar.num.text);
			Assert.Equal(1f, bar.filledImg.fillAmount, 3);
			Assert.False(bar.reloadbar.gameObject.activeSelf);

			Host.Click(bar.gameObject);
			Host.Run(reload / 2);
			Assert.True(bar.reloadbar.gameObject.activeSelf);
			// Halfway through the reload the fill is part-way, the reload bar shows and the HUD's
			// buff picture is on.
			Assert.InRange(bar.filledImg.fillAmount, 0.2f, 0.8f);
			Assert.True(hud.buffpic.gameObject.activeSelf);
			Host.Run(reload / 2 + 0.3f);
			Assert.False(bar.reloadbar.gameObject.activeSelf);
			// After the rest of the reload both are off, and the count is back to the full total.
			Assert.Equal(rounds, bar.num.text);
			Assert.False(hud.buffpic.gameObject.activeSelf);
			NoExceptions();
		}

		[Fact]
		public void GunShopSellsForGoldAndGemsAndRefusesWhenShort()
		{
			UIGamePlay hud = BuildPlay();
			GameObject shop = Push(hud, "UIGunShop");
			// Gun prices come from WeaponData for the current player level.
			WeaponData wd = ActorAttributeConfig.GetIns().GetWeaponData(Gm.GetPlayerLevel());
			int gold = Gm.GetCurrencyByType(CurrencyType.Gold);
			Tap(shop, "Board/GoldBuy/Buy");
			Assert.Equal(gold - wd.goldprice, Gm.GetCurrencyByType(CurrencyType.Gold));
			Weapon bought = Assert.Single(Gm.GetPlayerWeaponList());
			// A gold buy adds one weapon with a star level of 0 to 2 and shows its card.
			Assert.InRange(bought.starLevel, 0, 2);
			Assert.Equal("UIBuyWeapon", Top(hud));
			hud.RemoveUI(hud.GetTopUI());
			Host.Run(1f);

			int gems = Gm.GetCurrencyByType(CurrencyType.Gem);
			Tap(shop, "Board/GemBuy/Buy");
			Assert.Equal(gems - wd.gemprice, Gm.GetCurrencyByType(CurrencyType.Gem));
			Assert.Equal(2, Gm.GetPlayerWeaponList().Count);
			hud.RemoveUI(hud.GetTopUI());
			Host.Run(1f);

			Gm.SetCurrencyByType(CurrencyType.Gold, wd.goldprice - 1);
			Tap(shop, "Board/GoldBuy/Buy");
			// One gold short, nothing is bought and the gem shop opens.
			Assert.Equal(wd.goldprice - 1, Gm.GetCurrencyByType(CurrencyType.Gold));
			Assert.Equal(2, Gm.GetPlayerWeaponList().Count);
			Assert.Equal("UIGemShop", Top(hud));
			NoExceptions();
		}

		[Fact]
		public void BoughtGunCardRevealsItsStarsAndEquips()
		{
			UIGamePlay hud = BuildPlay();
			Gm.SetPlayerEquepWeaponList(new System.Collections.Generic.List<Weapon> { new Weapon("gun1", 0, 0, 0, -1, -1) });
			Weapon wp = new Weapon("gun2", 1, 3, 0, 0, -1);
			Gm.SetPlayerWeaponList(new System.Collections.Generic.List<Weapon> { wp });
			GameObject card = hud.PushUI(Resources.Load<GameObject>("prefeb/ui/UIBuyWeapon"));
			card.GetComponent<UIBuyWeapon>().SetGunInfor(wp, 1);
			Host.Run(1f);
			// Four of the five star markers light for this weapon, and only the first skill slot
			// shows.
			Assert.Equal(4, Enumerable.Range(0, 5).Count(i => card.transform.Find("Board/Card/Star" + i).gameObject.activeSelf));
			Assert.True(card.transform.Find("Board/Card/Skill0").gameObject.activeSelf);
			Assert.False(card.transform.Find("Board/Card/Skill1").gameObject.activeSelf);
			Tap(card, "Board/Equip");
			Assert.Equal(2, Gm.GetPlayerEquepWeaponList().Count);
			// Equip moves the weapon from the owned list into the equipped list, and with two guns
			// equipped the swap button appears.
			Assert.Empty(Gm.GetPlayerWeaponList());
			Assert.True(hud.swapBtn.gameObject.activeSelf);
			NoExceptions();
		}

		[Fact]
		public void GunUpgradeRaisesLevelForGoldEquipsAndSells()
		{
			UIGamePlay hud = BuildPlay();
			Gm.SetPlayerEquepWeaponList(new System.Collections.Generic.List<Weapon> { new Weapon("gun1", 0, 0, 0, -1, -1) });
			Gm.SetPlayerWeaponList(new System.Collections.Generic.List<Weapon> { new Weapon("gun2", 0, 1, 0, -1, -1), new Weapon("gun3", 0, 0, 0, -1, -1) });
			GameObject ui = Push(hud, "UIGunUpgrade");
			// The upgrade price is asked with the same three numbers gun1 was built with.
			int price = Resources.Load<GameObject>("prefeb/gun/gun1").GetComponent<GunAttribute>().GetGunUpgradePrice(0, 0, 0);
			int gold = Gm.GetCurrencyByType(CurrencyType.Gold);
			Tap(ui, "Board/Upgrade");
			Assert.Equal(1, Gm.GetPlayerEquepWeaponList()[0].gunLevel);
			Assert.Equal(gold - price, Gm.GetCurrencyByType(CurrencyType.Gold));

			// Rows: the equipped gun first, then the others; choose gun2 and equip it.
			ui.GetComponent<UIGunUpgrade>().ChooseWeapon(1);
			Tap(ui, "Board/Equep");
			Assert.Equal(new[] { "gun1", "gun2" }, Gm.GetPlayerEquepWeaponList().Select(w => w.gunID));

			// Both slots are full: equipping gun3 offers the slots, the second one takes it.
			ui.GetComponent<UIGunUpgrade>().ChooseWeapon(2);
			Tap(ui, "Board/Equep");
			// Both slots are full, so Equep opens a slot choice. Slot1 puts gun3 in the second
			// slot and sends gun2 back to the owned list.
			Assert.True(ui.transform.Find("Board/EquepChoose").gameObject.activeSelf);
			Tap(ui, "Board/EquepChoose/Slot1");
			Assert.Equal(new[] { "gun1", "gun3" }, Gm.GetPlayerEquepWeaponList().Select(w => w.gunID));
			Assert.Equal("gun2", Assert.Single(Gm.GetPlayerWeaponList()).gunID);

			gold = Gm.GetCurrencyByType(CurrencyType.Gold);
			ui.GetComponent<UIGunUpgrade>().ChooseWeapon(2);
			Tap(ui, "Board/SellBtn");
			Tap(ui, "Board/Sell/Yes");
			Assert.Empty(Gm.GetPlayerWeaponList());
			// gun2, now row 2, sells for GetGunCellPrice called with the three numbers it was
			// built with.
			Assert.Equal(gold + Resources.Load<GameObject>("prefeb/gun/gun2").GetComponent<GunAttribute>().GetGunCellPrice(0, 1, 0), Gm.GetCurrencyByType(CurrencyType.Gold));

			// A gun goes up to the player's level; short of gold the gem shop opens.
			ui.GetComponent<UIGunUpgrade>().ChooseWeapon(0);
			Assert.False(ui.transform.Find("Board/Upgrade").gameObject.activeSelf);
			// gun1, at level 1 after the upgrade, hides Upgrade and shows text 388 instead.
			Assert.Equal(TextConfig.GetIns().GetText(388), ui.transform.Find("Board/NeedLevelup").GetComponent<Text>().text);
			Gm.SetCurrencyByType(CurrencyType.Gold, 0);
			ui.GetComponent<UIGunUpgrade>().ChooseWeapon(1);
			Tap(ui, "Board/Upgrade");
			// With no gold, upgrading row 1 (gun3 in the second slot) leaves its level at 0 and
			// opens the gem shop.
			Assert.Equal(0, Gm.GetPlayerEquepWeaponList()[1].gunLevel);
			Assert.Equal("UIGemShop", Top(hud));
			NoExceptions();
		}

		// An upgrade lesson at the base: its panel closed before the lesson frames the upgrade ends
		// the lesson as passed, as closing it later does.
		static void CloseTheLessonsPanelAtOnce(int step, string npc)
		{
			Gm.SetTutoriolStep(step);
			SceneManager.LoadScene(Scenes.Base);
			// Twenty seconds give the base time to set up the lesson before the hero is placed on
			// the NPC.
			Host.Run(20f);
			AutoGameControl.GetIns().currectHero.transform.position = Find(npc).transform.position;
			Host.Run(0.5f);
			Tap("EnterBar");
			// Board/Close is tapped right after the panel opens, before the lesson frames its
			// upgrade button.
			Tap(AutoGameControl.GetIns().uigame.GetTopUI(), "Board/Close");
			Host.Run(3f);
			Assert.Null(AutoGameControl.GetIns().uigame.GetTopUI());
			// The step still goes up by one, no AutoTutorialTrigger is left in the scene, and the
			// controller is out of tutorial mode.
			Assert.Equal(step + 1, Gm.GetTutoriolStep());
			Assert.Null(Object.FindObjectOfType<AutoTutorialTrigger>());
			Assert.False(AutoGameControl.GetIns().isTutorial);
			NoExceptions();
		}

		[Fact]
		public void GunUpgradeLessonClosedWithoutAnUpgradeEnds()
		{
			CloseTheLessonsPanelAtOnce(5, "WeaponNpc");
			Assert.Equal(0, Gm.GetPlayerEquepWeaponList()[0].gunLevel);
		}

		[Fact]
		public void TalentLessonClosedWithoutAnUpgradeEnds()
		{
			CloseTheLessonsPanelAtOnce(7, "AttributeNpc");
			Assert.Equal(0, Gm.GetAttributeLevel(0));
		}

		[Fact]
		public void VideoGunFindsNoAdHere()
		{
			UIGamePlay hud = BuildPlay();
			GameObject shop = Push(hud, "UIGunShop");
			Tap(shop, "Board/VideoBuy/Buy");
			// With no ad, the video gun's progress stays 0, nothing is given and the shop stays on
			// top, greyed.
			Assert.Equal(0, Gm.GetVideoGunPros());
			Assert.Empty(Gm.GetPlayerWeaponList());
			Assert.Equal("UIGunShop", Top(hud));
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), shop.transform.Find("Board/VideoBuy/Buy").GetComponent<Image>().color);
			NoExceptions();
		}

		[Fact]
		public void TalentsRowByUnlockLevelAndUpgradeWithGemsUpToMax()
		{
			UIGamePlay hud = BuildPlay();
			GameObject ui = Push(hud, "UIAttribute");
			Transform content = ui.transform.Find("Board/Scroll/Content");
			AttributeConfig cf = AttributeConfig.GetIns();
			// Talents sharing an unlock level share a row, so the row count equals the number of
			// distinct unlock levels.
			Assert.Equal(cf.unlockLevel.Distinct().Count(), content.childCount);
			Assert.False(content.GetChild(0).Find("Lock").gameObject.activeSelf);
			// At the starting level the first row is open and the last row locked.
			Assert.True(content.GetChild(content.childCount - 1).Find("Lock").gameObject.activeSelf);

			// The first talent is chosen: upgrade it until its max, each time for its gem price.
			int gems = Gm.GetCurrencyByType(CurrencyType.Gem);
			for (int i = 0; i < cf.attriMaxLevel[0]; i++)
				Tap(ui, "Board/Module/Levelup");
			Assert.Equal(cf.attriMaxLevel[0], Gm.GetAttributeLevel(0));
			// Each level costs the same gemBasePrice[0], so reaching the max costs
			// attriMaxLevel[0] times that price. Levelup then hides.
			Assert.Equal(gems - cf.attriMaxLevel[0] * cf.gemBasePrice[0], Gm.GetCurrencyByType(CurrencyType.Gem));
			Assert.False(ui.transform.Find("Board/Module/Levelup").gameObject.activeSelf);

			// Another talent, short of gems: the gem shop opens and nothing changes.
			Tap(content.GetChild(0).gameObject, "Talent1");
			// One gem short for Talent1: its level stays 0 and the gem shop opens.
			Gm.SetCurrencyByType(CurrencyType.Gem, cf.gemBasePrice[1] - 1);
			Tap(ui, "Board/Module/Levelup");
			Assert.Equal(0, Gm.GetAttributeLevel(1));
			Assert.Equal("UIGemShop", Top(hud));
			NoExceptions();
		}
	}
}
