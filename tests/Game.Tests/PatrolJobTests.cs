/*
 * Drives the patrol panel of Home through its buttons, checking both the live state in
 * `UserInfo.I` and what `Saved()` returns. `Patrol` builds a save with heroes 3 and 4 outside the
 * team and opens the panel, then returns its `PatrolScene`. `Box` finds a hero's box by its
 * button's `messageIndex`, and `Send` presses that box and then a popup button. `Play` moves the
 * play clock forward so a patrol can end without waiting in real time. Each test ends by asserting
 * that `Debug.Errors` stayed empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The patrol jobs (JOBS J50-J56, issue 18): the patrol panel of Home, driven by its buttons.
public class PatrolJobTests
{
	// A save past the tutorials with heroes 3 and 4 besides the team (0-2), then Home's patrol panel.
	static PatrolScene Patrol(int potions = 0)
	{
		// The callback fills the save before Home starts. Heroes 3 and 4 are the only patrol
		// candidates because heroes 0-2 are in the team. `SetMoney` with `false` adds the given
		// potions to the balance.
		Home home = TestGame.Home(u =>
		{
			u.AddNewHero(3);
			u.AddNewHero(4);
			u.SetMoney(potions, MONEY_TYPE.POTION, false);
		}, 0.5f);
		// Switching scenes by message, not by a tap, opens the panel directly. The 0.5 s run
		// afterwards lets the panel build its boxes before the test looks for them.
		home.gameObject.SendMessage("ViewScene", (int)SCENE_TYPE.PATROL);
		Engine.Run(0.5f);
		return Object.FindObjectOfType<PatrolScene>();
	}

	static PatrolBox Box(int slot)
	{
		// `Single` throws if no box, or more than one, carries that `messageIndex`. A stale or
		// duplicated box therefore fails the test right here.
		return Object.FindObjectsOfType<PatrolBox>().Single(b => b.GetComponent<tk2dButton>().messageIndex == slot);
	}

	// Slot 0 (hero 3) sent: 0 normal, 1 potion.
	static void Send(PatrolScene patrol, int type)
	{
		// The box must be pressed first, because the patrol popup only opens from a box. `type`
		// picks the button named "Patrol0" or "Patrol1".
		Press(Box(0)._buttonSprite);
		Press(patrol._patrolPopup, "Patrol" + type);
	}

	static bool Shows(string text)
	{
		// Both uGUI `Text` and `TextMesh` are searched, because a message can appear in either
		// kind of component.
		return Object.FindObjectsOfType<Text>().Any(t => t.text == text) || Object.FindObjectsOfType<TextMesh>().Any(t => t.text == text);
	}

	// The play clock (TimeInfo, counted by TimeManager while the app runs) moved on, then a frame.
	static void Play(float seconds)
	{
		// Adds time to the play clock directly, so a 600 s patrol ends without waiting 600 real
		// seconds. The frame that follows lets the scene see the new time.
		TimeInfo.I._playTime += seconds;
		Engine.Frame();
	}

	/// <summary>
	/// Looks up the city of the current stage. The expected patrol city, time and price are all
	/// read through it.
	/// </summary>
	static CITY_TYPE City { get { return GameInfo.I._cityInfo[UserInfo.I._stage.Get()].cityType; } }

	[Fact]
	public void J50_TheListHoldsIdleHeroesNotInTheTeamAndTheCityOfTheStage()
	{
		var patrol = Patrol();

		// The box order on screen is not fixed, so the indices are sorted before comparing with {
		// 3, 4 }.
		Assert.Equal(new[] { 3, 4 }, Object.FindObjectsOfType<PatrolBox>().Select(b => b.GetHeroIndex()).OrderBy(i => i));
		Assert.Equal(TextInfo.I.GetText((int)City + 601), patrol._cityText.text);
		Assert.Equal(GameSetting.I.GetTimeText(GameInfo.I._patrolInfo[(int)City].time.Get()), patrol._timeValueText.text);
		Assert.Equal(TextInfo.I.GetText(304), patrol._patrolText.text);

		// An injured hero stays home.
		UserInfo.I.GetHeroInfo(4).injuryTime = UserInfo.I.GetDateString();
		// `OnRefresh` rebuilds the list, which picks up hero 4's injury time set just above.
		patrol.OnRefresh();
		Assert.Equal(new[] { 3 }, Object.FindObjectsOfType<PatrolBox>().Select(b => b.GetHeroIndex()));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J51_ANormalPatrolSendsTheHeroToTheCityOfTheStageAndSaves()
	{
		var patrol = Patrol();
		Press(Box(0)._buttonSprite);
		Assert.True(patrol._patrolPopup.gameObject.activeSelf);
		// The popup's second number shows the city's patrol value. The potion tests pay exactly
		// this amount.
		Assert.Equal(GameInfo.I._patrolInfo[(int)City].value.Get().ToString(), patrol._patrolPopup._numText[1].text);

		Press(patrol._patrolPopup, "Patrol0");

		HeroInfo hero = Saved().GetHeroInfo(3);
		Assert.Equal(City, hero.patrolCity);
		Assert.Equal(PATROL_TYPE.NORMAL, hero.patrolType);
		Assert.True(hero.patrolTime.Get() > 0);
		Assert.Equal(PATROL_STATE.PATROL, Box(0).GetState());
		Assert.False(patrol._patrolPopup.gameObject.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J51_APotionPatrolPaysPotionsAndEndsAtOnce_ShortPotionsOfferThePotionShop()
	{
		var patrol = Patrol();
		// Sets the potions to one less than the price, since `SetMoney` adds to the starting 0.
		// The send is then refused: the box stays STANDBY and a popup asks to go to the shop.
		UserInfo.I.SetMoney(GameInfo.I._patrolInfo[(int)City].value.Get() - 1, MONEY_TYPE.POTION, false);
		Send(patrol, 1);
		Assert.Equal(PATROL_STATE.STANDBY, Box(0).GetState());
		Assert.Equal(string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(904)), Object.FindObjectOfType<Popup>()._titleText.text);
		Object.FindObjectOfType<Popup>().gameObject.SendMessage("OnOk");
		Engine.Frame();
		Assert.True(patrol._potionPopup.gameObject.activeSelf);

		// Adds 1 potion, bringing the total up to exactly the price. The send after Cancel then
		// pays everything and leaves 0.
		UserInfo.I.SetMoney(1, MONEY_TYPE.POTION, false);
		Press(patrol._potionPopup, "Cancel");
		Send(patrol, 1);

		Assert.Equal(0, Money(MONEY_TYPE.POTION));
		// A potion patrol goes straight to COMPLETE without waiting for any play time.
		Assert.Equal(PATROL_STATE.COMPLETE, Box(0).GetState());
		Assert.Equal(PATROL_TYPE.POTION, Saved().GetHeroInfo(3).patrolType);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J52_APatrolCompletesWhenItsTimeIsUpAndShowsTheCollectButton()
	{
		var patrol = Patrol();
		Send(patrol, 0);
		Assert.False(Box(0)._buttonSprite.gameObject.activeSelf);

		// At time − 1 s the patrol is still running. The next 2 s push it 1 s past its end.
		Play(GameInfo.I._patrolInfo[(int)City].time.Get() - 1f);
		Assert.Equal(PATROL_STATE.PATROL, Box(0).GetState());
		Play(2f);

		Assert.Equal(PATROL_STATE.COMPLETE, Box(0).GetState());
		// The saved patrol time is reset to 0 once the patrol completes. The bottom bar's patrol
		// notice then counts 1 finished hero.
		Assert.Equal(0f, Saved().GetHeroInfo(3).patrolTime.Get());
		Assert.True(Box(0)._buttonSprite.gameObject.activeSelf);
		Assert.Equal("OnReturn", Box(0)._buttonSprite.GetComponent<tk2dButton>().messageName);
		Assert.Equal("1", Object.FindObjectOfType<Bottom>()._noticeSprite[(int)SCENE_TYPE.PATROL].transform.Find("NumText").GetComponent<TextMesh>().text);
		Assert.Empty(Debug.Errors);
	}

	// GAPS 7.10: boxes are reused by position; a box that showed a finished hero and now shows one on
	// patrol has no button, so it cannot pay that hero's reward early.
	[Fact]
	public void J52_AReusedBoxOfAHeroOnPatrolHasNoCollectButton()
	{
		// Five potions cover hero 3's potion patrol, which completes at once. Hero 4 is then sent
		// on a normal patrol.
		var patrol = Patrol(potions: 5);
		Send(patrol, 1);
		Press(Box(1)._buttonSprite);
		Press(patrol._patrolPopup, "Patrol0");

		// Injuring hero 3 drops it from the list. Box 0 is then reused for hero 4, which is still
		// on patrol, and that box's hidden button must not open the reward popup.
		UserInfo.I.GetHeroInfo(3).injuryTime = UserInfo.I.GetDateString();
		patrol.OnRefresh();
		Press(Box(0)._buttonSprite);

		Assert.Equal(4, Box(0).GetHeroIndex());
		Assert.False(Box(0)._buttonSprite.gameObject.activeSelf);
		Assert.Equal(PATROL_STATE.PATROL, Box(0).GetState());
		Assert.False(patrol._patrolRewardPopup.gameObject.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J53_RecallingEarlyPaysPotionsForTheTimeLeft_ShortPotionsRecallNothing()
	{
		var patrol = Patrol(potions: 8);
		Send(patrol, 0);
		Play(100f);
		// Pressing the box itself, not its button sprite, opens the recall popup for a hero on
		// patrol.
		Press(Box(0));
		Assert.True(patrol._patrolBackPopup.gameObject.activeSelf);
		// 600 s with 10 steps, ~500 s left: (1 + 8) × 1 potion.
		Assert.Equal("9", patrol._patrolBackPopup._priceText.text);

		// With 8 potions against the price of 9 the recall is refused: the hero stays on patrol
		// and nothing is charged.
		Press(patrol._patrolBackPopup._button);
		Assert.Equal(PATROL_STATE.PATROL, Box(0).GetState());
		Assert.Equal(8, Money(MONEY_TYPE.POTION));
		var popup = Object.FindObjectOfType<Popup>();
		Assert.Equal(string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(904)), popup._msgText.text);
		popup.gameObject.SendMessage("OnCancel");
		Engine.Frame();
		// Cancelling the message popup gives scrolling back to the list.
		Assert.True(patrol._scrollArea.enabled);

		// 8 + 1 = 9 covers the price, so the recall spends every potion and the patrol completes.
		UserInfo.I.SetMoney(1, MONEY_TYPE.POTION, false);
		Press(Box(0));
		Press(patrol._patrolBackPopup._button);
		Assert.Equal(0, Money(MONEY_TYPE.POTION));
		Assert.Equal(PATROL_STATE.COMPLETE, Box(0).GetState());
		Assert.Equal(0, Saved()._money[(int)MONEY_TYPE.POTION].Get());
		Assert.Empty(Debug.Errors);
	}

	// GAPS 7.8: with a PATROL_TIME weapon (+10 %) the recall reckons on the same 660 s as the box.
	[Fact]
	public void J53_TheRecallPriceCountsThePatrolTimeWeapon()
	{
		var patrol = Patrol(potions: 20);
		// Gives weapon 0 the PATROL_TIME target type. The grade D item added next equips that
		// weapon, which lengthens the patrol.
		GameInfo.I._weaponInfo[0].targetType[0] = new EncodeInt((int)ABILITY_TARGET_TYPE.PATROL_TIME);
		UserInfo.I._itemList.Add(new ItemInfo { index = new EncodeInt(0), order = new EncodeInt(0), level = new EncodeInt(0), gradeType = GRADE_TYPE.D });
		Send(patrol, 0);
		Play(100f);
		Press(Box(0));

		// ~560 s left: (1 + 9) × 1.
		Assert.Equal(Box(0)._gageText.text, patrol._patrolBackPopup._timeText.text);
		// 20 potions − 10 for the recall leaves the 10 asserted below.
		Assert.Equal("10", patrol._patrolBackPopup._priceText.text);
		Press(patrol._patrolBackPopup._button);
		Assert.Equal(10, Money(MONEY_TYPE.POTION));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J54_CollectingGivesTheCardsOfTheCitysPatrolRewardsAndFreesTheHero()
	{
		var patrol = Patrol(potions: 5);
		// A potion patrol completes at once, so the box's button collects the reward straight
		// away.
		Send(patrol, 1);
		Press(Box(0)._buttonSprite);

		var popup = patrol._patrolRewardPopup;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("card_gold_back", popup._rewardCard[2].GetComponent<tk2dSprite>().spriteName);
		UserInfo saved = Saved();
		Assert.Equal(CITY_TYPE.NONE, saved.GetHeroInfo(3).patrolCity);
		// Only checks that something was gained, as money or medals, without fixing which reward
		// the cards gave.
		Assert.True(saved._money.Sum(m => m.Get()) + saved._heroList.Sum(h => h.medalNum.Get()) > 0);
		Assert.Equal(1, UserInfo.I._record[(int)RECORD_TYPE.PATROL_COUNT].Get());
		Assert.Equal(PATROL_STATE.STANDBY, Box(0).GetState());

		// The 3 s run lets the reveal finish before the close button is pressed.
		Engine.Run(3f);
		Press(popup._buttonObj.GetComponent<tk2dButton>());
		Assert.False(popup.gameObject.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J55_BuyingPotionsSpendsRubies_ShortRubiesLeadToTheShop()
	{
		var patrol = Patrol();
		ProductInfo row = GameInfo.I._potionInfo[1];
		// The amount given is the row's count, parsed from text, plus its bonus.
		int num = int.Parse(row.num.Get()) + row.bonus.Get();
		// The rubies equal the row's price exactly, so the first buy leaves 0 rubies and the
		// second is refused.
		UserInfo.I.SetMoney(int.Parse(row.price.Get()), MONEY_TYPE.RUBY, false);
		Press(patrol, "PotionButton");
		var box = Object.FindObjectsOfType<PotionBox>().Single(b => b.GetType() == typeof(PotionBox) && b.GetComponent<tk2dButton>().messageIndex == 1);
		Press(box);
		var buy = patrol._potionPopup._potionBuyPopup;
		Assert.True(buy.gameObject.activeSelf);
		Press(buy._button);

		Assert.Equal(0, Money(MONEY_TYPE.RUBY));
		Assert.Equal(num, Saved()._money[(int)MONEY_TYPE.POTION].Get());
		Assert.True(Shows(string.Format(TextInfo.I.GetText(417), TextInfo.I.GetText(904), num)));
		Assert.False(patrol._potionPopup.gameObject.activeSelf);

		Press(patrol, "PotionButton");
		Press(box);
		Press(buy._button);
		Assert.Equal(num, Money(MONEY_TYPE.POTION));
		var popup = Object.FindObjectOfType<Popup>();
		Assert.Equal(string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(905)), popup._titleText.text);
		popup.gameObject.SendMessage("OnOk");
		Engine.Run(0.5f);
		Assert.False(patrol._potionPopup.gameObject.activeSelf);
		// After OnOk, Home's scene parent has slid to x −1440, two steps of 720.
		Assert.Equal(-720f * 2, Object.FindObjectOfType<Home>()._sceneParent.transform.localPosition.x);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J56_TheFreePotionAdGivesPotionsOnceUntilItsDelayPasses()
	{
		var patrol = Patrol();
		// A second press before the ad answers finds it showing.
		patrol._adButtonSprite.GetComponent<tk2dButton>().Press();
		// The second press comes before the ad answers, so the "showing" text 51 is expected.
		patrol._adButtonSprite.GetComponent<tk2dButton>().Press();
		Assert.True(Shows(TextInfo.I.GetText(51)));
		Engine.Run(0.1f);
		// The ad pays `freePotion` once. The button then turns to "btn_2_off".
		Assert.Equal(GameInfo.I._baseValueInfo.freePotion.Get(), Saved()._money[(int)MONEY_TYPE.POTION].Get());
		Assert.Equal("btn_2_off", patrol._adButtonSprite.spriteName);

		Press(patrol._adButtonSprite);
		// While the delay runs, a press shows text 421 and the potion count does not change.
		Assert.True(Shows(TextInfo.I.GetText(421)));
		Assert.Equal(GameInfo.I._baseValueInfo.freePotion.Get(), Money(MONEY_TYPE.POTION));

		// The delay counts on the clock: an ad seen longer ago than the delay frees the button.
		UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_POTION] = Ago(GameInfo.I.GetAdDelay(AD_TIME_TYPE.FREE_POTION) + 2);
		// One frame is enough for the panel to clear the expired ad time in the save and turn the
		// button yellow again.
		Engine.Frame();
		Assert.Equal(string.Empty, Saved()._adTime[(int)AD_TIME_TYPE.FREE_POTION]);
		Assert.Equal("btn_2_yellow", patrol._adButtonSprite.spriteName);
		Assert.Empty(Debug.Errors);
	}
}
