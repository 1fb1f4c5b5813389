using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using Object = UnityEngine.Object;

// Issue 13: a stage played from Home (J33-J41) in the Game scene the player builds, with the real
// managers and data. Screen points: hero icon i at (140 + 220 i, 88); lane drop zones 0 top left,
// 1 bottom left, 2 bottom right, 3 top right; the pause button top right; the pause popup's quit
// and resume buttons; the result's OK button.
public class StageJobTests
{
	static readonly Vector3 PauseButton = new Vector3(670, 1230, 0), QuitButton = new Vector3(260, 490, 0), ResumeButton = new Vector3(460, 490, 0), OkButton = new Vector3(360, 190, 0);

	// What a button wired to the handler sends, after the frame's Update pass.
	static void Send(Component c, string message)
	{
		Engine.Frame(() => c.gameObject.SendMessage(message, 0));
	}

	// Home, "Go", the loading screen, then the stage until its clock runs (gates up, icons in).
	static MainGame Stage(int stage = 0, Action setup = null)
	{
		TestGame.Home(u => u._stage.Set(stage));
		setup?.Invoke();
		Send(Object.FindObjectOfType<BattleScene>(), "OnSally");
		Engine.Run(3.5f);
		Assert.Equal("Game", Scene());
		Engine.Run(3f);
		return Object.FindObjectOfType<MainGame>();
	}

	static Hero Hero(int slot) { return Object.FindObjectOfType<HeroManager>()._hero[slot]; }

	static ResultPopup Result(float seconds)
	{
		var result = Object.FindObjectOfType<MainGame>()._resultPopup;
		Assert.True(RunUntil(() => result._buttonObj.activeInHierarchy, seconds), "no result");
		return result;
	}

	static string SavedJson() { return O2Util.Decrypt("CHANGEME", File.ReadAllText(Path.Combine(TestGame.Folder, "UserInfo.txt"))); }

	[Fact]
	public void J33_GoShowsAnEnemyOfTheStageThenLoadsTheGameAfterThreeSeconds()
	{
		TestGame.Home();
		Send(Object.FindObjectOfType<BattleScene>(), "OnSally");
		Engine.Frame();

		Assert.Equal("GameLoad", Scene());
		var load = Object.FindObjectOfType<NormalGameLoad>();
		Assert.Contains(load._chizNameText.text, GameInfo.I._chizStageInfo[0].chizIndex.Select(i => Text(1701 + i)));
		Engine.Run(2.9f);
		Assert.Equal("GameLoad", Scene());
		Engine.Run(0.2f);
		Assert.Equal("Game", Scene());
		NoErrors();
	}

	[Fact]
	public void J34_TheStageOpensItsLanesGatesAndHeroesAndStartsTheClock()
	{
		var main = Stage(0);

		Assert.Equal("STAGE 1", main._stageText.text);
		// Stage 1 uses lanes 0 and 1: their gates are up, lanes 2 and 3 are hidden.
		var gates = main._gateManager._gates;
		Assert.Equal(new[] { true, true, false, false }, gates.Select(g => g.gameObject.activeInHierarchy));
		Assert.Equal(2, main._gateManager.GetLineCount());
		Assert.Equal(UserInfo.I._equipedHero.Select(h => h.Get()), Enumerable.Range(0, 3).Select(i => Hero(i).GetValue(BASE_VALUE_TYPE.OBJECT_INDEX)));
		string clock = main._timeText.text;
		Engine.Run(2f);
		Assert.NotEqual(clock, main._timeText.text);
		Assert.NotEmpty(Object.FindObjectsOfType<Chiz>());
		NoErrors();
	}

	[Fact]
	public void J35_AHeroIconDraggedOntoAnOpenLanePutsTheHeroThere()
	{
		Stage(0);

		Place(0, 0);
		Assert.True(Hero(0).gameObject.activeInHierarchy);
		Assert.Equal(0, Hero(0).GetValue(BASE_VALUE_TYPE.LINE));
		// Lane 2 is closed on stage 1, and a drop below the field (by the icons) is on no lane: no hero goes.
		Place(1, 2);
		Drag(new Vector3(580, 88, 0), new Vector3(360, 150, 0));
		Assert.False(Hero(1).gameObject.activeInHierarchy);
		Assert.False(Hero(2).gameObject.activeInHierarchy);
		NoErrors();
	}

