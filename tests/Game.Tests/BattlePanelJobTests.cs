using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using Object = UnityEngine.Object;

// The battle panel's jobs (JOBS J21-J30, issue 12): the Home scene as the player builds it, driven
// by its buttons and frames, on a save past the tutorials.
public class BattlePanelJobTests
{
	BattleScene _battle;

	// Home on the battle panel; `setup` changes the fresh profile before it is saved and Home opens.
	void Home(Action<UserInfo> setup = null)
	{
		TestGame.Home(setup, 0f);
		_battle = Object.FindObjectOfType<BattleScene>();
	}

	// J21: after a win (ResultPopup's SetStage) the panel rolls from the old stage to the new one
	// and shows its city, special-stage mark and progress; team points and gates are drawn.
	[Fact]
	public void PanelRollsToTheStageWonAndShowsItsBox()
	{
		Home(u => { u._stage.Set(3); u.SetStage(4); });
		Assert.Equal(3, GameSetting.I.prevStage);
		Engine.Run(0.2f);

		NoErrors();
		Assert.Equal(string.Format(Text(205), 5), _battle._stageText.text);
		Assert.Equal(-1, GameSetting.I.prevStage);
		Assert.Equal(Text(601), _battle._cityText.text);
		Assert.True(_battle._bossSprite.gameObject.activeSelf);
		Assert.Equal(-161f + 322f * 4 / 9, _battle._gageArrowObj.transform.localPosition.x, 3);
		Assert.Equal("0/1000", _battle._tpGageText.text);
		Assert.Equal("0/20", _battle._gateGageText.text);
	}

	// J21: when the team-point timer runs out the level goes up, the timer restarts, and it is saved.
	[Fact]
	public void TeamPointTimerRunningOutRaisesTheLevel()
	{
		Home(u => u._teamPointTime.Set(-599));
		Engine.Run(1.5f);

		NoErrors();
		Assert.Equal(1, UserInfo.I._teamPointLevel.Get());
		Assert.Equal(1, Saved()._teamPointLevel.Get());
		Assert.Equal(string.Format(Text(206), 2), _battle._tpLevelText.text);
		Assert.Equal("0/1500", _battle._tpGageText.text);
	}

	// J21 tutorial: reaching stage index 9 in RECOVERY shows its popup and saves the EXCHANGE state
	// once (GAPS 7.12: no save each frame of the roll).
	[Fact]
	public void ReachingTheTenthStageInRecoveryMovesTheTutorialToExchange()
	{
		Home(u => { u._tutorialState = TUTORIAL_STATE.RECOVERY; u._stage.Set(8); u.SetStage(9); });
		Engine.Run(0.3f);

		NoErrors();
		Assert.Equal(Text(53), Assert.IsType<Popup>(Assert.Single(Popups()))._titleText.text);
		Assert.Equal(TUTORIAL_STATE.EXCHANGE, Saved()._tutorialState);
		Assert.True(_battle._noticeObj[0].activeSelf);
		Assert.Equal("stage_boss_icon", _battle._bossSprite.spriteName);
	}

	// J22 and GAPS 7.12: the arrows move the stage within the city list, unsaved; the last stage's
	// popup opens once when that stage is shown, not on every frame of the roll to it.
	[Fact]
	public void StageArrowsStayWithinTheCitiesAndTheLastStagePopupOpensOnce()
	{
		Home(u => u._stage.Set(27));
		Press(_battle, "StageNext");
		Assert.Equal(string.Format(Text(205), 29), _battle._stageText.text);
		Assert.Empty(Popups());
		Press(_battle, "StageNext");
		Assert.Equal(Text(59), Assert.IsType<Popup>(Assert.Single(Popups()))._titleText.text);
		Escape();
		Press(_battle, "StageNext");
		Assert.Equal(29, UserInfo.I._stage.Get());
		Assert.Empty(Popups());
		Assert.Equal(27, Saved()._stage.Get());

		UserInfo.I._stage.Set(0);
		Press(_battle, "StagePrev");
		Assert.Equal(0, UserInfo.I._stage.Get());
		NoErrors();

		Home(u => { u._stage.Set(28); u.SetStage(29); });
		Engine.Run(0.3f);
		NoErrors();
		Assert.Single(Popups());
	}

	// J23: sally with a healthy team and no loss goes through GameLoad to the stage.
	[Fact]
	public void SallyStartsTheStageThroughGameLoad()
	{
		Home();
		Press(_battle, "Sally");
		Assert.Equal("GameLoad", Scene());
		Assert.Equal(-1, GameSetting.I.infiniteLevel.Get());
		Assert.False(GameSetting.I.isBuff);
		Engine.Run(3.5f);

		NoErrors();
		Assert.Equal("Game", Scene());
	}

