using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;
using Object = UnityEngine.Object;

// The tutorial jobs (JOBS J72, J77-J79, issue 19): the first-play game tutorial, the home tutorial, the
// later tutorial states and the replay from settings, driven by taps, drags and the scenes' buttons.
public class TutorialJobTests
{
	// Screen points: the middle, hero icon i's skill button.
	static readonly Vector3 Middle = P(360, 640);
	static Vector3 Skill(int i) { return P(140 + 220 * i, 203); }

	// A new profile: Load, Title, and the title's tap into the first-play Game.
	static void FirstPlay()
	{
		TestGame.Reset();
		SceneManager.LoadScene("Load");
		Engine.Run(3f);
		Tap(Middle);
		Engine.Frame();
		Assert.Equal("Game", Scene());
	}

	static bool Shown(GAME_TUTORIAL_TYPE step) { return GameTutorial.I._tutorialObjs[(int)step].activeSelf; }

	// The guided steps (to WAIT, or the game's end when the lanes clear first) as a player goes through them: a tap on a tap step, a hero icon dragged onto an open lane
	// on a hero step, the skill of a hero on the field (a drop when none is left there: it passes the step too).
	static void PlaySteps()
	{
		var heroes = Object.FindObjectOfType<HeroManager>();
		var gates = Object.FindObjectOfType<GateManager>();
		for (int n = 0; n < 600 && GameTutorial.I.GetCurState() != GAME_TUTORIAL_TYPE.WAIT && !GameSetting.I.isGameOver; n++)
		{
			var step = GameTutorial.I.GetCurState();
			int placed = Array.FindIndex(heroes._hero, h => h.CheckInit() && gates.CheckSkill(h.GetValue(BASE_VALUE_TYPE.LINE)));
			bool cutIn = Object.FindObjectOfType<SkillDirection>().IsActive();
			if (Shown(step) && (step <= GAME_TUTORIAL_TYPE.ATTRIBUTE || step == GAME_TUTORIAL_TYPE.MANA))
				Tap(Middle);
			else if (placed >= 0 && !cutIn && GameSetting.I.isGamePause && (Shown(GAME_TUTORIAL_TYPE.SKILL) || !Shown(step)))
				Tap(Skill(placed));
			else if (Shown(step))
			{
				int hero = Array.FindIndex(heroes._heroIcons, i => i.GetComponent<BoxCollider>().enabled);
				Place(hero, Enumerable.Range(0, 4).First(gates.CheckLine));
			}
			else
				Engine.Run(0.25f);
		}
	}

	// The four tap steps, up to the first hero step (paused at the first chiz).
	static void ToFirstHeroStep()
	{
		for (int i = 0; i < 4; i++)
		{
			Tap(Middle);
			Engine.Run(3f);
		}
		Assert.True(Shown(GAME_TUTORIAL_TYPE.HERO_CENTER_1));
	}

	// Runs the game until it ends (each lane cleared, or the clock).
	static void PlayToTheEnd()
	{
		for (int n = 0; n < 200 && !GameSetting.I.isGameClear && !GameSetting.I.isGameOver; n++)
			Engine.Run(1f);
		Engine.Run(8f);
	}

	// J77: a new profile's first game is the tutorial; its steps lead to a win that moves the profile to the
	// home tutorial, and the result's OK goes Home.
	[Fact]
	public void FirstPlayTutorialWinsIntoTheHomeTutorial()
	{
		FirstPlay();
		PlaySteps();
		PlayToTheEnd();

		var result = Object.FindObjectOfType<ResultPopup>();
		int cards = Object.FindObjectsOfType<RewardCard>().Count(c => c.GetCardType() != CARD_TYPE.CARD_NONE);
		Assert.Equal(cards * GameInfo.I._baseValueInfo.tutorialCardGold.Get() + Build.Get<int>(result, "_playGold"), Money(MONEY_TYPE.GOLD));
		// Gates removed, counted from the tutorial's own row (3 lanes).
		Assert.Equal(3 - Object.FindObjectOfType<GateManager>().GetLineCount(), Money(MONEY_TYPE.GATE));
		Press(result._buttonObj.transform);
		Engine.Run(1f);
		Assert.Equal("Home", Scene());
		Assert.True(HomeTutorial.I._tutorialObjs[(int)HOME_TUTORIAL_TYPE.MOVE_HERO_SCENE].activeSelf);
		Assert.Equal(0, UserInfo.I._stage.Get());
		TestGame.Restart();
		SceneManager.LoadScene("Load");
		Engine.Run(0.1f);
		Assert.Equal(TUTORIAL_STATE.HOME, UserInfo.I._tutorialState);
		NoErrors();
	}

