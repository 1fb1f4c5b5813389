/*
 * Exercises the Home scene's panels, counters and badges and its hero panel through taps, drags
 * and button presses on a save past the tutorials. Heroes opens Home with an optional profile edit
 * and taps the hero tab. Box and Pick find collection boxes through the active HeroSet rows, three
 * boxes per row. Tests check the live UserInfo, the saved profile and the toast list. Each test
 * ends with NoErrors, so any logged error fails it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// Issue 11: the home screen and heroes (JOBS.md J5-J8, J10-J20), each through the Home scene the
// player builds, with a save past the tutorials.
public class HomeJobTests
{
	/// <summary>
	/// Index of gold in the money arrays, kept as an int for indexing.
	/// </summary>
	const int Gold = (int)MONEY_TYPE.GOLD;

	// Home on a save past the tutorials, edited first (what the game's own play would have given), then
	// the hero panel, reached by a tap on its bottom tab (x -178 of the bar with tab 2 selected).
	static HeroScene Heroes(Action<UserInfo> edit = null)
	{
		// The edit runs on the profile before Home builds, so the panels show the edited state
		// from the first frame.
		TestGame.Home(edit);
		Tap(182, 69);
		// Half a second lets the slide to the hero panel finish.
		Engine.Run(0.5f);
		return UnityEngine.Object.FindObjectOfType<HeroScene>();
	}

	// Collection box i (row i / 3, slot i % 3), as HeroSet numbers them.
	static HeroBox Box(HeroScene hero, int i)
	{
		// Only active rows count, so the template row is skipped; for example, i = 4 is row 1,
		// slot 1.
		var rows = Build.All<HeroSet>(hero._collection.gameObject).Where(s => s.gameObject.activeSelf).ToList();
		return rows[i / 3]._heroBox[i % 3];
	}

	// Collection box i picked by a tap: its row scrolls to the top, the buttons below it in reach.
	static HeroBox Pick(HeroScene hero, int i)
	{
		var box = Box(hero, i);
		Press(box);
		// 0.3 s lets the row's scroll to the top settle before its buttons are pressed.
		Engine.Run(0.3f);
		return box;
	}

	static tk2dButton Button(HeroBox box) { return box.GetComponent<tk2dButton>(); }

	static string Text(Component c) { return c.GetComponent<Text>().text; }

	static Popup SharedPopup() { return UnityEngine.Object.FindObjectOfType<Popup>(); }

	static string Badge(int panel)
	{
		var n = UnityEngine.Object.FindObjectOfType<Bottom>()._noticeSprite[panel];
		// A hidden badge returns null, a shown one its number text ("3" or "!").
		return n.gameObject.activeSelf ? n.transform.FindChild("NumText").GetComponent<TextMesh>().text : null;
	}

	// J5
	[Fact]
	public void HomeOpensOnTheBattleTabWithTheMoneyCounters()
	{
		// Gold 12345 is shown with a thousands separator as "12,345"; the first counter is not set
		// and shows 0.
		var home = TestGame.Home(u => { u._money[Gold].Set(12345); u._money[(int)MONEY_TYPE.RUBY].Set(7); });

		// The battle panel sits at x 0; the hero panel is at 720 and patrol at -720.
		Assert.Equal(0f, home._sceneParent.transform.localPosition.x);
		Assert.Equal("Battle", home._bottom._buttonText.text);
		Assert.Equal(new[] { "0", "12,345", "7" }, home._changeAbleText._text.Select(t => t.text));
		NoErrors();
	}

	// J6: 500 units move a panel; 200 units in 0.15 s (a flick) too; 200 units over 0.35 s snap back.
	[Fact]
	public void ASwipeMovesOnePanelAndASlowShortDragSnapsBack()
	{
		var home = TestGame.Home();

		// A 500-unit drag to the left moves one panel, to patrol.
		Drag(P(600, 640), P(100, 640));
		Engine.Run(0.5f);
		Assert.Equal(-720f, home._sceneParent.transform.localPosition.x);
		Assert.Equal("Patrol", home._bottom._buttonText.text);

		Drag(P(300, 640), P(500, 640));
		Engine.Run(0.5f);
		Assert.Equal("Battle", home._bottom._buttonText.text);

		// The extra argument stretches the same 200-unit drag into the slow case, so the panel
		// snaps back to battle.
		Drag(P(300, 640), P(500, 640), 20);
		Engine.Run(0.5f);
		Assert.Equal(0f, home._sceneParent.transform.localPosition.x);
		Assert.Equal("Battle", home._bottom._buttonText.text);
		NoErrors();
	}

	[Fact]
	public void SwipesAreIgnoredWhileAPopupLocksScrolling()
	{
		var hero = Heroes();
		// The info popup opens on the hero panel and locks scrolling while it shows.
		Press(hero._deck._heroBox[0]._buttons[1]);
		Assert.True(hero._infoPopup.gameObject.activeSelf);

		Drag(P(600, 640), P(100, 640));
		Engine.Run(0.5f);

		// The panel stays at the hero panel's 720 after the swipe.
		Assert.Equal(720f, UnityEngine.Object.FindObjectOfType<Home>()._sceneParent.transform.localPosition.x);
		NoErrors();
	}

	// J7
	[Fact]
	public void TheHeroTabMovesToTheHeroPanel()
	{
		var home = TestGame.Home();

		Tap(182, 69);
		Engine.Run(0.5f);

		Assert.Equal(720f, home._sceneParent.transform.localPosition.x);
		Assert.Equal("Heroes", home._bottom._buttonText.text);
		// The selected tab widens to 233.
		Assert.Equal(233f, home._bottom._buttonSprite[1].dimensions.x);
		NoErrors();
	}

	// J8: the "+" buttons above the counters.
	[Fact]
	public void ChargeButtonsOpenTheShopSectionsAndTheTeamPointExchange()
	{
		var home = TestGame.Home();
		var shop = UnityEngine.Object.FindObjectOfType<ShopScene>();

		// The gold "+" scrolls the shop list to 850; the ruby "+" at x 660 scrolls it to 400.
		Tap(430, 1230);
		Assert.Equal("Shop", home._bottom._buttonText.text);
		Assert.Equal(850f, shop._shopList.transform.localPosition.y);
		TapShopBox<GoldBox>();
		Tap(660, 1230);
		Assert.Equal(400f, shop._shopList.transform.localPosition.y);
		TapShopBox<RubyBox>();

		// The left "+" goes back to battle and opens the team point exchange popup there.
		Tap(200, 1230);
		Engine.Run(0.5f);
		Assert.Equal("Battle", home._bottom._buttonText.text);
		Assert.True(UnityEngine.Object.FindObjectOfType<BattleScene>()._tpExchangePopup.gameObject.activeSelf);
		NoErrors();
	}

	// J10: heroes: one for each hero ready for a level-up or a skill-up, one for each set that can be
	// raised; warehouse: the next weapon affordable; patrol: no hero out.
	[Fact]
	public void BadgesCountWhatCanBeRaisedOrBought()
	{
		TestGame.Home(u =>
		{
			// Chips equal to the first weapon's price make the warehouse badge show "!".
			u._money[(int)MONEY_TYPE.CHIP].Set(GameInfo.I._wpPriceInfo[0].needMoney.Get());
			u._heroList[0].cardNum.Set(2);
			u._heroList[1].medalNum.Set(1);
			// Hero 2 at max level with 99 cards must not add to the hero count.
			u._heroList[2].level.Set(GameInfo.I._cardPriceInfo.Count);
			u._heroList[2].cardNum.Set(99);
		});

		// hero 0's cards, hero 1's medals, set 0 (its heroes all above level -1); not hero 2 at max level.
		Assert.Equal("3", Badge((int)SCENE_TYPE.HERO));
		Assert.Equal("!", Badge((int)SCENE_TYPE.WAREHOUSE));
		Assert.Equal("!", Badge((int)SCENE_TYPE.PATROL));
		NoErrors();
	}

	// J11
	[Fact]
	public void TheRosterShowsTheTeamAndEverySetAndMarksNewHeroesSeen()
	{
		// Hero 4 joins marked NEW; opening the panel shows the mark and switches the state to
		// VIEW.
		var hero = Heroes(u => u.AddNewHero(4).newState = NEW_STATE_TYPE.NEW);

		Assert.Equal(new[] { "May", "Boombox", "Robert" }, hero._deck._heroBox.Select(b => b._nameText.text));
		// Three starting heroes plus hero 4 owned, out of 12.
		Assert.Equal("4/12", hero._collection._heroNumText.text);
		var kitten = Box(hero, 4);
		Assert.Equal("Kitten", kitten._nameText.text);
		// The gauge shows 0 of the 2 cards needed.
		Assert.Equal("0/2", Text(kitten._heroRostrum.transform.FindChild("GageBack/Gage/GageText")));
		Assert.Equal(new[] { "Equip", "Info" }, kitten._buttons.Select(b => Text(b.transform.FindChild("ButtonText"))));
		Assert.True(kitten._heroRostrum.transform.FindChild("NewSprite").gameObject.activeSelf);
		Assert.Equal(NEW_STATE_TYPE.VIEW, UserInfo.I.GetHeroInfo(4).newState);
		Assert.Equal("Not owned", Text(Box(hero, 5)._heroRostrum.transform.FindChild("LevelText")));
		// An unowned box sends OnInfo instead of selecting.
		Assert.Equal("OnInfo", Button(Box(hero, 5)).messageName);
		NoErrors();
	}

	// J12
	[Fact]
	public void SelectingABoxRaisesItAndATapBehindTheBoxesCancels()
	{
		var hero = Heroes(u => u.AddNewHero(3));
		var box = Box(hero, 3);

		// Selecting box 3 raises its row to y 332; a tap at (670, 440), behind the boxes, clears
		// the selection.
		Press(Button(box));
		Engine.Run(0.5f);
		Assert.True(box._selectSprite.gameObject.activeSelf);
		Assert.Equal(332f, hero._collection._heroSetPrefab.transform.parent.localPosition.y);

		Tap(670, 440);
		Assert.False(box._selectSprite.gameObject.activeSelf);
		NoErrors();
	}

	// J13
	[Fact]
	public void InfoShowsAnOwnedHerosUpgradesAndWhereAnotherIsFound()
	{
		var hero = Heroes(u => u._money[Gold].Set(50));
		var info = hero._infoPopup;

		Press(hero._deck._heroBox[0]._buttons[1]);
		Assert.Equal("May", info._titleText.text);
		// The level-up price is 100, shown in red because the profile has only 50 gold.
		Assert.Equal("100", Text(info._buttons[0].transform.FindChild("PriceText")));
		Assert.Equal(Color.red, info._buttons[0].transform.FindChild("PriceText").GetComponent<Text>().color);
		Assert.Equal("OnSkillUpgradePopup", info._buttons[1].messageName);
		// An owned hero's popup hides the location text.
		Assert.False(info._locationText.gameObject.activeSelf);

		info.ClosePopup();
		// Unowned hero 4 shows where it is found and no upgrade buttons.
		Press(Button(Box(hero, 4)));
		Assert.Equal("Kitten", info._titleText.text);
		Assert.Equal("Found in Desert", info._locationText.text);
		Assert.All(info._buttons, b => Assert.False(b.gameObject.activeSelf));
		NoErrors();
	}

	// J14
	[Fact]
	public void LevelUpSpendsCardsAndGoldAndIsSaved()
	{
		// 1000 gold and 3 cards, with an injury 10 s old that the level-up is expected to clear.
		var hero = Heroes(u => { u._money[Gold].Set(1000); u._heroList[0].cardNum.Set(3); u._heroList[0].injuryTime = Ago(10); });
		Press(hero._deck._heroBox[0]._buttons[1]);

		Press(hero._infoPopup._buttons[0]);

		var may = UserInfo.I.GetHeroInfo(0);
		// Two cards and 100 gold are spent: 3 - 2 = 1 card and 1000 - 100 = 900 gold, with the
		// injury time emptied.
		Assert.Equal((1, 1, 900, ""), (may.level.Get(), may.cardNum.Get(), UserInfo.I._money[Gold].Get(), may.injuryTime));
		Assert.Equal(1, Saved().GetHeroInfo(0).level.Get());
		// Six seconds let the level-up popup's animation finish before its level text is read.
		Engine.Run(6f);
		Assert.Equal("Lv.2", Text(hero._levelUpPopup._heroRostrum.transform.FindChild("LevelText")));
		hero._levelUpPopup.ClosePopup();
		Assert.False(hero._levelUpPopup.gameObject.activeSelf);
		// The next level-up costs 200.
		Assert.Equal("200", Text(hero._infoPopup._buttons[0].transform.FindChild("PriceText")));
		// The gold counter counts down to the new balance in red.
		var gold = UnityEngine.Object.FindObjectOfType<Home>()._changeAbleText._text[1];
		// The gold counter turns red while it counts down and is white at 900 after 1.1 s.
		Assert.Equal(Color.red, gold.color);
		Engine.Run(1.1f);
		Assert.Equal(("900", Color.white), (gold.text, gold.color));
		NoErrors();
	}

	[Fact]
	public void LevelUpIsRefusedAtMaxLevelShortOfCardsOrShortOfGold()
	{
		int max = 0;
		// max is read inside the edit, where GameInfo is loaded; it is the level past which no
		// card price exists.
		var hero = Heroes(u => { max = GameInfo.I._cardPriceInfo.Count; u._heroList[1].level.Set(max); u._heroList[2].cardNum.Set(2); });
		var home = UnityEngine.Object.FindObjectOfType<Home>();

		// OnLevelUp takes the hero index; hero 1 is at max and hero 0 has too few cards, giving
		// one toast each.
		hero.gameObject.SendMessage("OnLevelUp", 1);
		hero.gameObject.SendMessage("OnLevelUp", 0);
		Assert.Equal(new[] { "Boombox is at max level.", "Not enough May cards." }, Toasts());

		// Hero 2 has its cards but no gold, so the gold popup shows and the level-up popup stays
		// closed.
		hero.gameObject.SendMessage("OnLevelUp", 2);
		var popup = SharedPopup();
		Assert.Equal("Not enough Gold", popup._titleText.text);
		Assert.False(hero._levelUpPopup.gameObject.activeSelf);
		// The popup's second button goes to the shop's gold section at 850.
		Press(popup._buttonSprite[1].GetComponent<tk2dButton>());
		Engine.Run(0.5f);
		Assert.Equal("Shop", home._bottom._buttonText.text);
		Assert.Equal(850f, UnityEngine.Object.FindObjectOfType<ShopScene>()._shopList.transform.localPosition.y);
		// None of the refusals changed level or cards.
		Assert.Equal((max, 0, 2), (UserInfo.I.GetHeroInfo(1).level.Get(), UserInfo.I.GetHeroInfo(0).level.Get(), UserInfo.I.GetHeroInfo(2).cardNum.Get()));
		NoErrors();
	}

	// J15
	[Fact]
	public void SkillUpSpendsMedalsAndGoldAndIsSaved()
	{
		var hero = Heroes(u => { u._money[Gold].Set(1000); u._heroList[0].medalNum.Set(1); });
		Press(hero._deck._heroBox[0]._buttons[1]);

		Press(hero._infoPopup._buttons[1]);
		// One medal of one and a 200 gold price are shown before pressing.
		Assert.Equal("1/1", hero._skillUpgradePopup._medalNumText.text);
		Assert.Equal("200", hero._skillUpgradePopup._priceText.text);
		Press(hero._skillUpgradePopup._button);

		var may = UserInfo.I.GetHeroInfo(0);
		// Skill level 1 and no medals left, with 1000 - 200 = 800 gold.
		Assert.Equal((1, 0, 800), (may.skillLevel.Get(), may.medalNum.Get(), UserInfo.I._money[Gold].Get()));
		Assert.Equal(1, Saved().GetHeroInfo(0).skillLevel.Get());
		// Eight seconds let the skill-up popup's animation finish.
		Engine.Run(8f);
		hero._skillUpPopup.ClosePopup();
		Assert.False(hero._skillUpgradePopup.gameObject.activeSelf);
		Assert.Equal("Lv.2", hero._infoPopup._skillLevelText.text);
		NoErrors();
	}

	[Fact]
	public void SkillUpIsRefusedAtMaxSkillShortOfMedalsOrShortOfGold()
	{
		// Hero 1 is at the top skill level and hero 2 has a medal but no gold.
		var hero = Heroes(u => { u._heroList[1].skillLevel.Set(GameInfo.I._skillPriceInfo.Count); u._heroList[2].medalNum.Set(1); });

		hero.gameObject.SendMessage("OnSkillUpgradePopup", 1);
		hero.gameObject.SendMessage("OnSkillUpgradePopup", 0);
		Assert.Equal(new[] { "Boombox: the skill is at max level.", "Not enough May medals." }, Toasts());
		Assert.False(hero._skillUpgradePopup.gameObject.activeSelf);

		hero.gameObject.SendMessage("OnSkillUpgradePopup", 2);
		Press(hero._skillUpgradePopup._button);
		Assert.Equal("Not enough Gold", SharedPopup()._titleText.text);
		// The gold refusal leaves the skill level at 0 and the skill-up popup closed.
		Assert.False(hero._skillUpPopup.gameObject.activeSelf);
		Assert.Equal(0, UserInfo.I.GetHeroInfo(2).skillLevel.Get());
		NoErrors();
	}

	// J16
	[Fact]
	public void EquipReplacesATeamHeroAndSwapsTwoTeamHeroes()
	{
		var hero = Heroes(u => u.AddNewHero(4));
		var deck = hero._deck._heroBox;

		// In equip mode every deck box sends OnRemove; pressing slot 0 puts hero 4 in place of
		// hero 0.
		Press(Pick(hero, 4)._buttons[0]);
		Assert.All(deck, b => Assert.Equal("OnRemove", Button(b).messageName));
		Press(Button(deck[0]));
		Assert.Equal(new[] { 4, 1, 2 }, UserInfo.I._equipedHero.Select(e => e.Get()));

		// A deck box's own button starts a swap: it sends OnSelect and the other boxes send
		// OnChange.
		Press(deck[2]._buttons[0]);
		Assert.Equal(new[] { "OnChange", "OnChange", "OnSelect" }, deck.Select(b => Button(b).messageName));
		Press(Button(deck[0]));
		// Swapping slots 0 and 2 gives 2, 1, 4, in both the live and the saved team.
		Assert.Equal(new[] { 2, 1, 4 }, UserInfo.I._equipedHero.Select(e => e.Get()));
		Assert.Equal(new[] { 2, 1, 4 }, Saved()._equipedHero.Select(e => e.Get()));
		Assert.Equal("Kitten", deck[2]._nameText.text);
		NoErrors();
	}

	// Issue 26: set row 3 lies below the screen until a drag between the rows brings it up; drags back stop at the top.
	[Fact]
	public void ADragBringsUpALowerSetRowWhoseHeroJoinsTheTeam()
	{
		// Hero 9 is in set row 3 (9 / 3), below the screen at first.
		var hero = Heroes(u => u.AddNewHero(9));
		Transform list = hero._collection._heroSetPrefab.transform.parent;
		// Dragging 656 units down between the rows moves the list by exactly that amount.
		Drag(P(360, 444), P(360, 1100));
		Assert.Equal(656f, list.localPosition.y);

		Press(Pick(hero, 9)._buttons[0]);
		Press(Button(hero._deck._heroBox[0]));
		Assert.Equal(new[] { 9, 1, 2 }, Saved()._equipedHero.Select(e => e.Get()));
		Drag(P(360, 700), P(360, 0));
		Assert.Equal(296f, list.localPosition.y);
		// A second upward drag stops the list at its top, y 0, instead of going past it.
		Drag(P(360, 700), P(360, 0));
		Assert.Equal(0f, list.localPosition.y);
		NoErrors();
	}

	[Fact]
	public void AHeroOnPatrolIsNotEquippedAndATapBehindEndsEquipMode()
	{
		// Hero 5 is out on patrol in the desert.
		var hero = Heroes(u => { u.AddNewHero(4); u.AddNewHero(5).patrolCity = CITY_TYPE.DESERT; });
		var deck = hero._deck._heroBox;

		Press(Pick(hero, 5)._buttons[1]);
		// The info popup's third button refuses a patrolling hero with a toast, and that hero's
		// box has no equip button.
		Press(hero._infoPopup._buttons[2]);
		Assert.Equal(new[] { "This hero is on patrol." }, Toasts());
		hero._infoPopup.ClosePopup();
		Assert.All(deck, b => Assert.Equal("OnSelect", Button(b).messageName));
		Assert.False(Box(hero, 5)._buttons[0].gameObject.activeSelf);

		Press(Pick(hero, 4)._buttons[0]);
		// Equip mode shows the second title; a tap behind the boxes ends it without changing the
		// team.
		Assert.True(hero._deck._titleObj[1].activeSelf);
		Tap(670, 440);
		Assert.All(deck, b => Assert.Equal("OnSelect", Button(b).messageName));
		Assert.False(hero._deck._titleObj[1].activeSelf);
		Assert.Equal(new[] { 0, 1, 2 }, UserInfo.I._equipedHero.Select(e => e.Get()));
		NoErrors();
	}

	// GAPS 7.17: a deck box that showed a NEW hero drops the mark when it shows another.
	[Fact]
	public void ADeckBoxDropsTheNewMarkOfTheHeroItNoLongerShows()
	{
		var hero = Heroes(u => u.AddNewHero(4).newState = NEW_STATE_TYPE.NEW);
		// The NEW mark belongs to deck box 0, not to the hero.
		var mark = hero._deck._heroBox[0]._heroRostrum.transform.FindChild("NewSprite").gameObject;
		Press(Pick(hero, 4)._buttons[0]);
		Press(Button(hero._deck._heroBox[0]));
		// While box 0 shows NEW hero 4, its mark is on.
		Assert.True(mark.activeSelf);

		Press(hero._deck._heroBox[2]._buttons[0]);
		// Swapping slots 2 and 0 makes box 0 show hero 2, so its mark must go off.
		Press(Button(hero._deck._heroBox[0]));

		Assert.Equal(2, UserInfo.I._equipedHero[0].Get());
		Assert.False(mark.activeSelf);
		NoErrors();
	}

	// J17
	[Fact]
	public void RaisingASetAddsItsBonusToTheTeam()
	{
		var hero = Heroes();
		// The first active set row; at the start its button is enabled and the team has no health
		// bonus.
		var set = Build.All<HeroSet>(hero._collection.gameObject).First(s => s.gameObject.activeSelf);
		Assert.Equal(0f, GameInfo.I.GetTeamAbility(OBJECT_TYPE.HERO, 0, ABILITY_TYPE.HEALTH));
		Assert.True(set._setButton.enabled);

		Press(set._setButton);

		// Raising the set saves its level as 0.
		Assert.Equal(0, Saved()._setLevel[0].Get());
		// The bonus is 5% hero health, and only that: chiz health and hero damage stay 0.
		Assert.Equal(5f, GameInfo.I.GetTeamAbility(OBJECT_TYPE.HERO, 0, ABILITY_TYPE.HEALTH));
		Assert.Equal(0f, GameInfo.I.GetTeamAbility(OBJECT_TYPE.CHIZ, 0, ABILITY_TYPE.HEALTH));
		Assert.Equal(0f, GameInfo.I.GetTeamAbility(OBJECT_TYPE.HERO, 0, ABILITY_TYPE.DAMAGE));
		Assert.False(set._setButton.enabled);
		// Five seconds let the set popup finish before its text is read.
		Engine.Run(5f);
		Assert.Equal("+5%", hero._heroSetPopup._abilityValueText.text);
		hero._heroSetPopup.ClosePopup();
		Assert.Equal("Hero HP +5%", set._setAblityText.text);
		Press(hero._deck._heroBox[0]._buttons[1]);
		// The info popup's health value includes the 5% set bonus.
		Assert.Equal("315", Text(hero._infoPopup._ability[(int)ABILITY_TYPE.HEALTH].transform.FindChild("ValueText")));
		NoErrors();
	}

	// J18
	[Fact]
	public void AnInjuredHeroHealsWhenItsTimeIsUp()
	{
		// An injury 200 s old shows the Heal button, sending OnRecovery, and the injury mark.
		var hero = Heroes(u => u._heroList[0].injuryTime = Ago(200));
		var box = hero._deck._heroBox[0];
		Assert.Equal("Heal", Text(box._buttons[0].transform.FindChild("ButtonText")));
		Assert.Equal("OnRecovery", box._buttons[0].messageName);
		Assert.True(box._heroRostrum.transform.FindChild("Injury").gameObject.activeSelf);

		// Moving the injury time back by the full recovery time heals the hero on the next frame
		// and saves an empty time.
		UserInfo.I._heroList[0].injuryTime = Ago((int)GameInfo.I._recoveryInfo[0].time.Get());
		Engine.Frame();

		Assert.Equal("", Saved().GetHeroInfo(0).injuryTime);
		Assert.Equal("In team", Text(box._buttons[0].transform.FindChild("ButtonText")));
		Assert.False(box._heroRostrum.transform.FindChild("Injury").gameObject.activeSelf);
		NoErrors();
	}

	// J19
	[Fact]
	public void AnAdHealsEveryInjuredHero()
	{
		var hero = Heroes(u => { u._heroList[0].injuryTime = Ago(100); u._heroList[1].injuryTime = Ago(50); });
		Press(hero._deck._heroBox[1]._buttons[0]);
		Assert.Equal("Heal Boombox", hero._recoveryPopup._titleText.text);

		// A second press before the ad finishes only gives "Please wait".
		hero._recoveryPopup._buttons[0].Press();
		hero._recoveryPopup._buttons[0].Press();
		Assert.Equal(new[] { "Please wait" }, Toasts());
		Engine.Frame();

		// One ad heals every saved hero, not only the one whose box opened the popup.
		Assert.All(Saved()._heroList, h => Assert.Equal("", h.injuryTime));
		Assert.False(hero._recoveryPopup.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void NoAdReadyHealsNoOne()
	{
		var hero = Heroes(u => u._heroList[0].injuryTime = Ago(100));
		// Clearing the ads' private initialized flag makes no ad ready, so the ad heal is refused.
		typeof(UnityEngine.Advertisements.Advertisement).GetField("_initialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);

		Press(hero._deck._heroBox[0]._buttons[0]);
		Press(hero._recoveryPopup._buttons[0]);

		Assert.Equal(new[] { "No ad is ready now." }, Toasts());
		Assert.NotEqual("", UserInfo.I._heroList[0].injuryTime);
		NoErrors();
	}

	// J20: 200 s of 300 left in steps of 300 / 5 = 60 s: (int)(1 + 200 / 60) x 50 gold = 200.
	[Fact]
	public void GoldHealsOneHeroAtAPriceForTheTimeLeft()
	{
		// Both heroes are injured, but the gold heal clears only the one whose popup is open.
		var hero = Heroes(u => { u._money[Gold].Set(1000); u._heroList[0].injuryTime = Ago(100); u._heroList[1].injuryTime = Ago(100); });
		Press(hero._deck._heroBox[0]._buttons[0]);
		Assert.Equal("200", hero._recoveryPopup._priceText.text);

		Press(hero._recoveryPopup._buttons[1]);

		// 1000 - 200 = 800 gold, already saved.
		Assert.Equal(800, Saved()._money[Gold].Get());
		Assert.Equal("", Saved().GetHeroInfo(0).injuryTime);
		Assert.NotEqual("", Saved().GetHeroInfo(1).injuryTime);
		Assert.False(hero._recoveryPopup.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void GoldShortOfThePriceHealsNoOne()
	{
		// 199 gold is one short of the 200 price.
		var hero = Heroes(u => { u._money[Gold].Set(199); u._heroList[0].injuryTime = Ago(100); });
		Press(hero._deck._heroBox[0]._buttons[0]);

		Press(hero._recoveryPopup._buttons[1]);

		Assert.Equal("Not enough Gold", SharedPopup()._titleText.text);
		// The shared shortage popup sits at z -60.
		Assert.Equal(-60f, SharedPopup().transform.localPosition.z);
		// Neither the gold nor the injury changes.
		Assert.Equal(199, UserInfo.I._money[Gold].Get());
		Assert.NotEqual("", UserInfo.I._heroList[0].injuryTime);
		NoErrors();
	}
}