	// J23: an injured equipped hero stops the sally with a toast; full team points ask first, and OK
	// goes on.
	[Fact]
	public void SallyRefusesAnInjuredTeamAndAsksAtFullTeamPoints()
	{
		Home(u => u.GetHeroInfo(u._equipedHero[0].Get()).injuryTime = u.GetDateString());
		Press(_battle, "Sally");
		Assert.Equal(new[] { Text(204) }, Toasts());
		Assert.Equal("Home", Scene());
		NoErrors();

		Home(u => u._money[(int)MONEY_TYPE.TEAM_POINT].Set(1000));
		Press(_battle, "Sally");
		var popup = Assert.IsType<Popup>(Assert.Single(Popups()));
		Assert.Equal(Text(229), popup._titleText.text);
		Press(popup, "_buttonSprite1");
		NoErrors();
		Assert.Equal("GameLoad", Scene());
	}

	// J23 after a loss: the buff popup; its buff costs rubies, saved (GAPS 7.13), and the stage
	// starts buffed.
	[Fact]
	public void AfterALossTheBuffBoughtWithRubiesStartsABuffedStage()
	{
		Home(u => { GameSetting.I.isGameLose = true; u._money[(int)MONEY_TYPE.RUBY].Set(15); });
		Press(_battle, "Sally");
		Assert.Same(_battle._buffPopup, Assert.Single(Popups()));
		Press(_battle._buffPopup, "GoBuffGame");

		NoErrors();
		Assert.Equal("GameLoad", Scene());
		Assert.True(GameSetting.I.isBuff);
		Assert.False(GameSetting.I.isGameLose);
		Assert.Equal(5, Saved()._money[(int)MONEY_TYPE.RUBY].Get());
	}

	// J23: rubies short for the buff: the shortage popup, whose OK leads to the shop's ruby section.
	[Fact]
	public void BuffWithTooFewRubiesLeadsToTheRubyShop()
	{
		Home(u => { GameSetting.I.isGameLose = true; u._money[(int)MONEY_TYPE.RUBY].Set(9); });
		Press(_battle, "Sally");
		Press(_battle._buffPopup, "GoBuffGame");
		var popup = Assert.IsType<Popup>(Popups().Last());
		Assert.Equal(string.Format(Text(324), Text(905)), popup._titleText.text);
		Press(popup, "_buttonSprite1");

		AssertShop(400f);
		Assert.False(_battle._buffPopup.gameObject.activeSelf);
		Assert.Equal(9, Money(MONEY_TYPE.RUBY));
	}

	// The shop panel reached, scrolled to a section whose boxes a tap reaches.
	static void AssertShop(float sectionY)
	{
		Engine.Run(0.3f);
		NoErrors();
		var home = Object.FindObjectOfType<Home>();
		Assert.Equal(-1440f, home._sceneParent.transform.localPosition.x);
		Assert.Equal(sectionY, Object.FindObjectOfType<ShopScene>()._shopList.transform.localPosition.y);
		if (sectionY == 400f)
			TapShopBox<RubyBox>();
		else if (sectionY == 850f)
			TapShopBox<GoldBox>();
		else
			TapShopBox<TicketBox>();
	}

	// J24: a skip grants one card per gate, team points and gates, advances the stage, pays a ticket
	// and saves; its OK closes it and the panel rolls to the new stage.
	[Fact]
	public void SkipGrantsTheStageRewardsAndAdvancesTheStage()
	{
		Home(u => { u._stage.Set(5); u._bestStage.Set(8); u._money[(int)MONEY_TYPE.TICKET].Set(1); });
		Press(_battle, "SkipPopup");
		Assert.Equal(string.Format(Text(242), 7), _battle._stageSkipPopup._stageText.text);
		int gates = GameInfo.I.GetStageGateCount(6);
		Press(_battle._stageSkipPopup, "Ok");

		var saved = Saved();
		Assert.Equal(6, saved._stage.Get());
		Assert.Equal(0, saved._money[(int)MONEY_TYPE.TICKET].Get());
		Assert.Equal(gates, saved._money[(int)MONEY_TYPE.GATE].Get());
		Assert.Equal(GameInfo.I.GetTeamPoint(gates), saved._money[(int)MONEY_TYPE.TEAM_POINT].Get());
		Engine.Run(6f);
		Press(_battle._skipResultPopup, "_buttonObj");
		Engine.Run(1f);

		NoErrors();
		Assert.False(_battle._skipResultPopup.gameObject.activeSelf);
		Assert.Equal(string.Format(Text(205), 7), _battle._stageText.text);
		Assert.Equal(gates + "/20", _battle._gateGageText.text);
		Assert.Equal(Color.red, _battle._skipCostText.color);
	}