	// The tutorial starts paused at WELCOME (text 501) with the pause button hidden and the back key ignored; a
	// tap steps to LANDMARK, whose tap resumes the game until the gates are up (10 HP each, lane 3 unused).
	[Fact]
	public void GameTutorialStartsPausedAndATapAdvancesIt()
	{
		FirstPlay();
		Assert.True(Shown(GAME_TUTORIAL_TYPE.WELCOME));
		Assert.Equal(TextInfo.I.GetText(501), GameTutorial.I._text[0].text);
		Assert.True(GameSetting.I.isGamePause);
		Assert.False(Object.FindObjectOfType<MainGame>()._pauseButton.activeSelf);
		Escape();
		Assert.Null(Object.FindObjectOfType<PausePopup>());

		Tap(Middle);
		Assert.Equal(GAME_TUTORIAL_TYPE.LANDMARK, GameTutorial.I.GetCurState());
		Assert.True(Shown(GAME_TUTORIAL_TYPE.LANDMARK));
		Tap(Middle);
		Engine.Run(2f);
		Assert.True(Shown(GAME_TUTORIAL_TYPE.GATE));
		Assert.True(GameSetting.I.isGamePause);
		var gates = Object.FindObjectOfType<GateManager>()._gates;
		Assert.All(gates.Take(3), g => Assert.Equal(10, g.GetValue(BASE_VALUE_TYPE.MAX_HEALTH)));
		Assert.False(gates[3].transform.parent.gameObject.activeSelf);
		NoErrors();
	}

	// A hero step pauses the game at the first chiz and waits: a tap does nothing, a hero dropped on a lane
	// resumes the game and arms the next step.
	[Fact]
	public void HeroStepWaitsForAHeroDrop()
	{
		FirstPlay();
		ToFirstHeroStep();
		Assert.NotEmpty(Object.FindObjectsOfType<Chiz>());
		float time = GameTimeMgr.I.time;
		Tap(Middle);
		Engine.Run(1f);
		Assert.True(Shown(GAME_TUTORIAL_TYPE.HERO_CENTER_1));
		Assert.Equal(time, GameTimeMgr.I.time);

		Place(0, 0);
		Assert.False(GameSetting.I.isGamePause);
		Assert.Equal(GAME_TUTORIAL_TYPE.HERO_MOVE, GameTutorial.I.GetCurState());
		Assert.False(Shown(GAME_TUTORIAL_TYPE.HERO_MOVE));
		Engine.Run(1f);
		Assert.True(GameTimeMgr.I.time > time);
		NoErrors();
	}

	// J72: the replay from settings runs the tutorial again (after an endless run too: chiz at the tutorial's
	// level, heroes 0-2 at level 0); its win goes straight Home and leaves the profile's progress as it was.
	[Fact]
	public void ReplayFromSettingsLeavesProgressAlone()
	{
		OpenHome(TUTORIAL_STATE.OVER, HOME_TUTORIAL_TYPE.RUBY_GET, p => { p._stage.Set(4); p._heroList[0].level.Set(3); });
		GameSetting.I.infiniteLevel.Set(3);
		int gold = Money(MONEY_TYPE.GOLD);
		var battle = Object.FindObjectOfType<BattleScene>();
		Press(battle, "SettingPopup");
		Press(Object.FindObjectsOfType<SettingButton>().Single(b => b.GetComponent<tk2dButton>().messageIndex == (int)SETTING_TYPE.TUTORIAL));
		Press(Object.FindObjectOfType<Popup>()._buttonSprite[1]);
		Engine.Frame();
		Assert.Equal("Game", Scene());
		Assert.True(Shown(GAME_TUTORIAL_TYPE.WELCOME));
		ToFirstHeroStep();
		Assert.All(Object.FindObjectsOfType<Chiz>(), c => Assert.Equal(0, c.GetValue(BASE_VALUE_TYPE.LEVEL)));
		Assert.Equal(0, Object.FindObjectOfType<HeroManager>()._hero[0].GetValue(BASE_VALUE_TYPE.LEVEL));
		PlaySteps();
		PlayToTheEnd();
		Assert.Equal("Home", Scene());
		Assert.Equal(gold, Money(MONEY_TYPE.GOLD));
		Assert.Equal(4, UserInfo.I._stage.Get());
		Assert.Equal(TUTORIAL_STATE.OVER, UserInfo.I._tutorialState);
		NoErrors();
	}

	// A profile in a tutorial state at a home tutorial step (saved), changed by `edit`, then Home.
	static void OpenHome(TUTORIAL_STATE state, HOME_TUTORIAL_TYPE step, Action<UserInfo> edit = null)
	{
		TestGame.Home(u =>
		{
			u._tutorialState = state;
			u._homeTutorialType = step;
			edit?.Invoke(u);
		}, 0.5f);
	}

	static HOME_TUTORIAL_TYPE Step() { return UserInfo.I._homeTutorialType; }

