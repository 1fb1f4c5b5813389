/*
 * Drives the shop tab of Home as a player would, from the title tap onward, pressing real buttons.
 * `Shop` builds a save with the given gold and rubies, applies any extra setup and optional store
 * prices, and opens the shop either from its tab or from the battle panel's ticket "+". `Boxes<T>`
 * collects one product kind in slot order, and each test then reads popups, toasts, money and
 * `Saved()`. Tests that wait on a popup's cooldown or reveal call `Engine.Run` between presses.
 * Each test ends with `NoErrors`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using Object = UnityEngine.Object;

// The shop's jobs (JOBS J57-J67, issue 16): the Home scene as the player builds it, reached through Load,
// Title and a title tap with a save past the tutorial; buttons pressed as the player's taps press them.
public class ShopJobTests
{
	// A save past the tutorial with the given money (setup may change more), then Home through the title tap
	// (which logs in to game center), the shop tab pressed, or with `tickets` the battle panel's ticket "+" (the
	// list at its ticket and package rows). store: the prices a test lets the store sell at.
	static ShopScene Shop(int gold = 0, int ruby = 0, Action setup = null, Dictionary<string, string> store = null, bool tickets = false)
	{
		// Money is set with `true`, and the test's own setup runs after it, so setup may change
		// anything the money step left.
		Home home = HomeByTitle(u =>
		{
			u.SetMoney(gold, MONEY_TYPE.GOLD, true);
			u.SetMoney(ruby, MONEY_TYPE.RUBY, true);
			setup?.Invoke();
		}, store);
		// Pressing "ChargeTicket" opens the shop scrolled to its ticket and package rows. The shop
		// tab opens it at the top.
		Press(tickets ? GameObject.Find("ChargeTicket").transform : home._bottom._buttonSprite[(int)SCENE_TYPE.SHOP].transform);
		// The 0.5 s run lets the scene switch finish before the `ShopScene` is looked up.
		Engine.Run(0.5f);
		return Object.FindObjectOfType<ShopScene>();
	}

	static List<T> Boxes<T>() where T : ProductBox
	{
		// Matching the exact type keeps subclasses out of the list. Sorting by `messageIndex`
		// makes list index 0 the first slot.
		return Object.FindObjectsOfType<T>().Where(b => b.GetType() == typeof(T)).OrderBy(b => b.GetComponent<tk2dButton>().messageIndex).ToList();
	}


	[Fact]
	public void J57_TheShopTabAndTheOtherScreensLinksScrollToTheirSections()
	{
		ShopScene shop = Shop();
		// Expects 3 ruby, 3 gold, 2 ticket and 3 package boxes in the shop.
		Assert.Equal(new[] { 3, 3, 2, 3 }, new[] { Boxes<RubyBox>().Count, Boxes<GoldBox>().Count, Boxes<TicketBox>().Count, Boxes<PackageBox>().Count });
		Assert.Equal(0f, shop._shopList.transform.localPosition.y);

		Press(GameObject.Find("Charge1").transform);
		// Each link scrolls the list to a fixed y: Charge1 to 850, Charge2 to 400, and the ticket
		// "+" to 1030.
		Assert.Equal(850f, shop._shopList.transform.localPosition.y);
		TapShopBox<GoldBox>();
		Press(GameObject.Find("Charge2").transform);
		Assert.Equal(400f, shop._shopList.transform.localPosition.y);
		TapShopBox<RubyBox>();
		// The ticket link is on the battle panel, so that tab is opened first.
		Press(Object.FindObjectOfType<Bottom>()._buttonSprite[(int)SCENE_TYPE.BATTLE]);
		Engine.Run(0.5f);
		Press(GameObject.Find("ChargeTicket").transform);
		Assert.Equal(1030f, shop._shopList.transform.localPosition.y);
		TapShopBox<TicketBox>();
		TapShopBox<PackageBox>();
		NoErrors();
	}

	[Fact]
	public void J58_AHeroCardBoughtWithGoldAddsTheHeroThenACardAtTheNextPrice()
	{
		ShopScene shop = Shop(gold: 5000, setup: () => UserInfo.I._shopInfo[0].heroIndex.Set(3));
		// Setup put hero 3, not yet owned, in offer 0. The popup shows a stock of 3.
		Press(shop._heroShop._shopHeroBox[0]);
		Assert.Contains(shop._heroBuyPopup, Popups());
		Assert.Equal(Text(404, 3), shop._heroBuyPopup._numText.text);

		// The first buy (500 gold) adds the hero as NEW. The second (1000 gold) adds a card, so
		// 5000 − 1500 = 3500 remains and `buyCount` reaches 2.
		Press(shop._heroBuyPopup._button);
		HeroInfo hero = UserInfo.I.GetHeroInfo(3);
		Assert.Equal(NEW_STATE_TYPE.NEW, hero.newState);
		Assert.Contains(Text(422, TextInfo.I.GetText(1004), 1), Toasts());
		Press(shop._heroBuyPopup._button);

		Assert.Equal(1, hero.cardNum.Get());
		Assert.Equal(5000 - 500 - 1000, Money(MONEY_TYPE.GOLD));
		Assert.Equal(2, UserInfo.I._shopInfo[0].buyCount.Get());
		Assert.Equal(Text(404, 1), shop._heroBuyPopup._numText.text);
		UserInfo saved = Saved();
		Assert.Equal(1, saved.GetHeroInfo(3).cardNum.Get());
		Assert.Equal(3500, saved._money[(int)MONEY_TYPE.GOLD].Get());
		// The record of owned heroes goes from 3 to 4.
		Assert.Equal(4, saved._record[(int)RECORD_TYPE.HERO_NUM].Get());
		NoErrors();
	}

	[Fact]
	public void J58_AHeroCardIsRefusedWhenGoldIsShortOrTheStockIsSoldOut()
	{
		ShopScene shop = Shop(gold: 499);
		Press(shop._heroShop._shopHeroBox[0]);
		Press(shop._heroBuyPopup._button);
		// 499 gold is short of the 500 price, so the buy is refused with toast 329.
		Assert.Contains(Text(329, TextInfo.I.GetText(903)), Toasts());

		// A `buyCount` of 3 empties the stock of 3, so the refusal is "sold out" (text 416) even
		// with gold to spare.
		UserInfo.I._shopInfo[0].buyCount.Set(3);
		UserInfo.I.SetMoney(10000, MONEY_TYPE.GOLD);
		// The 1 s run lets the previous toast clear, so `Toasts()` holds only the new message.
		Engine.Run(1f);
		Press(shop._heroBuyPopup._button);
		Assert.Equal(new[] { TextInfo.I.GetText(416) }, Toasts());
		// 499 + 10000: `SetMoney` without a third argument adds to the balance here, and the
		// refused buy spends nothing.
		Assert.Equal(10499, Money(MONEY_TYPE.GOLD));
		Assert.Equal(3, UserInfo.I._heroList.Count);
		NoErrors();
	}

	[Fact]
	public void J59_AHeroLevelBoughtWithRubiesRaisesTheLevelAndPlaysTheReveal()
	{
		ShopScene shop = Shop(ruby: 100, setup: () => UserInfo.I._shopInfo[1].heroIndex.Set(1));
		Press(shop._heroShop._shopHeroBox[1]);
		// Hero 1 goes from level 0 to 1 for 10 rubies (100 → 90). The next level is offered at 20.
		Press(shop._heroBuyPopup._button);

		Assert.Equal(1, UserInfo.I.GetHeroInfo(1).level.Get());
		Assert.Equal(90, Money(MONEY_TYPE.RUBY));
		Assert.Equal(1, Saved().GetHeroInfo(1).level.Get());
		Assert.Equal(90, Saved()._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.Equal(Text(405, 1), shop._heroBuyPopup._numText.text);
		Assert.Equal("20", shop._heroBuyPopup._priceText.text);

		// The first press during the reveal leaves the level-up popup open. Only after the 5 s run
		// does a press close every popup.
		Press(shop._shopLevelUpPopup._buttonObj);
		Assert.True(shop._shopLevelUpPopup.gameObject.activeSelf);
		Engine.Run(5f);
		Press(shop._shopLevelUpPopup._buttonObj);
		Assert.Empty(Popups());
		Assert.False(shop._heroBuyPopup.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void J59_AHeroLevelIsRefusedAtMaxLevelWhenSoldOutOrShortOfRubies()
	{
		ShopScene shop = Shop(ruby: 9, setup: () => UserInfo.I._shopInfo[1].heroIndex.Set(1));
		Press(shop._heroShop._shopHeroBox[1]);
		Press(shop._heroBuyPopup._button);
		// 9 rubies are short of the 10 price.
		Assert.Contains(Text(329, TextInfo.I.GetText(905)), Toasts());

		Engine.Run(1f);
		// A `buyCount` of 2 shows the sold-out toast 416 before any level check.
		UserInfo.I._shopInfo[1].buyCount.Set(2);
		Press(shop._heroBuyPopup._button);
		Assert.Contains(TextInfo.I.GetText(416), Toasts());

		Engine.Run(1f);
		// Setting the level to the count of price rows marks the hero as maxed, and toast 141
		// refuses the buy. The rubies stay at 9 through all three refusals.
		UserInfo.I.GetHeroInfo(1).level.Set(GameInfo.I._cardPriceInfo.Count);
		Press(shop._heroBuyPopup._button);
		Assert.Contains(Text(141, TextInfo.I.GetText(1002)), Toasts());
		Assert.Equal(9, Money(MONEY_TYPE.RUBY));
		Assert.False(shop._shopLevelUpPopup.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void J60_ARubyRerollReplacesTheOfferAtAPriceByTheTimeLeft()
	{
		// 2600 s of 3600 left, 6 steps of 600 s: (1 + 4) x 5 rubies.
		ShopScene shop = Shop(ruby: 100, setup: () => { UserInfo.I._shopInfo[0].heroIndex.Set(3); UserInfo.I._shopInfo[0].refreshTime = Ago(1000); });
		// The box's button sprite opens the reroll popup, not the buy popup.
		Press(shop._heroShop._shopHeroBox[0]._buttonSprite);
		Assert.Equal("25", shop._heroChangePopup._priceText.text);

		Press(shop._heroChangePopup._button[1]);
		Assert.Equal(75, Money(MONEY_TYPE.RUBY));
		Assert.NotEqual(3, UserInfo.I._shopInfo[0].heroIndex.Get());
		// The reroll restarts the offer's timer, so its refresh time is 0-1 s old.
		Assert.InRange(UserInfo.I.GetDateSecond(UserInfo.I._shopInfo[0].refreshTime), 0, 1);
		Assert.Equal(UserInfo.I._shopInfo[0].heroIndex.Get(), Saved()._shopInfo[0].heroIndex.Get());
		Assert.Equal(75, Saved()._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.Empty(Popups());
		NoErrors();
	}

	[Fact]
	public void J60_AnOfferBoxDropsTheNewMarkWhenItRerollsToAHeroAlreadySeen()
	{
		ShopScene shop = Shop(ruby: 100, setup: () =>
		{
			// `AddNewHero` returns the hero, so the NEW mark can be set on it inside the setup.
			UserInfo.I.AddNewHero(3).newState = NEW_STATE_TYPE.NEW;
			UserInfo.I._shopInfo[0].heroIndex.Set(3);
		});
		Transform mark = shop._heroShop._shopHeroBox[0]._iconSprite.transform.Find("NewSprite");
		Assert.True(mark.gameObject.activeSelf);

		Press(shop._heroShop._shopHeroBox[0]._buttonSprite);
		Press(shop._heroChangePopup._button[1]);
		// The offer rerolls to a hero already seen, whose new state becomes NONE, and the box
		// hides its NEW mark.
		Assert.Equal(NEW_STATE_TYPE.NONE, UserInfo.I.GetHeroInfo(UserInfo.I._shopInfo[0].heroIndex.Get()).newState);
		Assert.False(mark.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void J60_ARerollIsRefusedWhenNoOtherHeroCanLevelOrRubiesAreShort()
	{
		// Every hero owned at the max level but hero 11, which the level offer holds.
		ShopScene shop = Shop(setup: () =>
		{
			// Owns every hero from index 3 up to the last one in `GameInfo`.
			for (int i = 3; i < GameInfo.I._heroInfo.Count; i++)
				UserInfo.I.AddNewHero(i);
			foreach (HeroInfo h in UserInfo.I._heroList)
				h.level.Set(h.index.Get() == 11 ? 0 : GameInfo.I._cardPriceInfo.Count);
			UserInfo.I._shopInfo[1].heroIndex.Set(11);
		});
		Press(shop._heroShop._shopHeroBox[1]._buttonSprite);
		// The reroll of offer 1 is refused with text 57, because no other hero can be leveled.
		Assert.Equal(new[] { TextInfo.I.GetText(57) }, Toasts());

		Engine.Run(1f);
		// Once hero 11 is maxed too, the refusal changes to text 56 and no popup opens.
		UserInfo.I.GetHeroInfo(11).level.Set(GameInfo.I._cardPriceInfo.Count);
		Press(shop._heroShop._shopHeroBox[1]._buttonSprite);
		Assert.Equal(new[] { TextInfo.I.GetText(56) }, Toasts());
		Assert.Empty(Popups());

		Engine.Run(1f);
		// Offer 0 does open its popup, but with 0 rubies the paid reroll gives toast 329 and the
		// popup stays open.
		Press(shop._heroShop._shopHeroBox[0]._buttonSprite);
		Press(shop._heroChangePopup._button[1]);
		Assert.Equal(new[] { Text(329, TextInfo.I.GetText(905)) }, Toasts());
		Assert.Contains(shop._heroChangePopup, Popups());
		NoErrors();
	}

	[Fact]
	public void J61_AnAdRerollReplacesTheOfferOnceUntilItsDelayPasses()
	{
		ShopScene shop = Shop(setup: () => UserInfo.I._shopInfo[1].heroIndex.Set(1));
		Press(shop._heroShop._shopHeroBox[1]._buttonSprite);
		// Text 420 with 1 tells how many ad rerolls are left.
		Assert.Equal(Text(420, 1), shop._heroChangePopup._adTimeText.text);
		// A second press in the frame the ad starts, while it shows, is refused.
		var ad = shop._heroChangePopup._button[0];
		// Both presses fall in one frame: the first starts the ad and the second finds it showing
		// (text 51). The reroll lands on the next frame.
		Engine.Frame(() => { ad.Press(); ad.Press(); });
		Assert.Contains(TextInfo.I.GetText(51), Toasts());
		Engine.Frame();

		Assert.NotEqual(1, UserInfo.I._shopInfo[1].heroIndex.Get());
		// `_adTime[2]` is set once the ad is seen, which starts its delay.
		Assert.False(string.IsNullOrEmpty(Saved()._adTime[2]));
		Assert.Empty(Popups());

		Engine.Run(1f);
		Press(shop._heroShop._shopHeroBox[1]._buttonSprite);
		Press(shop._heroChangePopup._button[0]);
		Assert.Equal(new[] { TextInfo.I.GetText(421) }, Toasts());
		// Puts the last ad 601 s in the past. The next frame clears the stored time and shows the
		// ad count again.
		UserInfo.I._adTime[2] = Ago(601);
		Engine.Frame();
		Assert.Equal("", Saved()._adTime[2]);
		Assert.Equal(Text(420, 1), shop._heroChangePopup._adTimeText.text);
		NoErrors();
	}

	[Fact]
	public void J62_AnExpiredOfferRollsOverWithItsStockBack()
	{
		ShopScene shop = Shop(setup: () =>
		{
			UserInfo.I._shopInfo[0].buyCount.Set(3);
			UserInfo.I._shopInfo[0].refreshTime = Ago(3500);
		});
		// A `buyCount` of 3 sells out offer 0, so the price reads text 412. With 3500 of 3600 s
		// gone, the timer shows 100 s, that is 00:01:40.
		Assert.Equal(TextInfo.I.GetText(412), shop._heroShop._shopHeroBox[0]._priceText.text);
		Assert.StartsWith("00:01:", shop._heroShop._shopHeroBox[0]._timeText.text);

		// 3601 s passes the hour, so a frame rolls the offer over, resets `buyCount` to 0 and
		// shows a stock of 3.
		UserInfo.I._shopInfo[0].refreshTime = Ago(3601);
		Engine.Frame();
		Assert.Equal(0, UserInfo.I._shopInfo[0].buyCount.Get());
		Assert.Equal(Text(404, 3), shop._heroShop._shopHeroBox[0]._numText.text);
		// The timer text shows the new full hour (01:00:00) only one frame after the rollover.
		Engine.Frame();
		Assert.StartsWith("01:00:00", shop._heroShop._shopHeroBox[0]._timeText.text);
		NoErrors();
	}

	[Fact]
	public void J63_RubiesForMoneyAreGrantedOnlyWhenTheStoreAnswersPaid()
	{
		ShopScene shop = Shop();
		Press(Boxes<RubyBox>()[1]);
		Assert.Equal(Text(323, TextInfo.I.GetText(905), 55), shop._rubyBuyPopup._msgText.text);
		// With no store prices given, the purchase is not granted. No rubies, toast or loading
		// indicator remain.
		Press(shop._rubyBuyPopup._button);
		Engine.Frame();
		Assert.Equal(0, Money(MONEY_TYPE.RUBY));
		Assert.False(PopupManager.I._indicator.gameObject.activeSelf);
		Assert.Empty(Toasts());

		// Opening the store with a price for "ruby_50" lets the same button complete the sale,
		// granting the 55 the popup showed.
		Plugins.BillingManager.OpenStore(new Dictionary<string, string> { { "ruby_50", "$4.99" } });
		Press(shop._rubyBuyPopup._button);
		Engine.Frame();
		Assert.Equal(55, Money(MONEY_TYPE.RUBY));
		Assert.Equal(55, Saved()._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.Contains(Text(417, TextInfo.I.GetText(905), 55), Toasts());
		// Cloud-saved under the data key (the title tap logged in).
		string cloud = O2Util.Decrypt("GAMEDATA", File.ReadAllText(Path.Combine(Application.persistentDataPath, "snapshot.txt")));
		Assert.Equal(UserInfo.GetJson(), cloud.Substring(0, cloud.IndexOf('|')));
		Assert.False(PopupManager.I._indicator.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void J57_RubyBoxesShowTheStorePriceWhenThePriceListAnswers()
	{
		// Only "ruby_10" gets a store price. The other two boxes keep their own "$" prices.
		ShopScene shop = Shop(store: new Dictionary<string, string> { { "ruby_10", "1,200 KRW" } });
		Assert.Equal(new[] { "1,200 KRW", "$4.99", "$9.99" }, Boxes<RubyBox>().Select(b => b._priceText.text));
		Press(Boxes<RubyBox>()[0]);
		Assert.Equal("1,200 KRW", shop._rubyBuyPopup._priceText.text);
		NoErrors();
	}

	[Fact]
	public void J64_AFreeRubyAdGivesRubiesThenCountsDownItsDelay()
	{
		ShopScene shop = Shop();
		// Before any ad, text 426 shows the 3 rubies on offer.
		Assert.Equal(Text(426, 3), shop._rubyShop._adTimeText.text);
		// A second press in the frame the ad starts, while it shows, is refused.
		var ad = shop._rubyShop._adButtonSprite.GetComponent<tk2dButton>();
		Engine.Frame(() => { ad.Press(); ad.Press(); });
		Assert.Contains(TextInfo.I.GetText(51), Toasts());
		Engine.Frame();
		Assert.Equal(3, Money(MONEY_TYPE.RUBY));
		Assert.Equal(3, Saved()._money[(int)MONEY_TYPE.RUBY].Get());
		// The delay of 10:00 may already read 09:59 or 09:58 after the frames that ran since the
		// ad.
		Assert.Matches("^(10:00|09:5[89])$", shop._rubyShop._adTimeText.text);

		Engine.Run(1f);
		Press(shop._rubyShop._adButtonSprite);
		Assert.Equal(new[] { TextInfo.I.GetText(421) }, Toasts());
		// 601 s ago is past the delay, so the next frame clears `_adTime[3]` and restores the
		// offer text.
		UserInfo.I._adTime[3] = Ago(601);
		Engine.Frame();
		Assert.Equal("", Saved()._adTime[3]);
		Assert.Equal(Text(426, 3), shop._rubyShop._adTimeText.text);
		NoErrors();
	}

	[Fact]
	public void J65_GoldBoughtWithRubiesAddsItsBonusAndRecord()
	{
		ShopScene shop = Shop(ruby: 60);
		Press(Boxes<GoldBox>()[1]);
		Assert.Equal(Text(323, TextInfo.I.GetText(903), 6000), shop._goldBuyPopup._msgText.text);
		Press(shop._goldBuyPopup._button);

		// 60 − 50 rubies leaves 10. Box 1 gives 6000 gold, and the same amount is added to the
		// gold-gain record.
		Assert.Equal(10, Money(MONEY_TYPE.RUBY));
		Assert.Equal(6000, Money(MONEY_TYPE.GOLD));
		Assert.Equal(6000, Saved()._money[(int)MONEY_TYPE.GOLD].Get());
		Assert.Equal(6000, Saved()._record[(int)RECORD_TYPE.GOLD_GAIN].Get());
		Assert.Contains(Text(417, TextInfo.I.GetText(903), 6000), Toasts());

		Engine.Run(1f);
		Press(shop._goldBuyPopup._button);
		// With 10 rubies left, the second buy is refused and nothing is charged.
		Assert.Equal(new[] { Text(329, TextInfo.I.GetText(905)) }, Toasts());
		Assert.Equal(10, Money(MONEY_TYPE.RUBY));
		NoErrors();
	}

	[Fact]
	public void J66_TicketsBoughtWithRubies()
	{
		ShopScene shop = Shop(ruby: 20, tickets: true);
		Press(Boxes<TicketBox>()[1]);
		Press(shop._ticketBuyPopup._button);

		// Ticket box 1 costs the full 20 rubies and gives 6 tickets.
		Assert.Equal(0, Money(MONEY_TYPE.RUBY));
		Assert.Equal(6, Saved()._money[(int)MONEY_TYPE.TICKET].Get());
		Assert.Contains(Text(417, TextInfo.I.GetText(219), 6), Toasts());
		NoErrors();
	}

	[Fact]
	public void J67_APackageGrantsItsContentsAndClosesAfterTheReveal()
	{
		ShopScene shop = Shop(ruby: 100, tickets: true);
		Press(Boxes<PackageBox>()[0]);
		Assert.Equal(Text(432, 1), shop._packageBuyPopup._contentsText[0].text);
		Assert.Equal(Text(905), shop._packageBuyPopup._contentsText[3].text);
		Assert.False(shop._packageBuyPopup._gradeUpObj.activeSelf);
		Press(shop._packageBuyPopup._button);

		Assert.True(shop._packageOpenPopup.gameObject.activeSelf);
		// Package 0 costs 30 rubies (100 → 70) and gives 1000 gold and 2 hero cards, live and
		// saved.
		Assert.Equal(70, Money(MONEY_TYPE.RUBY));
		Assert.Equal(1000, Money(MONEY_TYPE.GOLD));
		Assert.Equal(2, UserInfo.I._heroList.Sum(h => h.cardNum.Get()));
		Assert.Equal(2, Saved()._heroList.Sum(h => h.cardNum.Get()));

		// Escape does not close the open popup during the reveal. Only after the 5 s run does the
		// close button empty every popup.
		Escape();
		Assert.True(shop._packageOpenPopup.gameObject.activeSelf);
		Engine.Run(5f);
		Press(shop._packageOpenPopup._buttonObj);
		Assert.Empty(Popups());
		NoErrors();
	}

	[Fact]
	public void J67_ABonusPackageAsksFirstUnlessAWeaponCanGoUpAGrade()
	{
		ShopScene shop = Shop(ruby: 200, tickets: true);
		Press(Boxes<PackageBox>()[1]);
		Press(shop._packageBuyPopup._button);
		Popup ask = Popups().OfType<Popup>().Single();
		string name = TextInfo.I.GetText(428) + " " + TextInfo.I.GetText(430);
		// With no weapon to raise, bonus package 1 asks first (text 438) and charges nothing until
		// the answer.
		Assert.Equal(Text(438, name), ask._msgText.text);
		Assert.Equal(200, Money(MONEY_TYPE.RUBY));
		Press(ask._buttonSprite[1]);
		// Accepting pays 60 and gets 20 back, so 200 − 60 + 20 = 160.
		Assert.Equal(200 - 60 + 20, Money(MONEY_TYPE.RUBY));
		Engine.Run(5f);
		Escape();

		// A grade B weapon 0 lets the package raise it to A without asking, and the grade is
		// saved. The 8 s run lets the reveal end.
		UserInfo.I._itemList.Add(new ItemInfo { index = new EncodeInt(0), order = new EncodeInt(0), level = new EncodeInt(0), gradeType = GRADE_TYPE.B });
		Press(Boxes<PackageBox>()[1]);
		Press(shop._packageBuyPopup._button);
		Assert.Equal(GRADE_TYPE.A, UserInfo.I._itemList[0].gradeType);
		Assert.Equal(GRADE_TYPE.A, Saved()._itemList[0].gradeType);
		Engine.Run(8f);
		Escape();

		// At grade S the weapon cannot go up, so the question comes back as text 437.
		UserInfo.I._itemList[0].gradeType = GRADE_TYPE.S;
		Press(Boxes<PackageBox>()[1]);
		Press(shop._packageBuyPopup._button);
		Assert.Equal(Text(437, name), Popups().OfType<Popup>().Single()._msgText.text);
		NoErrors();
	}

	[Fact]
	public void J67_APackageIsRefusedWhenRubiesAreShort()
	{
		ShopScene shop = Shop(ruby: 29, tickets: true);
		Press(Boxes<PackageBox>()[0]);
		Press(shop._packageBuyPopup._button);
		// 29 rubies are one short of package 0's 30, so the buy is refused, the rubies are kept
		// and no reveal opens.
		Assert.Equal(new[] { Text(329, TextInfo.I.GetText(905)) }, Toasts());
		Assert.False(shop._packageOpenPopup.gameObject.activeSelf);
		Assert.Equal(29, Money(MONEY_TYPE.RUBY));
		NoErrors();
	}
}