	// J24 errors: boss stages, the first stage and stages not below the best are refused with a
	// toast; with no ticket the ticket popup opens, and it leads to the shop's ticket section (J25).
	[Fact]
	public void SkipRefusesBossFirstAndUnbeatenStagesAndAsksForTickets()
	{
		Home(u => { u._stage.Set(9); u._bestStage.Set(12); });
		Press(_battle, "SkipPopup");
		foreach (var (stage, text) in new[] { (9, 45), (0, 240), (12, 240) })
		{
			UserInfo.I._stage.Set(stage);
			Press(_battle._stageSkipPopup, "Ok");
			Assert.Equal(new[] { Text(text) }, Toasts());
			Engine.Run(1.1f);
		}
		UserInfo.I._stage.Set(5);
		Press(_battle._stageSkipPopup, "Ok");
		Assert.Same(_battle._ticketChargePopup, Popups().Last());
		Assert.Equal(5, UserInfo.I._stage.Get());
		Press(_battle._ticketChargePopup, "Ok");

		AssertShop(1030f);
		Assert.Empty(Popups());
	}

	// J25: the ticket "+" of the panel leads to the shop's ticket section.
	[Fact]
	public void ChargeTicketOpensTheTicketShop()
	{
		Home();
		Press(_battle, "ChargeTicket");
		AssertShop(1030f);
	}

	// J26: with enough gates the whole gate balance buys three gold cards, granted and saved; too
	// few gates only show a toast.
	[Fact]
	public void GateRewardSpendsTheGatesForGoldCards()
	{
		Home(u => u._money[(int)MONEY_TYPE.GATE].Set(19));
		Press(_battle, "GateReward");
		Assert.Equal(new[] { Text(238) }, Toasts());
		Assert.Equal(19, Money(MONEY_TYPE.GATE));

		UserInfo.I._money[(int)MONEY_TYPE.GATE].Set(20);
		Press(_battle, "GateReward");
		var saved = Saved();
		Assert.Equal(0, saved._money[(int)MONEY_TYPE.GATE].Get());
		Assert.True(new[] { MONEY_TYPE.GOLD, MONEY_TYPE.RUBY, MONEY_TYPE.CHIP, MONEY_TYPE.TICKET }.Sum(m => saved._money[(int)m].Get()) > 0);
		Engine.Run(3f);
		Press(_battle._gateRewardPopup, "_buttonObj");

		NoErrors();
		Assert.Empty(Popups());
		Assert.Equal("0/20", _battle._gateGageText.text);
	}