	static bool Shown(HOME_TUTORIAL_TYPE step) { return HomeTutorial.I._tutorialObjs[(int)step].activeSelf; }

	// Closes the top reward popup by a tap on its OK, once it shows.
	static void CloseReward()
	{
		Engine.Run(4f);
		Press(Build.Get<GameObject>(Popups().Last(), "_buttonObj"));
		Engine.Run(0.5f);
	}

	static void Tab(int panel) { Press(Object.FindObjectOfType<Bottom>()._buttonSprite[panel]); Engine.Run(0.5f); }

	static float PanelX() { return Object.FindObjectOfType<Home>()._sceneParent.transform.localPosition.x; }

	// J78: the home tutorial from its first step (scrolling locked) through the hero, potion, patrol and ruby
	// steps; the ruby reward ends it (RECOVERY, saved), back on the battle panel with scrolling on.
	[Fact]
	public void HomeTutorialWalksToTheRubyReward()
	{
		OpenHome(TUTORIAL_STATE.HOME, HOME_TUTORIAL_TYPE.MOVE_HERO_SCENE);
		Assert.True(Shown(HOME_TUTORIAL_TYPE.MOVE_HERO_SCENE));
		Assert.Equal(TextInfo.I.GetText(512), HomeTutorial.I._text[0].text);
		float x = PanelX();
		Drag(P(600, 640), P(100, 640));
		Engine.Run(0.5f);
		Assert.Equal(x, PanelX());
		Tap(Middle);

		Tab(1);
		Assert.Equal(HOME_TUTORIAL_TYPE.HERO_SET_MSG, Step());
		Press(Object.FindObjectsOfType<HeroSet>().Single(s => s._setButton.messageIndex == 0)._setButton);
		CloseReward();
		Assert.Equal(HOME_TUTORIAL_TYPE.HERO_GET_MSG, Step());
		Tap(Middle);
		CloseReward();
		Assert.Equal(NEW_STATE_TYPE.VIEW, UserInfo.I.GetHeroInfo(GameInfo.I._baseValueInfo.tutorialHero.Get()).newState);
		Assert.Equal(GameInfo.I._baseValueInfo.tutorialPotion.Get(), Money(MONEY_TYPE.POTION));
		CloseReward();
		Assert.Equal(HOME_TUTORIAL_TYPE.MOVE_PATROL_SCENE, Step());

		Tab(3);
		var patrol = Object.FindObjectOfType<PatrolScene>();
		var box = Object.FindObjectsOfType<PatrolBox>().Single(b => b.GetComponent<tk2dButton>().messageIndex == 0);
		Press(box._buttonSprite);
		Assert.Equal(HOME_TUTORIAL_TYPE.SELECT_PATROL_TYPE, Step());
		Press(patrol._patrolPopup, "Patrol1");
		Assert.Equal(HOME_TUTORIAL_TYPE.PATROL_RETURN, Step());
		Press(box._buttonSprite);
		int rubies = Money(MONEY_TYPE.RUBY);
		CloseReward();
		Assert.True(Shown(HOME_TUTORIAL_TYPE.RUBY_GET));
		Assert.Equal(rubies + GameInfo.I._baseValueInfo.tutorialRuby.Get(), Money(MONEY_TYPE.RUBY));
		CloseReward();

		Assert.Equal(TUTORIAL_STATE.RECOVERY, UserInfo.I._tutorialState);
		Assert.Equal((int)SCENE_TYPE.BATTLE, Build.Get<int>(Object.FindObjectOfType<Home>(), "_curSceneIndex"));
		x = PanelX();
		Drag(P(600, 640), P(100, 640));
		Engine.Run(0.5f);
		Assert.NotEqual(x, PanelX());
		TestGame.Restart();
		SceneManager.LoadScene("Load");
		Engine.Run(0.1f);
		Assert.Equal(TUTORIAL_STATE.RECOVERY, UserInfo.I._tutorialState);
		NoErrors();
	}

	// J78 after a restart: a reward step skips ahead (its reward was given as it opened), a half-made patrol
	// choice restarts at the hero choice.
	[Theory]
	[InlineData(HOME_TUTORIAL_TYPE.HERO_GET, HOME_TUTORIAL_TYPE.POTION_GET)]
	[InlineData(HOME_TUTORIAL_TYPE.SELECT_PATROL_TYPE, HOME_TUTORIAL_TYPE.SELECT_PATROL_HERO)]
	public void ResumedHomeTutorialPicksItsStep(HOME_TUTORIAL_TYPE saved, HOME_TUTORIAL_TYPE step)
	{
		OpenHome(TUTORIAL_STATE.HOME, saved, p => p.AddNewHero(3));
		Assert.Equal(step, Step());
		Assert.True(Shown(step));
		Assert.False(Shown(saved));
		NoErrors();
	}

