/*
 * Each test builds a player's save through Open, which starts a fresh game, adds chips, rubies and
 * weapons to the profile before it is saved, taps the title and opens the warehouse tab. It then
 * presses the panel's buttons and popups and checks the texts, the money, the open popups and the
 * saved profile against the numbers in the data. Rows reads the list as drawn, and
 * OddsOfEveryWeapon rewrites the grade odds in GameInfo, which last only until the next reset
 * drops that singleton.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using Object = UnityEngine.Object;

// The warehouse's jobs (JOBS J46-J49, issue 17): the Home scene as the player builds it, reached through
// Load, Title and a title tap with a save past the tutorial, the warehouse tab pressed; buttons pressed as
// the player's taps press them. Data: 6 weapons, draw price 10 << owned (chips), upgrade 5 × (level + 1)
// chips up to level 5, scrap fee order + level rubies; values 10 and 5 + grade step (S 5/3, A 4/2.5,
// B 3/2, C 2/1.5, D 1/1) × level.
public class WarehouseJobTests
{
	// Owned weapons as "weapon:grade:level", in list order (order = position).
	static WarehouseScene Open(int chips, int rubies, params string[] weapons)
	{
		// HomeByTitle resets the engine and empties the save folder, so a second Open in one test
		// starts from a new profile; the edit runs before the save and the title tap.
		HomeByTitle(u =>
		{
			u.SetMoney(chips, MONEY_TYPE.CHIP, true);
			u.SetMoney(rubies, MONEY_TYPE.RUBY, true);
			foreach (string w in weapons)
			{
				string[] p = w.Split(':');
				// Each weapon takes the next free position: "2:S:2" added after one weapon becomes
				// index 2, grade S, level 2, order 1.
				u._itemList.Add(new ItemInfo { index = new EncodeInt(int.Parse(p[0])), order = new EncodeInt(u._itemList.Count),
					level = new EncodeInt(int.Parse(p[2])), gradeType = (GRADE_TYPE)System.Enum.Parse(typeof(GRADE_TYPE), p[1]) });
			}
		});
		// The bottom bar's buttons are indexed by SCENE_TYPE, so the warehouse tab is the one at
		// its value.
		Press(Home._bottom._buttonSprite[(int)SCENE_TYPE.WAREHOUSE]);
		Engine.Run(0.5f);
		return Object.FindObjectOfType<WarehouseScene>();
	}

	/// <summary>
	/// Looked up on each use, so after a later Open it finds the new scene's Home.
	/// </summary>
	static Home Home { get { return Object.FindObjectOfType<Home>(); } }

	/// <summary>
	/// The popup's OK is its child named "Ok", tapped on screen at its touch area's centre.
	/// </summary>
	static void Ok(Component popup) { Press(popup.transform.FindChild("Ok")); }

	// The rows on screen, top first.
	static WeaponBox[] Rows()
	{
		// Higher y is nearer the top, since the screen's origin is bottom left; rows beyond the
		// owned weapons are counted too.
		return Object.FindObjectsOfType<WeaponBox>().OrderByDescending(b => b.transform.localPosition.y).ToArray();
	}

	/// <summary>
	/// One value per grade, read in grade order: the tests take the first as S and the fourth as C.
	/// </summary>
	static void OddsOfEveryWeapon(params int[] odds)
	{
		foreach (WeaponInfo w in GameInfo.I._weaponInfo)
			w.gradeProb = odds.Select(p => new EncodeInt(p)).ToList();
	}

	[Fact]
	public void J46_TheListShowsOwnedWeaponsNewestFirstWithTheirValuesAndTheNextPrice()
	{
		// Two owned: the draw price is 10 << 2 = 40. Weapon 2 at S level 2 shows as Lv.3, its
		// values 10 + 5 × 2 = 20 and 5 + 3 × 2 = 11, its upgrade 5 × (2 + 1) = 15 chips, its scrap
		// fee order 1 + level 2 = 3 rubies.
		var warehouse = Open(40, 0, "0:B:0", "2:S:2");

		Assert.Equal("2/6", warehouse._weaponNumText.text);
		Assert.Equal("40", warehouse._weaponPriceText.text);
		Assert.Equal(Color.white, warehouse._weaponPriceText.color);
		Assert.Equal("!", Home._bottom._noticeSprite[(int)SCENE_TYPE.WAREHOUSE].transform.FindChild("NumText").GetComponent<TextMesh>().text);
		var rows = Rows();
		// Rows past the two owned weapons are kept, shown empty.
		Assert.Equal(4, rows.Length);
		Assert.Equal("Lv.3 Chip scanner", rows[0]._nameText.text);
		Assert.Equal("item_2_s", rows[0]._weaponSprite.spriteName);
		Assert.Equal("item_rank_s", rows[0]._rankSprite.spriteName);
		Assert.True(rows[0]._effectObj.activeSelf);
		Assert.Equal(new[] { "Chips from exchange +20%", "HP +11%" }, rows[0]._abilityText.Select(t => t.text));
		Assert.Equal(new[] { "15", "3" }, rows[0]._costText.Select(t => t.text));
		Assert.Equal("Lv.1 Gold glove", rows[1]._nameText.text);
		Assert.Equal("item_0", rows[1]._weaponSprite.spriteName);
		Assert.Equal("item_rank_b", rows[1]._rankSprite.spriteName);
		Assert.Equal(new[] { "Battle gold +10%", "HP +5%" }, rows[1]._abilityText.Select(t => t.text));
		Assert.True(rows[2]._noneObj.activeSelf && !rows[2]._weaponObj.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J47_DrawingAWeaponPaysTheOwnedCountPriceRollsItsGradeAndRecordsAndSavesIt()
	{
		var warehouse = Open(100, 0, "0:B:0");
		OddsOfEveryWeapon(0, 0, 0, 100, 0);

		Press(warehouse._gachaButtonSprite);
		// One owned weapon: 10 << 1 = 20 chips, leaving 100 − 20 = 80 after the OK.
		Assert.Equal("20", warehouse._gachaConfirmPopup._priceText.text);
		Ok(warehouse._gachaConfirmPopup);

		Assert.Equal(80, Money(MONEY_TYPE.CHIP));
		var item = UserInfo.I._itemList[1];
		Assert.NotEqual(0, item.index.Get());
		Assert.Equal((1, 0, GRADE_TYPE.C), (item.order.Get(), item.level.Get(), item.gradeType));
		Assert.Equal(2, UserInfo.I._record[(int)RECORD_TYPE.WEAPON_NUM].Get());
		// The draw saves at once: the save file, decrypted, begins with the profile's JSON as it
		// now stands.
		Assert.StartsWith(UserInfo.GetJson(), O2Util.Decrypt("GAMEDATA", File.ReadAllText(Path.Combine(TestGame.Folder, "snapshot.txt"))));
		Assert.Equal("Lv.1 " + TextInfo.I.GetText(1501 + item.index.Get()), Rows()[0]._nameText.text);

		// The reveal can't be cut short; its OK shows at the end and closes it.
		Assert.Equal(new object[] { warehouse._gachaPopup }, Popups());
		Escape();
		Assert.True(warehouse._gachaPopup.gameObject.activeSelf);
		Engine.Run(6f);
		Press(warehouse._gachaPopup._buttonObj.transform);
		Assert.Empty(Popups());
		Assert.Equal(GRADE_TYPE.C, Saved()._itemList[1].gradeType);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void GradeOddsAddUpInGradeOrderAndLeftoverOddsGiveD()
	{
		Open(0, 0);
		OddsOfEveryWeapon(100, 0, 0, 0, 0);
		Assert.Equal(GRADE_TYPE.S, GameInfo.I.GetWeaponGrade(0));
		OddsOfEveryWeapon(0, 0, 0, 0, 0);
		Assert.Equal(GRADE_TYPE.D, GameInfo.I.GetWeaponGrade(0));
	}

	[Fact]
	public void WithTooFewChipsTheDrawOffersTheBattlePanelsExchange()
	{
		// 19 chips fall one short of the 20-chip price, so the price shows red and the OK offers
		// the battle panel's exchange instead of drawing.
		var warehouse = Open(19, 0, "0:B:0");

		Press(warehouse._gachaButtonSprite);
		Assert.Equal(Color.red, warehouse._gachaConfirmPopup._priceText.color);
		Ok(warehouse._gachaConfirmPopup);
		var popup = Object.FindObjectOfType<Popup>();
		Assert.Equal(Text(324, TextInfo.I.GetText(26)), popup._titleText.text);
		Assert.Equal(TextInfo.I.GetText(5), popup._msgText.text);
		Assert.Single(UserInfo.I._itemList);

		// The second button takes the player to the battle panel with its exchange popup open; no
		// chips are spent.
		Press(popup._buttonSprite[1]);
		Engine.Run(0.5f);
		Assert.Equal(TextInfo.I.GetText((int)SCENE_TYPE.BATTLE), Home._bottom._buttonText.text);
		Assert.Equal(new object[] { Object.FindObjectOfType<BattleScene>()._tpExchangePopup }, Popups());
		Assert.Equal(19, Money(MONEY_TYPE.CHIP));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void WithEveryWeaponOwnedTheDrawButtonIsOffAndATapOnlyToasts()
	{
		// All six weapons owned: the price gives way to text 116, the button is drawn off and the
		// tab's badge is hidden.
		var warehouse = Open(1000, 0, "0:D:0", "1:D:0", "2:D:0", "3:D:0", "4:D:0", "5:D:0");

		Assert.Equal("btn_1_off", warehouse._gachaButtonSprite.spriteName);
		Assert.Equal(TextInfo.I.GetText(116), warehouse._weaponPriceText.text);
		Assert.False(Home._bottom._noticeSprite[(int)SCENE_TYPE.WAREHOUSE].gameObject.activeSelf);
		Assert.Equal(6, Rows().Length);
		Assert.Equal(160f * 2 + 40, warehouse._scrollArea.ContentLength);

		Press(warehouse._gachaButtonSprite);
		Assert.Equal(new[] { TextInfo.I.GetText(32) }, Toasts());
		Assert.Empty(Popups());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J48_UpgradingPaysRaisesTheLevelSavesAndRefreshesTheUpgradePopup()
	{
		// B level 0 to 1 costs 5 × (0 + 1) = 5 chips; the values move by B's step, 10 to 13 and 5
		// to 7, and the next price is 5 × 2 = 10.
		var warehouse = Open(100, 0, "0:B:0");

		Press(Rows()[0]._button[0]);
		var upgrade = warehouse._weaponUpgradePopup;
		Assert.Equal(new[] { "Battle gold +10%", "Battle gold +13%", "HP +5%", "HP +7%" }, upgrade._abilityText.Select(t => t.text));
		Press(upgrade._button);

		Assert.Equal(1, UserInfo.I._itemList[0].level.Get());
		Assert.Equal(95, Money(MONEY_TYPE.CHIP));
		Assert.Equal(new[] { "Battle gold +10%", "HP +5%" }, warehouse._weaponUpPopup._abilityText.Select(t => t.text));
		Assert.Equal(new[] { "Battle gold +13%", "HP +7%" }, warehouse._weaponUpPopup._upAbilityText.Select(t => t.text));
		Assert.Equal(new[] { Text(28, 2), Text(28, 3) }, upgrade._levelText.Select(t => t.text));
		Assert.Equal("10", upgrade._priceText.text);
		Engine.Run(6f);
		Assert.Equal("+2", warehouse._weaponUpPopup._levelText.text);
		Press(warehouse._weaponUpPopup._buttonObj.transform);

		// Closing the level-up popup leaves the upgrade popup open for another upgrade.
		Assert.Equal(new object[] { upgrade }, Popups());
		Assert.Equal("Lv.2 Gold glove", Rows()[0]._nameText.text);
		Assert.Equal(1, Saved()._itemList[0].level.Get());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TheLastUpgradeClosesTheUpgradePopupAndAWeaponAtTheTopLevelOnlyToasts()
	{
		// Level 4 is one short of the top: the upgrade to 5 costs 25 chips and closes the upgrade
		// popup.
		var warehouse = Open(100, 0, "0:B:4");

		Press(Rows()[0]._button[0]);
		Press(warehouse._weaponUpgradePopup._button);
		Assert.Equal(5, UserInfo.I._itemList[0].level.Get());
		Assert.False(warehouse._weaponUpgradePopup.gameObject.activeSelf);
		Engine.Run(6f);
		Press(warehouse._weaponUpPopup._buttonObj.transform);

		var row = Rows()[0];
		Assert.Equal(TextInfo.I.GetText(116), row._costText[0].text);
		Assert.Equal("btn_2_off", row._upgradeButtonSprite.spriteName);
		// At level 5 the row's upgrade button only toasts text 141 with the weapon's name.
		Press(row._button[0]);
		Assert.Equal(new[] { Text(141, "Gold glove") }, Toasts());
		Assert.Empty(Popups());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void WithTooFewChipsTheUpgradeOffersTheBattlePanel()
	{
		// 4 chips are one short of the 5-chip upgrade from level 0.
		var warehouse = Open(4, 0, "0:B:0");

		Press(Rows()[0]._button[0]);
		Assert.Equal(Color.red, warehouse._weaponUpgradePopup._priceText.color);
		Press(warehouse._weaponUpgradePopup._button);
		Assert.Equal(0, UserInfo.I._itemList[0].level.Get());
		Press(Object.FindObjectOfType<Popup>()._buttonSprite[1]);

		Assert.False(warehouse._weaponUpgradePopup.gameObject.activeSelf);
		Assert.Equal(TextInfo.I.GetText((int)SCENE_TYPE.BATTLE), Home._bottom._buttonText.text);
		Assert.Equal(4, Money(MONEY_TYPE.CHIP));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void J49_ScrappingRefundsItsPriceAndUpgradesInChipsForARubyFeeAndSaves()
	{
		// Scrapping weapon 2 at order 1, level 2: the draw price at its place, 10 << 1 = 20, plus
		// its upgrades 5 + 10 gives 35 chips; the fee 1 + 2 = 3 leaves 2 of 5 rubies.
		var warehouse = Open(0, 5, "0:B:0", "2:D:2");

		Press(Rows()[0]._button[1]);
		Assert.Equal("Chip scanner", warehouse._refundPopup._nameText.text);
		Assert.Equal(new[] { "35", "3" }, new[] { warehouse._refundPopup._chipNumText.text, warehouse._refundPopup._priceText.text });
		Press(warehouse._refundPopup._button);

		Assert.Equal((35, 2), (Money(MONEY_TYPE.CHIP), Money(MONEY_TYPE.RUBY)));
		Assert.Equal(new[] { Text(34, 35) }, Toasts());
		Assert.Empty(Popups());
		Assert.Equal("Lv.1 Gold glove", Rows()[0]._nameText.text);
		Assert.Equal("event: Cash, Refund", NAnalyticsManager.Instance.googleAnalytics.Hits.Last());
		var saved = Saved();
		Assert.Equal(0, saved._itemList.Single().index.Get());
		// The scrapped weapon's index is kept in the save.
		Assert.Equal(2, saved._brokenItem.Get());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void WithTooFewRubiesScrappingOffersTheShop()
	{
		var warehouse = Open(0, 0, "0:B:0");

		Press(Rows()[0]._button[1]);
		Assert.Equal(Color.red, warehouse._refundPopup._priceText.color);
		Press(warehouse._refundPopup._button);
		var popup = Object.FindObjectOfType<Popup>();
		Assert.Equal(Text(324, TextInfo.I.GetText(905)), popup._titleText.text);
		// The second button leads to the shop tab with no popup left open and nothing scrapped.
		Press(popup._buttonSprite[1]);
		Engine.Run(0.5f);

		Assert.Single(UserInfo.I._itemList);
		Assert.Equal(0, Money(MONEY_TYPE.CHIP));
		Assert.Equal(TextInfo.I.GetText((int)SCENE_TYPE.SHOP), Home._bottom._buttonText.text);
		Assert.Empty(Popups());
		Assert.Empty(Debug.Errors);
	}

	// GAPS §7.9: a row past a shortened list is hidden, and shown again when the list grows.
	[Fact]
	public void AScrappedWeaponIsLeftOutOfTheNextDrawOnlyWhileAnotherIsLeftAndItsRowIsHiddenTillThen()
	{
		// Five of six owned: scrapping the newest, weapon 4, leaves weapon 5 as the only other one
		// to draw, so the draw gives 5 and clears the scrapped mark to -1.
		var warehouse = Open(1000, 50, "0:D:0", "1:D:0", "2:D:0", "3:D:0", "4:D:0");
		Assert.Equal(5, Rows().Length);
		Press(Rows()[0]._button[1]);
		Press(warehouse._refundPopup._button);
		// Substring(5) drops the "Lv.1 " prefix; the list shows four rows.
		Assert.Equal(new[] { "Mana stone", "Chip scanner", "Team badge", "Gold glove" }, Rows().Select(r => r._nameText.text.Substring(5)));
		Assert.Equal(40f, warehouse._scrollArea.ContentLength);
		Press(warehouse._gachaButtonSprite);
		Ok(warehouse._gachaConfirmPopup);
		Assert.Equal(5, UserInfo.I._itemList.Last().index.Get());
		Assert.Equal(-1, UserInfo.I._brokenItem.Get());
		Assert.Equal(5, Rows().Length);
		Assert.Equal(TextInfo.I.GetText(1506), Rows()[0]._nameText.text.Substring(5));

		// All six owned: scrapping weapon 5 leaves no other to draw, so the draw gives it back.
		warehouse = Open(1000, 50, "0:D:0", "1:D:0", "2:D:0", "3:D:0", "4:D:0", "5:D:0");
		Press(Rows()[0]._button[1]);
		Press(warehouse._refundPopup._button);
		Press(warehouse._gachaButtonSprite);
		Ok(warehouse._gachaConfirmPopup);
		Assert.Equal(5, UserInfo.I._itemList.Last().index.Get());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void OwnedWeaponsRaiseHeroAndLandmarkValues()
	{
		// Weapon 0 (hero HP) at S level 2: 5 + 3 × 2 = 11 %; weapon 2 (landmark HP) at A level 1: 5 + 2.5 = 7.5 %.
		Open(0, 0, "0:S:2", "2:A:1");

		Assert.Equal("1075", Object.FindObjectOfType<BattleScene>()._hpValueText.text);
		// Opens the hero info popup for hero 0; the frame lets it fill in its values.
		Object.FindObjectOfType<HeroScene>().gameObject.SendMessage("OnInfo", 0);
		Engine.Frame();
		Assert.Equal("333", Object.FindObjectOfType<HeroInfoPopup>()._ability[(int)ABILITY_TYPE.HEALTH].transform.FindChild("ValueText").GetComponent<UnityEngine.UI.Text>().text);
		// Weapon 0 at S level 2 gives play gold 10 + 5 × 2 = 20.
		Assert.Equal(20f, GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.PLAY_GOLD));
		Assert.Empty(Debug.Errors);
	}
}