	// J27: the extension costs rubies by the time left (250 s of 600 in steps of 60: 5 x 5), raises
	// the level, restarts the timer and saves.
	[Fact]
	public void ExtendRaisesTheTeamPointLevelForRubies()
	{
		Home(u => { u._money[(int)MONEY_TYPE.RUBY].Set(100); u._teamPointTime.Set(-350); });
		Press(_battle, "ExtendPopup");
		Press(_battle._tpExtendPopup, "Ok");

		NoErrors();
		var saved = Saved();
		Assert.Equal(75, saved._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.Equal(1, saved._teamPointLevel.Get());
		Assert.InRange(TimeInfo.I._playTime - saved._teamPointTime.Get(), 0f, 0.05f);
		Assert.Equal(string.Format(Text(225), 2, 1500), _battle._tpExtendPopup._valueText[0].text);
	}

	// J27 errors: rubies short → the shortage popup, whose OK leads to the shop's ruby section; at
	// the last level only a toast.
	[Fact]
	public void ExtendRefusedForShortRubiesAndAtTheLastLevel()
	{
		Home();
		Press(_battle, "ExtendPopup");
		Press(_battle._tpExtendPopup, "Ok");
		var popup = Assert.IsType<Popup>(Popups().Last());
		Assert.Equal(string.Format(Text(324), Text(905)), popup._titleText.text);
		Press(popup, "_buttonSprite1");
		AssertShop(400f);
		Assert.Equal(0, UserInfo.I._teamPointLevel.Get());

		Home(u => u._teamPointLevel.Set(GameInfo.I._teamPointInfo.Count));
		Press(_battle, "ExtendPopup");
		Assert.Equal(new[] { Text(237) }, Toasts());
		Assert.Empty(Popups());
		NoErrors();
	}

	// J28: the exchange turns team points into chips (TP x 0.001 x stage x (city + 1)) and the gold
	// of half the stage, and sets the stage back to half; saved.
	[Fact]
	public void ExchangeTurnsTeamPointsIntoChipsAndGoldAtHalfTheStage()
	{
		Home(u => { u._stage.Set(10); u._money[(int)MONEY_TYPE.TEAM_POINT].Set(1000); });
		Press(_battle, "ExchangePopup");
		Assert.Equal("20", _battle._tpExchangePopup._chipNumText.text);
		Press(_battle._tpExchangePopup, "Ok");

		var saved = Saved();
		Assert.Equal(5, saved._stage.Get());
		Assert.Equal(20, saved._money[(int)MONEY_TYPE.CHIP].Get());
		Assert.Equal(GameInfo.I.GetStageTotalGold(5), saved._money[(int)MONEY_TYPE.GOLD].Get());
		Assert.Equal(0, saved._money[(int)MONEY_TYPE.TEAM_POINT].Get());
		Engine.Run(6f);
		Press(_battle._exchangeResultPopup, "_buttonObj");
		Engine.Run(1f);

		NoErrors();
		Assert.Empty(Popups());
		Assert.Equal(string.Format(Text(205), 6), _battle._stageText.text);
	}

	// J28 errors: before the exchangeable stage, and when the chips come to 0, only a toast.
	[Fact]
	public void ExchangeRefusedBeforeItsStageAndForNoChips()
	{
		Home(u => { u._stage.Set(3); u._money[(int)MONEY_TYPE.TEAM_POINT].Set(1000); });
		Press(_battle, "ExchangePopup");
		Press(_battle._tpExchangePopup, "Ok");
		Assert.Equal(new[] { string.Format(Text(241), 5) }, Toasts());
		Engine.Run(1.1f);

		UserInfo.I._stage.Set(4);
		UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Set(200);
		Press(_battle._tpExchangePopup, "Ok");
		Assert.Equal(new[] { Text(239) }, Toasts());
		Assert.Equal(4, UserInfo.I._stage.Get());
		Assert.Same(_battle._tpExchangePopup, Assert.Single(Popups()));
		NoErrors();
	}

	// J29: a health upgrade costs the level's gold, raises the level in LandMarkLevelUpPopup, saves;
	// its OK closes it and the panel shows the new level.
	[Fact]
	public void LandmarkUpgradeRaisesHealthForGold()
	{
		Home(u => u._money[(int)MONEY_TYPE.GOLD].Set(1000));
		Press(_battle, "LandMarkUpgradePopup");
		Press(_battle._landMarkUpgradePopup, "_buttonSprite0");

		var saved = Saved();
		Assert.Equal(800, saved._money[(int)MONEY_TYPE.GOLD].Get());
		Assert.Equal(1, saved._landMarkHpLevel.Get());
		Engine.Run(5f);
		Press(_battle._landMarkLevelUpPopup, "_buttonObj");

		NoErrors();
		Assert.Same(_battle._landMarkUpgradePopup, Assert.Single(Popups()));
		Assert.Equal(string.Format(Text(28), 2), _battle._hpLevelText.text);
		Assert.Equal("400", _battle._landMarkUpgradePopup._priceText[0].text);
	}

	// J29 errors: gold short → the shortage popup → the shop's gold section; a maxed stat → toast;
	// both maxed → the popup does not open.
	[Fact]
	public void LandmarkUpgradeRefusedForShortGoldAndAtMaxLevel()
	{
		int max = 0;
		Home(u => { max = GameInfo.I._landMarkPriceInfo.Count; u._landMarkDmgLevel.Set(max); });
		Press(_battle, "LandMarkUpgradePopup");
		Press(_battle._landMarkUpgradePopup, "_buttonSprite1");
		Assert.Equal(new[] { string.Format(Text(141), Text(217) + " " + Text(19)) }, Toasts());
		Press(_battle._landMarkUpgradePopup, "_buttonSprite0");
		var popup = Assert.IsType<Popup>(Popups().Last());
		Assert.Equal(string.Format(Text(324), Text(903)), popup._titleText.text);
		Press(popup, "_buttonSprite1");
		AssertShop(850f);
		Assert.False(_battle._landMarkUpgradePopup.gameObject.activeSelf);

		Home(u => { u._landMarkDmgLevel.Set(max); u._landMarkHpLevel.Set(max); });
		Press(_battle, "LandMarkUpgradePopup");
		Assert.Equal(new[] { string.Format(Text(141), Text(217)) }, Toasts());
		Assert.Empty(Popups());
		NoErrors();
	}

	// J30: ranking and achievements sign in to the game services first, then show their screens.
	[Fact]
	public void RankingAndAchievementsSignInThenShowTheirScreens()
	{
		Home();
		Press(_battle, "Ranking");
		Engine.Frame();
		Assert.True(NGameCenterManager.Instance.IsLogin());
		Assert.Empty(Plugins.GoogleGamesManager.ShownUI);
		Press(_battle, "Ranking");
		Press(_battle, "Achivement");

		NoErrors();
		Assert.Equal(new[] { "leaderboards", "achievements" }, Plugins.GoogleGamesManager.ShownUI);
	}
}