	// Saved at the patrol return with the patrol already collected: the restart goes on to the last step, the
	// rubies, where Next (PatrolRewardPopup's call) does nothing; saved at the rubies, the restart ends it.
	[Fact]
	public void LastStepIsEndedOnlyByItsReward()
	{
		OpenHome(TUTORIAL_STATE.HOME, HOME_TUTORIAL_TYPE.PATROL_RETURN, p => p.AddNewHero(3));
		Assert.True(Shown(HOME_TUTORIAL_TYPE.RUBY_GET));
		HomeTutorial.I.Next();
		Assert.Equal(HOME_TUTORIAL_TYPE.RUBY_GET, Step());
		Assert.True(Shown(HOME_TUTORIAL_TYPE.RUBY_GET));
		NoErrors();

		TestGame.Restart();
		SceneManager.LoadScene("Load");
		Engine.Run(0.1f);
		SceneManager.LoadScene("Home");
		Engine.Run(0.5f);
		Assert.Equal(TUTORIAL_STATE.RECOVERY, UserInfo.I._tutorialState);
		Assert.False(Shown(HOME_TUTORIAL_TYPE.RUBY_GET));
		NoErrors();
	}

	// The tutorial hero already owned (a reward card can give it) is not added a second time.
	[Fact]
	public void TutorialHeroAlreadyOwnedIsNotAddedAgain()
	{
		OpenHome(TUTORIAL_STATE.HOME, HOME_TUTORIAL_TYPE.HERO_GET_MSG, p => p.AddNewHero(3));
		int heroes = UserInfo.I._heroList.Count;
		Tap(Middle);
		Assert.True(Shown(HOME_TUTORIAL_TYPE.HERO_GET));
		Assert.Equal(heroes, UserInfo.I._heroList.Count);
		Assert.Equal(NEW_STATE_TYPE.VIEW, UserInfo.I.GetHeroInfo(3).newState);
		NoErrors();
	}

	// J79: past the home tutorial, reaching stage index 9 shows Popup(53, 55) and moves to EXCHANGE (exchange
	// badge); an exchange moves to LANDMARK, a landmark upgrade to OVER (saved).
	[Fact]
	public void LaterTutorialStatesMoveOnWithTheBattlePanel()
	{
		OpenHome(TUTORIAL_STATE.RECOVERY, HOME_TUTORIAL_TYPE.RUBY_GET, p =>
		{
			p._stage.Set(9);
			p._bestStage.Set(9);
			p.SetMoney(1000, MONEY_TYPE.TEAM_POINT, false);
			p.SetMoney(100000, MONEY_TYPE.GOLD, false);
		});
		var popup = Object.FindObjectOfType<Popup>();
		Assert.Equal(TextInfo.I.GetText(53), popup._titleText.text);
		Assert.Equal(TextInfo.I.GetText(55), popup._msgText.text);
		Assert.Equal(TUTORIAL_STATE.EXCHANGE, UserInfo.I._tutorialState);
		var battle = Object.FindObjectOfType<BattleScene>();
		Assert.True(battle._noticeObj[0].activeSelf);
		Escape();

		Press(battle, "ExchangePopup");
		Press(battle._tpExchangePopup, "Ok");
		Assert.Equal(TUTORIAL_STATE.LANDMARK, UserInfo.I._tutorialState);
		Engine.Run(3f);
		Press(battle._exchangeResultPopup._buttonObj);
		Press(battle, "LandMarkUpgradePopup");
		Press(battle._landMarkUpgradePopup._buttonSprite[0]);
		Assert.Equal(TUTORIAL_STATE.OVER, UserInfo.I._tutorialState);
		TestGame.Restart();
		SceneManager.LoadScene("Load");
		Engine.Run(0.1f);
		Assert.Equal(TUTORIAL_STATE.OVER, UserInfo.I._tutorialState);
		NoErrors();
	}

	// In RECOVERY a hero's death in a stage leaves it uninjured; past it the death is saved as an injury.
	[Theory]
	[InlineData(TUTORIAL_STATE.RECOVERY, false)]
	[InlineData(TUTORIAL_STATE.OVER, true)]
	public void HeroDeathInjuresOnlyPastRecovery(TUTORIAL_STATE state, bool injured)
	{
		PastTutorial(u => u._tutorialState = state);
		SceneManager.LoadScene("Game");
		Engine.Run(4f);
		Place(0, 0);
		Engine.Run(2f);
		var hero = Object.FindObjectOfType<HeroManager>()._hero[0];
		Assert.True(hero.CheckInit());
		hero.SetDamage(1000000f);
		Engine.Run(2f);
		Assert.Equal(injured, !string.IsNullOrEmpty(UserInfo.I.GetHeroInfo(UserInfo.I._equipedHero[0].Get()).injuryTime));
		NoErrors();
	}
}