	[Fact]
	public void J37_AHeroThatDiesShowsDeadIsInjuredAndSaved()
	{
		var main = Stage(14);
		for (int i = 0; i < 3; i++)
			Place(i, i);

		Func<int, HeroInfo> info = i => UserInfo.I.GetHeroInfo(UserInfo.I._equipedHero[i].Get());
		Assert.True(RunUntil(() => Enumerable.Range(0, 3).Any(i => info(i).injuryTime != ""), 30));
		int slot = Enumerable.Range(0, 3).First(i => info(i).injuryTime != "");
		Assert.Equal(0, Hero(slot).GetValue(BASE_VALUE_TYPE.HEALTH));
		Assert.False(main._heroManager._heroIcons[slot].GetComponent<BoxCollider>().enabled);
		Assert.Contains(main._talkBox._msgText.text, Enumerable.Range(0, 3).Select(i => Text(912 + 24 + i)));
		Assert.Equal(UserInfo.GetJson(), SavedJson());
		NoErrors();
	}

	[Fact]
	public void J38_EachTapOnTheWalkingCheeseDropsCoinsThatFlyToTheCounter()
	{
		var main = Stage(0, () => GameInfo.I._baseValueInfo.cheeseProb.Set(100));
		var cheese = main._cheeseManager._cheese;
		Assert.True(RunUntil(() => cheese.gameObject.activeInHierarchy, 45));
		Engine.Run(1f);
		int coins = GoldManager.I.GetGold();

		Tap(cheese.transform.position + new Vector3(360, 640, 0));
		Assert.InRange(GoldManager.I.GetGold(), coins + 1, coins + 3);
		Assert.True(RunUntil(() => Object.FindObjectOfType<GoldManager>()._goldText.text == GoldManager.I.GetGold().ToString(), 5));
		NoErrors();
	}

	[Fact]
	public void J37_J39_HeroesClearBothLanesAndTheWinGrantsCardsGoldGatesPointsAndTheNextStage()
	{
		var main = Stage(0);
		int gold = Money(MONEY_TYPE.GOLD);
		Place(0, 0);
		Place(1, 1);

		// The first lane cleared: a lane talk line (two lanes: 3 - 1 left).
		Assert.True(RunUntil(() => main._gateManager.GetLineCount() == 1, 60));
		Assert.Contains(main._talkBox._msgText.text, Enumerable.Range(0, 3).Select(i => Text(912 + 15 + 2 * 3 + i)));
		var result = Result(60);

		Assert.True(GameSetting.I.isGameClear);
		Assert.Equal(Text(901), result._titleText.text);
		int cardGold = main._cardManager._rewardCards.Where(c => c._nameText.text == Text(903)).Sum(c => int.Parse(c._rewardText.text.Substring(1)));
		int resultGold = int.Parse(result._goldValueText.text.Substring(1));
		Assert.True(resultGold >= GoldManager.I.GetGold());
		// Perfect (doubled gold) only when the landmark took no damage.
		Assert.Equal(main._landMark.GetValue(BASE_VALUE_TYPE.HEALTH) == main._landMark.GetValue(BASE_VALUE_TYPE.MAX_HEALTH), result._perfectBox.activeSelf);
		Assert.Equal(gold + cardGold + resultGold, Money(MONEY_TYPE.GOLD));
		Assert.Equal(2, Money(MONEY_TYPE.GATE));
		Assert.Equal(GameInfo.I.GetTeamPoint(2), Money(MONEY_TYPE.TEAM_POINT));
		Assert.Equal(1, UserInfo.I._stage.Get());
		Assert.Equal(UserInfo.GetJson(), SavedJson());

		Tap(OkButton);
		Engine.Frame();
		Assert.Equal("Home", Scene());
		NoErrors();
	}

	// A field card's arc (CardManager.GetCard) is one path whatever the frame rate: a progress drawn twice is one place.
	[Fact]
	public void AFieldCardsArcDoesNotDriftFromFrameToFrame()
	{
		Engine.Reset();
		var card = new GameObject("Card");
		card.AddComponent<tk2dSprite>();
		var move = new CurveMove(new Vector3(-200f, 300f, 0f), new Vector3(100f, 600f, 0f), Vector3.one, Vector3.one);

		move.Move(card, 0.5f);
		Vector3 half = card.transform.position;
		move.Move(card, 0.5f);
		Assert.Equal(half, card.transform.position);
	}

