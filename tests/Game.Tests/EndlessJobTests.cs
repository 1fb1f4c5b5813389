/*
 * Drives endless mode from the home battle panel through GameLoad into InfiniteGame and back,
 * using taps, button sends and frame runs. Profile writes a save past the tutorials. Home and
 * Level open a scene on it and run it for a while, and Win and Lose run frames until the result
 * popup's buttons appear. Outcomes are read from the live UserInfo, the saved profile, the toast
 * list, and InfiniteGame's private _stage field, read through reflection. Prices and ruby rates
 * come from GameInfo for the city of the best stage, so the expected numbers follow the data
 * rather than fixed values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestGame;
using Object = UnityEngine.Object;

// Issue 15: endless mode (J32, J42-J45) from the battle panel through GameLoad to InfiniteGame, in the
// scenes the player builds, driven by their buttons and frames. With best stage 1 every level is
// stage 1 (lanes 0 and 1), which heroes 0 and 1 win.
public class EndlessJobTests
{
	// A save past the tutorials with a best stage, chips and gold.
	static void Profile(int bestStage, int chip, int gold)
	{
		// The edits are applied to the save that comes out of the tutorials, before any scene is
		// opened on it.
		PastTutorial(u =>
		{
			u._bestStage.Set(bestStage);
			u._money[(int)MONEY_TYPE.CHIP].Set(chip);
			u._money[(int)MONEY_TYPE.GOLD].Set(gold);
		});
	}

	static BattleScene Home(int bestStage, int chip)
	{
		// Gold is left at 0 here; only chips matter to the battle panel's price.
		Profile(bestStage, chip, 0);
		TestGame.Open("Home");
		// One second of frames lets Home finish building before its BattleScene is looked up.
		Engine.Run(1f);
		return Object.FindObjectOfType<BattleScene>();
	}

	// Endless level `level` (0-based) as a run reaches it, until the hero icons are in.
	static InfiniteGame Level(int level, int bestStage = 1, int gold = 0)
	{
		Profile(bestStage, 0, gold);
		// The level is set before the scene opens, because InfiniteGame reads it at start and
		// shows it 1-based ("LEVEL 1" for 0).
		GameSetting.I.infiniteLevel.Set(level);
		GameSetting.I.infiniteStage = -1;
		TestGame.Open("InfiniteGame");
		// Three seconds cover the level's opening until the hero icons can be placed.
		Engine.Run(3f);
		return Object.FindObjectOfType<InfiniteGame>();
	}

	static InfiniteGame Game() { return Object.FindObjectOfType<InfiniteGame>(); }

	/// <summary>
	/// Reads a private field; if it is renamed, GetField returns null and this throws instead of
	/// failing an assertion.
	/// </summary>
	static int Stage(InfiniteGame game) { return (int)typeof(InfiniteGame).GetField("_stage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game); }

	// What the button on that object sends (it must be shown) after a frame's Update pass; a scene it
	// loads starts in the next frame.
	static void Press(Component button)
	{
		// Fails with the button's name when the button is hidden, instead of sending to something
		// the player could not press.
		Assert.True(button.gameObject.activeInHierarchy, button.name + " hidden");
		Send(button);
	}

	// Heroes 0 and 1 on the two lanes, until the win screen shows its last button.
	static InfiniteWinResult Win(InfiniteGame game)
	{
		// Hero i goes on lane i, which wins stage 1.
		for (int i = 0; i < 2; i++)
			Place(i, i);
		var win = game._resultPopup._winResult;
		// Success is when the third result button becomes active; RunUntil stops at its limit of
		// 120, and the win then counts as failed.
		Assert.True(RunUntil(() => win._buttonAnimation[2].gameObject.activeInHierarchy, 120), "no win");
		return win;
	}

	static InfiniteLoseResult Lose(InfiniteGame game)
	{
		var lose = game._resultPopup._loseResult;
		// No hero is placed, so waiting for the second loss button to show is enough to lose.
		Assert.True(RunUntil(() => lose._buttonAnimation[1].gameObject.activeInHierarchy, 120), "no loss");
		// An extra second lets the loss screen fill its texts before they are read.
		Engine.Run(1f);
		return lose;
	}

	/// <summary>
	/// Price and rate tables are indexed by the city of the best stage's row.
	/// </summary>
	static CITY_TYPE City() { return GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType; }

	// A hero of the team hurt a minute ago.
	static void Injure(int slot)
	{
		// Injures whichever hero is equipped in that slot, with an injury time one minute in the
		// past.
		UserInfo.I.GetHeroInfo(UserInfo.I._equipedHero[slot].Get()).injuryTime = Ago(60);
	}

	static bool Injured() { return UserInfo.I.CheckEquipInjury(); }

	[Fact]
	public void J32_TheBattlePanelStartsEndlessModeForItsPriceAtLevelOne()
	{
		// 25 chips against the city's endless price; the chip balance after paying is checked as
		// 25 minus that price.
		var battle = Home(1, 25);
		Press(Button(battle, "InfinitePopup"));
		var popup = battle._infinitePopup;
		PriceInfo price = GameInfo.I._infinitePriceInfo[(int)City()];
		Assert.Equal(price.needMoney.Get().ToString(), popup._priceText.text);
		Assert.Equal(MONEY_TYPE.CHIP, price.moneyType);

		Press(Button(popup, "Ok"));
		Assert.Equal("GameLoad", Scene());
		Assert.Equal(25 - price.needMoney.Get(), Money(MONEY_TYPE.CHIP));
		// The payment is already in the saved profile when GameLoad opens, not only in memory.
		Assert.Equal(Money(MONEY_TYPE.CHIP), Saved()._money[(int)MONEY_TYPE.CHIP].Get());
		Assert.True(Saved()._isInfinitePlay);
		// One frame lets GameLoad create its InfiniteGameLoad, whose message is read next.
		Engine.Frame();
		Assert.Equal(Text(63), Object.FindObjectOfType<InfiniteGameLoad>()._msgText.text);

		// After 3.5 s the load scene hands over to InfiniteGame, at level index 0.
		Engine.Run(3.5f);
		Assert.Equal("InfiniteGame", Scene());
		Assert.Equal(0, GameSetting.I.infiniteLevel.Get());
		Assert.Equal("LEVEL 1", Game()._stageText.text);
		NoErrors();
	}

	[Fact]
	public void J32_AnInjuredTeamOrTooFewChipsStayHome()
	{
		var battle = Home(1, 100);
		// An injured team member blocks the start: a single toast appears and the 100 chips stay.
		Injure(0);
		Press(Button(battle, "InfinitePopup"));
		Press(Button(battle._infinitePopup, "Ok"));
		Assert.Equal(new[] { Text(204) }, Toasts());
		Assert.Equal(100, Money(MONEY_TYPE.CHIP));

		// With 9 chips the start is refused with a shortage popup, whose second button opens the
		// team point exchange while staying on Home.
		battle = Home(1, 9);
		Press(Button(battle, "InfinitePopup"));
		Press(Button(battle._infinitePopup, "Ok"));
		// Exactly one popup may be showing; Single throws if there are none or several.
		var popup = Object.FindObjectsOfType<Popup>().Single(p => p.gameObject.activeInHierarchy);
		Assert.Equal(string.Format(Text(324), Text(26)), popup._titleText.text);
		Press(Button(popup, "_buttonSprite1"));
		Assert.True(battle._tpExchangePopup.gameObject.activeInHierarchy);
		Assert.Equal("Home", Scene());
		Assert.Equal(9, Money(MONEY_TYPE.CHIP));
		NoErrors();
	}

	[Fact]
	public void J42_ALevelPicksAStageBelowTheBestButNoFifthAndRaisesGatesAndChizWithTheLevel()
	{
		// Level index 3 with best stage 20.
		var game = Level(3, 20);
		var stages = new HashSet<int> { Stage(game) };
		// Reopening the scene 30 times, one frame each, samples the stage picks; more than five
		// distinct picks must appear.
		for (int i = 0; i < 30; i++)
		{
			TestGame.Open("InfiniteGame");
			Engine.Frame();
			stages.Add(Stage(Game()));
		}
		Assert.True(stages.Count > 5);
		// Every pick is below the best stage and never one where (s + 1) is a multiple of five: s
		// = 4, 9, 14 and 19 are excluded, while s = 3 passes.
		Assert.All(stages, s => Assert.True(s < 20 && (s + 1) % 5 != 0, "stage " + s));

		Engine.Run(4f);
		game = Game();
		Assert.Equal("LEVEL 4", game._stageText.text);
		var gates = game._gateManager._gates.Where(g => g.gameObject.activeInHierarchy).ToList();
		Assert.NotEmpty(gates);
		// Gate level grows with the level: (int)(3 * 2 * infiniteGateLevelRate) for level index 3,
		// truncated after the multiply.
		Assert.All(gates, g => Assert.Equal((int)(3 * 2 * GameInfo.I._baseValueInfo.infiniteGateLevelRate.Get()), g.GetValue(BASE_VALUE_TYPE.LEVEL)));
		Assert.NotEmpty(Object.FindObjectsOfType<Chiz>());
		// Every chiz spawned at level index 3 has level 6.
		Assert.All(Object.FindObjectsOfType<Chiz>(), c => Assert.Equal(6, c.GetValue(BASE_VALUE_TYPE.LEVEL)));
		NoErrors();
	}

	[Fact]
	public void J43_AWonLevelShowsItsRubiesAndTakingThemPaysSavesAndGoesHome()
	{
		var game = Level(0);
		var win = Win(game);
		// rate is the rubies per level and gold the heal price for this city; on a win at level 0
		// the heal costs one times the recovery rate.
		int rate = GameInfo.I.GetInfiniteRubyRate(City()), gold = GameInfo.I.GetInfiniteRecoveryRate(City());
		Engine.Run(1f);
		Assert.Equal(string.Format(Text(64), 1), win._titleText.text);
		// The two ruby amounts are rate and 2 * rate: what is taken now and what the next level
		// would reach.
		Assert.Equal(new[] { rate.ToString(), (2 * rate).ToString() }, win._rubyNumText.Select(t => t.text));
		Assert.Equal(gold.ToString(), win._priceText.text);
		// The price is red because the profile has 0 gold.
		Assert.Equal(Color.red, win._priceText.color);

		// Healing for gold with none: refused.
		Press(win._buttonAnimation[2]);
		Assert.Equal(new[] { string.Format(Text((int)TEXT.CHECK_CURRENCY), Text((int)TEXT.GOLD)) }, Toasts());
		// The refused heal leaves the level index unchanged.
		Assert.Equal(0, GameSetting.I.infiniteLevel.Get());

		Press(win._buttonAnimation[0]);
		// Taking the rubies pays rate into both the live and the saved profile before the reward
		// popup shows.
		Assert.Equal(rate, Money(MONEY_TYPE.RUBY));
		Assert.Equal(rate, Saved()._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.True(RunUntil(() => game._rewardPopup._buttonObj.activeInHierarchy, 10));
		Assert.Equal(string.Format(Text(906), rate), game._rewardPopup._rubyNumText.text);
		Press(game._rewardPopup._buttonObj.transform);
		Assert.Equal("Home", Scene());
		NoErrors();
	}

	[Fact]
	public void J43_TheFreeNextLevelKeepsTheLandmarkHealth_ANewBestIsSaved_HealingCostsGold()
	{
		// 500 gold covers the heal later; 300 damage to the landmark shows whether the free next
		// level carries its health over.
		var game = Level(0, 1, 500);
		game._landMark.SetDamage(300);
		var win = Win(game);
		int hp = game._landMark.GetValue(BASE_VALUE_TYPE.HEALTH);
		Assert.True(hp <= 700);
		// The best endless stage stays 0 until a second level is won.
		Assert.Equal(0, UserInfo.I._bestInfiniteStage.Get());

		// The free next-level button reloads InfiniteGame at the next level and spends no gold.
		Press(win._buttonAnimation[1]);
		Engine.Frame();
		game = Game();
		Assert.Equal("LEVEL 2", game._stageText.text);
		// The landmark keeps the health it ended the win with, instead of being refilled.
		Assert.Equal(hp, game._landMark.GetValue(BASE_VALUE_TYPE.HEALTH));
		Assert.Equal(500, Money(MONEY_TYPE.GOLD));

		Engine.Run(3f);
		win = Win(game);
		// Winning level index 1 raises the best endless stage to 1.
		Assert.Equal(1, UserInfo.I._bestInfiniteStage.Get());
		// The free path saves nothing else: the new best is saved where it is set (GAPS 7.13).
		Assert.Equal(1, Saved()._bestInfiniteStage.Get());

		Injure(0);
		Press(win._buttonAnimation[2]);
		Engine.Frame();
		// The heal at level index 1 costs 2 * the recovery rate, twice the level-0 price, and the
		// remaining gold is saved.
		Assert.Equal(500 - 2 * GameInfo.I.GetInfiniteRecoveryRate(City()), Saved()._money[(int)MONEY_TYPE.GOLD].Get());
		Assert.False(Injured());
		game = Game();
		Assert.Equal("LEVEL 3", game._stageText.text);
		// Healing also refills the landmark to its maximum health for the next level.
		Assert.Equal(game._landMark.GetValue(BASE_VALUE_TYPE.MAX_HEALTH), game._landMark.GetValue(BASE_VALUE_TYPE.HEALTH));
		NoErrors();
	}

	[Fact]
	public void J44_ALossRetriesTheSameStageForGoldOrGivesUpForAFifthOfTheRubies()
	{
		var game = Level(5, 12, 0);
		// The retry price after a loss at level index 5 is 3 * 6 * the recovery rate; the profile
		// is given 50 more than that.
		int rate = GameInfo.I.GetInfiniteRubyRate(City()), price = 3 * 6 * GameInfo.I.GetInfiniteRecoveryRate(City());
		UserInfo.I._money[(int)MONEY_TYPE.GOLD].Set(price + 50);
		var lose = Lose(game);
		// Giving up pays a fifth of five levels of rubies, truncated to an int.
		Assert.Equal(((int)(5 * rate * 0.2f)).ToString(), lose._rubyNumText.text);
		Assert.Equal(price.ToString(), lose._priceText.text);

		int stage = Stage(game);
		Injure(1);
		Press(lose._buttonAnimation[1]);
		Engine.Frame();
		game = Game();
		// A retry replays the same stage at the same level (still "LEVEL 6") and clears the
		// injury.
		Assert.Equal(stage, Stage(game));
		Assert.Equal("LEVEL 6", game._stageText.text);
		// The 50 gold left after paying is already saved.
		Assert.Equal(50, Saved()._money[(int)MONEY_TYPE.GOLD].Get());
		Assert.False(Injured());

		lose = Lose(game);
		Press(lose._buttonAnimation[1]);
		// The second retry finds only 50 gold and is refused with the currency toast.
		Assert.Equal(new[] { string.Format(Text((int)TEXT.CHECK_CURRENCY), Text((int)TEXT.GOLD)) }, Toasts());
		// Give-up rubies saved before Home opens (GAPS 7.13).
		Press(lose._buttonAnimation[0]);
		// The give-up rubies are in the saved profile, and Home is open.
		Assert.Equal((int)(5 * rate * 0.2f), Saved()._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.Equal("Home", Scene());
		NoErrors();
	}

	[Fact]
	public void J45_PauseShowsTheRubiesAndResumesOrGivesUp()
	{
		// The pause's next button closes it (resumes), its give-up button gives up (J44).
		var game = Level(5);
		// The pause shows three ruby amounts: 5 * rate, 6 * rate and the give-up fifth of 5 *
		// rate.
		int rate = GameInfo.I.GetInfiniteRubyRate(City());
		Press(Button(game, "PauseButton"));
		Assert.True(GameSetting.I.isGamePause);
		Assert.Equal(new[] { 5 * rate, 6 * rate, (int)(5 * rate * 0.2f) }.Select(n => n.ToString()), game._pausePopup._rubyNumText.Select(t => t.text));
		float time = GameTimeMgr.I.time;
		// A second of frames while paused must not advance game time.
		Engine.Run(1f);
		Assert.Equal(time, GameTimeMgr.I.time);

		Press(Button(game, "NextButton"));
		Assert.False(GameSetting.I.isGamePause);
		// Escape while playing opens the pause popup again.
		Escape();
		Assert.True(game._pausePopup.gameObject.activeInHierarchy);

		Press(Button(game, "GiveUpButton"));
		Assert.Equal("Home", Scene());
		// Giving up from the pause pays the same fifth as giving up from the loss screen.
		Assert.Equal((int)(5 * rate * 0.2f), Saved()._money[(int)MONEY_TYPE.RUBY].Get());
		NoErrors();
	}
}