	[Fact]
	public void J39_TheClockRunningOutWinsTheStageWithNoGatesRemoved()
	{
		var main = Stage(0);
		var result = Result(95);

		Assert.True(GameSetting.I.isGameClear);
		Assert.Equal("00:00", main._timeText.text);
		Assert.Equal(0, Money(MONEY_TYPE.GATE));
		Assert.Equal(GameInfo.I.GetTeamPoint(0), Money(MONEY_TYPE.TEAM_POINT));
		Assert.Equal(1, UserInfo.I._stage.Get());
		NoErrors();
	}

	[Fact]
	public void J40_TheLandmarkFallingLosesPaysOnlyTheCoinsAndKeepsTheStage()
	{
		var main = Stage(9);
		int gold = Money(MONEY_TYPE.GOLD);
		// Once the landmark is hit, the talk lines are those of its hit steps (99, 75, 50, 25 %).
		Assert.True(RunUntil(() => Enumerable.Range(915, 12).Select(Text).Contains(main._talkBox._msgText.text), 60));
		var result = Result(120);

		Assert.False(GameSetting.I.isGameClear);
		Assert.True(GameSetting.I.isGameLose);
		Assert.Equal(0, main._landMark.GetValue(BASE_VALUE_TYPE.HEALTH));
		Assert.Equal(Text(909), result._loseMsgText.text);
		Assert.Equal(gold + GoldManager.I.GetGold(), Money(MONEY_TYPE.GOLD));
		Assert.Equal(0, Money(MONEY_TYPE.TEAM_POINT));
		Assert.Equal(9, UserInfo.I._stage.Get());

		Tap(OkButton);
		Engine.Frame();
		Assert.Equal("Home", Scene());
		NoErrors();
	}

	// A building attacker's splash asks for "Tower,LandMark," (BuildingAttack names no enemy):
	// the empty name matches nothing, so chiz beside the landmark are not hit (GAPS 7.14).
	[Fact]
	public void ASplashOnBuildingsHitsOnlyTheLandmark()
	{
		var main = Stage(0);
		Chiz near = null;
		Assert.True(RunUntil(() => (near = Object.FindObjectsOfType<Chiz>().FirstOrDefault(c => (c.transform.position - main._landMark.transform.position).magnitude < 250)) != null, 30));

		var hits = new System.Collections.Generic.List<Base>();
		TargetManager.I.AddTargetInRange(hits, "Tower,LandMark,", main._landMark.transform.position, 300, near.GetValue(BASE_VALUE_TYPE.LINE));
		Assert.Equal(new Base[] { main._landMark }, hits);
		NoErrors();
	}

	[Fact]
	public void J41_PauseStopsTheGameTheBackKeyToo_ResumeGoesOn()
	{
		var main = Stage(0);
		Place(0, 0);

		Tap(PauseButton);
		Assert.True(GameSetting.I.isGamePause);
		Assert.True(main._pausePopup.gameObject.activeInHierarchy);
		float time = GameTimeMgr.I.time;
		Vector3 at = Hero(0).transform.position;
		Engine.Run(2f);
		Assert.Equal(time, GameTimeMgr.I.time);
		Assert.Equal(at, Hero(0).transform.position);

		Tap(ResumeButton);
		Assert.False(GameSetting.I.isGamePause);
		Assert.False(main._pausePopup.gameObject.activeInHierarchy);
		Engine.Run(1f);
		Assert.True(GameTimeMgr.I.time > time);

		Escape();
		Assert.True(GameSetting.I.isGamePause);
		Escape();
		Assert.False(GameSetting.I.isGamePause);
		NoErrors();
	}

	[Fact]
	public void J41_QuittingFromThePauseWithMissilesInFlightGoesHome()
	{
		Stage(0);
		Place(2, 0);
		Assert.True(RunUntil(() => Object.FindObjectsOfType<Missile>().Any(m => m.GetTarget() is Chiz), 30));

		Tap(PauseButton);
		Tap(QuitButton);

		Assert.Equal("Home", Scene());
		Assert.Equal(0, UserInfo.I._stage.Get());
		NoErrors();
	}
}
