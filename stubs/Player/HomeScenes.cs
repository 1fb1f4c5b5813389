// Part of the Unity player's stand-in: the builders of the scenes Splash, Load, Title and Home.
// The rest comes from placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static class HomeScenes
{
	public static void BuildSplash()
	{
		MainCamera();
		New<Splash>("Splash", (Transform)null);
	}

	// Load's _obj: the persistent managers, each on its own child (the Java answers go to its name).
	public static void BuildLoad()
	{
		MainCamera();
		Lengths(typeof(TextManager), "fonts", 2);
		Lengths(typeof(Popup), "_buttonText", 2, "_buttonSprite", 2);
		var obj = Obj("Managers");
		var popup = New<Popup>("Popup", obj, 0f, 0f, -100f);
		Box(popup.gameObject, 720f, 1280f, 1f);
		Button(popup._buttonSprite[0], popup.gameObject, "OnCancel", 0, 180f, 80f);
		Button(popup._buttonSprite[1], popup.gameObject, "OnOk", 0, 180f, 80f).transform.localPosition = new Vector3(99f, -150f, -1f);
		New<PopupManager>("PopupManager", obj, 0f, 0f, 0f, "_popupPrefab", popup.gameObject);
		foreach (var t in new[] { typeof(TextManager), typeof(SfxAudio), typeof(BgmAudio), typeof(ToastManager), typeof(InputManager),
			typeof(AniManager), typeof(TimeManager), typeof(NAnalyticsManager), typeof(UnityAdManager), typeof(NVungleManager),
			typeof(NBillingManager), typeof(NGameCenterManager), typeof(NSystemManager) })
			Add(Obj(t.Name, obj), t);
		Finish(obj);
		New<Load>("Load", (Transform)null, 0f, 0f, 0f, "_obj", obj);
	}

	public static void BuildTitle()
	{
		MainCamera();
		Lengths(typeof(Title), "_animator", 3);
		var title = New<Title>("Title", (Transform)null);
		title._logoAnimation.clip = new AnimationClip { name = "Logo", length = 0.5f };
		title._touchAnimation.clip = new AnimationClip { name = "Touch", length = 1f, wrapMode = WrapMode.Loop };
		Off(title._touchAnimation);
		Box(Obj("TitleTouch", title, 0f, 0f, 100f), 720f, 1280f);
		var clips = HeroClips("move");
		foreach (var a in title._animator)
			a.Library = clips;
	}

	// The clips "<hero>_<motion>" of every hero.
	static tk2dSpriteAnimation HeroClips(params string[] motions)
	{
		var names = new List<string>();
		foreach (var h in Enum.GetNames(typeof(HERO_TYPE)))
			foreach (var m in motions)
				names.Add(h.ToLower() + "_" + m);
		return Library(names);
	}

	static readonly string[] BattleButtons = { "OnSally", "OnSkipPopup", "OnGateReward", "OnExtendPopup", "OnExchangePopup",
		"OnLandMarkUpgradePopup", "OnChargeTicket", "OnSettingPopup", "OnAchivement", "OnRanking", "OnInfinitePopup" };

	// Two-button popups: cancel (ClosePopup, to the popup) and the action (to its panel, found up the tree).
	static readonly object[] PopupActions = {
		typeof(GachaConfirmPopup), "OnBuyWeapon", typeof(StageSkipPopup), "OnSkip", typeof(TicketChargePopup), "OnTicketShop",
		typeof(TeamPointExtendPopup), "OnExtend", typeof(TeamPointExchangePopup), "OnExchange", typeof(InfinitePopup), "OnInfiniteGame",
		typeof(BuffPopup), "GoGame" };

	// Templates that the code instantiates, and the component each copy is asked for.
	static readonly object[] Templates = {
		typeof(WarehouseScene), "_weaponBoxPrefab", typeof(WeaponBox), typeof(Collection), "_heroSetPrefab", typeof(HeroSet),
		typeof(PatrolScene), "_patrolBoxPrefab", typeof(PatrolBox), typeof(PotionPopup), "_potionBoxPrefab", typeof(PotionBox),
		typeof(RubyShop), "_rubyBoxPrefab", typeof(RubyBox), typeof(GoldShop), "_goldBoxPrefab", typeof(GoldBox),
		typeof(TicketShop), "_ticketBoxPrefab", typeof(TicketBox), typeof(PackageShop), "_packageBoxPrefab", typeof(PackageBox),
		typeof(SettingPopup), "_buttonPrefab", typeof(SettingButton), typeof(LanguagePopup), "_buttonPrefab", typeof(LanguageButton) };

	// Buttons whose message the scene sets (the code sets only the index): class (not its subclasses: a buy popup
	// is no box), button field (null: the object's own button), message ("a|b": one for each element of a button
	// array). Sent up the tree.
	static readonly object[] Messages = {
		typeof(HeroBox), null, "OnSelect", typeof(HeroSet), "_setButton", "OnSetPopup",
		typeof(WeaponBox), "_button", "OnWeaponUpgradePopup|OnRefundPopup", typeof(RefundPopup), "_button", "OnRefund",
		typeof(WeaponUpgradePopup), "_button", "OnUpgrade", typeof(SkillUpgradePopup), "_button", "OnSkillUp",
		typeof(RecoveryPopup), "_buttons", "OnRecoveryAd|OnRecoveryGold", typeof(PatrolBox), null, "OnSelect",
		typeof(PatrolBackPopup), "_button", "OnBack", typeof(PotionBox), null, "OnBuy", typeof(PotionBuyPopup), "_button", "OnBuyPotioin",
		typeof(ShopHeroBox), null, "OnHeroPopup", typeof(HeroChangePopup), "_button", "OnAdRefresh|OnRubyRefresh",
		typeof(RubyBox), null, "OnRubyPopup", typeof(GoldBox), null, "OnGoldPopup", typeof(TicketBox), null, "OnTicketPopup",
		typeof(PackageBox), null, "OnPackagePopup", typeof(GoldBuyPopup), "_button", "OnBuyGold", typeof(RubyBuyPopup), "_button", "OnBuyRuby",
		typeof(TicketBuyPopup), "_button", "OnBuyTicket", typeof(PackageBuyPopup), "_button", "OnBuyPackage",
		typeof(HeroBuyPopup), "_button", "OnBuyHero", typeof(SettingButton), null, "OnSetting", typeof(LanguageButton), null, "OnLanuage" };

	public static void BuildHome()
	{
		MainCamera();
		HomeLengths();
		var root = Obj("Home");
		var parent = Obj("SceneParent", root);
		var types = new[] { typeof(WarehouseScene), typeof(HeroScene), typeof(BattleScene), typeof(PatrolScene), typeof(ShopScene) };
		var scenes = new BaseScene[types.Length];
		for (int i = 0; i < types.Length; i++)
			scenes[i] = (BaseScene)Add(Obj(types[i].Name, parent, (i - 2) * 720f), types[i]);
		var warehouse = (WarehouseScene)scenes[0];
		var hero = (HeroScene)scenes[1];
		var battle = (BattleScene)scenes[2];
		var patrol = (PatrolScene)scenes[3];
		var shop = (ShopScene)scenes[4];

		var bottom = New<Bottom>("Bottom", root, 0f, -571f, -10f);
		var home = Add<Home>(root, "_scene", scenes, "_sceneParent", parent, "_bottom", bottom, "_scrollAreas", new[] {
			warehouse._scrollArea, hero._collection._scrollArea, patrol._scrollArea, New<tk2dUIScrollableArea>("ShopArea", shop) });
		for (int i = 0; i < 5; i++)
			Button(bottom._buttonSprite[i], home.gameObject, "ViewScene", i, 123f, 141f);
		Off(bottom, "_noticeSprite");
		for (int i = 0; i < 3; i++)
			Button(Obj("Charge" + i, root, -160f + 230f * i, 590f, -10f), home.gameObject, "OnCharge", i, 60f, 60f);

		// The patrol boxes' scroll content (moved by PatrolScene.OnSelect and the home tutorial), holding the template.
		patrol._patrolBoxPrefab.transform.parent = Obj("PatrolList", patrol).transform;

		var tutorial = Obj("HomeTutorial", root, 0f, 0f, -60f);
		var steps = new GameObject[(int)HOME_TUTORIAL_TYPE.COUNT];
		for (int i = 0; i < steps.Length; i++)
			steps[i] = Off(Obj(((HOME_TUTORIAL_TYPE)i).ToString(), tutorial));
		New<TutorialHeroReward>("TutorialHeroReward", steps[(int)HOME_TUTORIAL_TYPE.HERO_GET]);
		New<TutorialPotionReward>("TutorialPotionReward", steps[(int)HOME_TUTORIAL_TYPE.POTION_GET]);
		New<TutorialRubyReward>("TutorialRubyReward", steps[(int)HOME_TUTORIAL_TYPE.RUBY_GET]);
		// Each step's text (512 + step) on the step's object.
		var texts = Array.ConvertAll(steps, s => New<TextMesh>("Text", s));
		foreach (var t in texts)
			Add<Renderer>(t.gameObject);
		Add<HomeTutorial>(tutorial, "_homeScene", home, "_tutorialObjs", steps, "_text", texts, "_patrolListObj", patrol._patrolBoxPrefab.transform.parent.gameObject);

		foreach (var t in All<ChangeAbleText>(root))
		{
			t._viewDelay = 1f;
			t._moneyType = new[] { t == patrol._changeAbleText ? MONEY_TYPE.POTION : MONEY_TYPE.TICKET, MONEY_TYPE.GOLD, MONEY_TYPE.RUBY };
		}

		// Hero panel: a tap on "ScrollableArea" behind the boxes cancels selection and equip mode.
		Box(Obj("ScrollableArea", hero, 0f, 0f, 50f), 720f, 1000f);
		// The info popup's stage line belongs to the location line (both only for heroes not owned).
		hero._infoPopup._stageText.transform.parent = hero._infoPopup._locationText.transform;
		// The deck's two titles: the team title, and the swap prompt shown in equip mode.
		hero._deck._titleText.transform.parent = hero._deck._titleObj[0].transform;
		hero._deck._changeHeroText.transform.parent = Off(hero._deck._titleObj[1]).transform;

		// Battle panel.
		Off(battle, "_noticeObj");
		// The language and makers popups open over the settings popup.
		battle._settingPopup._languagePopup.transform.localPosition = new Vector3(0f, 0f, -10f);
		battle._settingPopup._makerPopup.transform.localPosition = new Vector3(0f, 0f, -10f);
		for (int i = 0; i < BattleButtons.Length; i++)
			Button(Obj(BattleButtons[i].Substring(2), battle, -240f + 240f * (i % 3), 300f - 120f * (i / 3), -5f), null, BattleButtons[i], 0, 200f, 100f);
		for (int i = 0; i < 2; i++)
			Button(Obj(i == 0 ? "StagePrev" : "StageNext", battle, i == 0 ? -300f : 300f, -200f, -5f), null, "OnStageChange", i);
		for (int i = 0; i < 2; i++)
			Button(battle._landMarkUpgradePopup._buttonSprite[i], null, "OnLandMarkUpgrade", i, 180f, 80f).transform.localPosition = new Vector3(-100f + 200f * i, -150f, -1f);
		Cancel(0f, battle._landMarkUpgradePopup, battle._settingPopup, battle._settingPopup._languagePopup, battle._settingPopup._makerPopup);
		Button(Obj("GoBuffGame", battle._buffPopup, 0f, -250f, -1f), null, "GoBuffGame", 0, 180f, 80f);
		// The popups lie in front of the panel's buttons, those that open over another nearer still.
		foreach (var f in typeof(BattleScene).GetFields())
			if (f.GetValue(battle) is BasePopup p)
				p.transform.localPosition = new Vector3(0f, 0f, p == battle._ticketChargePopup || p == battle._skipResultPopup || p == battle._landMarkLevelUpPopup ? -30f : -20f);
		for (int i = 0; i < PopupActions.Length; i += 2)
		{
			var p = FindObjectIn(root, (Type)PopupActions[i]);
			Button(Obj("Cancel", p, -100f, -150f, -1f), null, "ClosePopup", 0, 180f, 80f);
			Button(Obj("Ok", p, 100f, -150f, -1f), null, (string)PopupActions[i + 1], 0, 180f, 80f);
		}

		// Warehouse panel: the rows under their own list (all six above the bottom bar), the draw button above them (it
		// is `_buyButton`, which the code leaves unused), the popups in front, the reveals nearer still.
		warehouse._weaponBoxPrefab.transform.parent = Obj("WeaponList", warehouse, 0f, 160f).transform;
		Off(warehouse._buyButton);
		warehouse._buyButton = Button(warehouse._gachaButtonSprite, null, "OnGachaConfirmPopup", 0, 200f, 80f);
		warehouse._gachaButtonSprite.transform.localPosition = new Vector3(200f, 490f, -5f);
		Front(-20f, warehouse._gachaConfirmPopup, warehouse._refundPopup, warehouse._weaponUpgradePopup);
		Front(-30f, warehouse._weaponUpPopup, warehouse._gachaPopup);
		CancelAndAction(warehouse._refundPopup, warehouse._weaponUpgradePopup);

		// Hero panel: the deck across the top, in front of the set rows (its band hides a row scrolled under it); the
		// rows below it under their own list, a set's button right of its boxes. A box's tap area is its card, from
		// its top down; its buttons, hidden till SetInfo shows them, hang below it (HeroBox.SetButton).
		hero._deck.transform.localPosition = new Vector3(0f, 550f, -10f);
		Box(hero._deck.gameObject, 720f, 460f, 1f).center = new Vector3(0f, -220f, 5f);
		hero._collection.transform.localPosition = new Vector3(0f, 24f, 0f);
		hero._collection._heroSetPrefab.transform.parent = Obj("SetList", hero._collection).transform;
		var heroSet = hero._collection._heroSetPrefab.GetComponent<HeroSet>();
		for (int i = 0; i < 3; i++)
		{
			hero._deck._heroBox[i].transform.localPosition = new Vector3(-234f + 234f * i, 0f, -1f);
			heroSet._heroBox[i].transform.localPosition = new Vector3(-260f + 210f * i, 0f, -1f);
		}
		Box(heroSet._setButton.gameObject, 90f, 200f).transform.localPosition = new Vector3(310f, -130f, -1f);
		foreach (var b in All<HeroBox>(root))
		{
			Box(b.gameObject, 190f, 260f).center = new Vector3(0f, -130f, 0f);
			foreach (var button in b._buttons)
				Off(Box(button.gameObject, 180f, 80f));
		}
		// Its popups in front of the boxes, those that open over the info popup nearer still; their buttons apart.
		Front(-30f, hero._infoPopup, hero._heroSetPopup);
		Front(-40f, hero._skillUpgradePopup, hero._recoveryPopup, hero._levelUpPopup);
		Front(-50f, hero._skillUpPopup);
		for (int i = 0; i < 3; i++)
			Box(hero._infoPopup._buttons[i].gameObject, 200f, 80f).transform.localPosition = new Vector3(-220f + 220f * i, -400f, -1f);
		CancelAndAction(hero._skillUpgradePopup);
		Cancel(-220f, hero._recoveryPopup);
		for (int i = 0; i < 2; i++)
			Box(hero._recoveryPopup._buttons[i].gameObject, 200f, 80f).transform.localPosition = new Vector3(220f * i, -250f, -1f);

		// Patrol and shop panels.
		Button(patrol._adButtonSprite, null, "OnFreePotion", 0, 200f, 100f);
		Button(Obj("PotionButton", patrol, 200f, 450f, -5f), null, "OnPotionPopup");
		for (int i = 0; i < 2; i++)
			Button(Obj("Patrol" + i, patrol._patrolPopup, -100f + 200f * i, -150f, -1f), null, "OnPatrol", i, 180f, 80f);
		// Shop: the sections in the column that OnChange moves (Start places gold, tickets and packages below the rubies),
		// so that each jump brings its section's first row near the top, the packages with the tickets; the two offers
		// at the column's top, each with its re-roll button below it; the free-ruby button in the ruby section's head.
		foreach (var section in new Component[] { shop._heroShop, shop._rubyShop, shop._goldShop, shop._ticketShop, shop._packageShop })
			section.transform.parent = shop._shopList.transform;
		shop._heroShop.transform.localPosition = new Vector3(0f, 420f, 0f);
		shop._rubyShop.transform.localPosition = new Vector3(0f, 250f, 0f);
		for (int i = 0; i < shop._heroShop._shopHeroBox.Length; i++)
		{
			Box(shop._heroShop._shopHeroBox[i].gameObject, 200f, 180f).transform.localPosition = new Vector3(-160f + 320f * i, 0f, -2f);
			Button(shop._heroShop._shopHeroBox[i]._buttonSprite, null, "OnHeroChangePopup", i, 160f, 60f).transform.localPosition = new Vector3(0f, -140f, -1f);
		}
		Button(shop._rubyShop._adButtonSprite, null, "OnFreeRuby", 0, 200f, 80f).transform.localPosition = new Vector3(0f, -110f, -2f);
		// Shop popups in front of the list (behind the shared Popup of a package's question), the reveals nearer: a
		// cancel and the action buttons (the re-roll popup's: ad, rubies) on the buy and re-roll popups; the reveals'
		// OK carries its text; the level-up reveal's stat rows under their objects.
		Front(-40f, shop._heroBuyPopup, shop._goldBuyPopup, shop._rubyBuyPopup, shop._ticketBuyPopup, shop._packageBuyPopup, shop._heroChangePopup);
		Front(-45f, shop._shopLevelUpPopup, shop._packageOpenPopup);
		CancelAndAction(shop._heroBuyPopup, shop._goldBuyPopup, shop._rubyBuyPopup, shop._ticketBuyPopup, shop._packageBuyPopup, shop._heroChangePopup);
		// Each list follows a vertical drag that starts over its region of the panel (screen heights), behind the boxes:
		// the weapon rows below the draw button, the set rows below the deck, the patrol rows below the potion buttons,
		// the shop column below the money counters, as far down as the ticket jump brings it (to the packages).
		Scroll(warehouse._scrollArea, warehouse, warehouse._weaponBoxPrefab.transform.parent, 140f, 1080f);
		Scroll(hero._collection._scrollArea, hero, hero._collection._heroSetPrefab.transform.parent, 140f, 740f);
		Scroll(patrol._scrollArea, patrol, patrol._patrolBoxPrefab.transform.parent, 140f, 1040f);
		Scroll(home._scrollAreas[3], shop, shop._shopList.transform, 140f, 1190f).ContentLength = 1030f;
		foreach (var p in new BasePopup[] { shop._shopLevelUpPopup, shop._packageOpenPopup })
			Get<Component>(p, "_buttonText").transform.parent = Get<GameObject>(p, "_buttonObj").transform;
		var levelUp = shop._shopLevelUpPopup;
		levelUp._hpText.transform.parent = levelUp._hpValueText.transform.parent = levelUp._hpObj.transform;
		levelUp._damageText.transform.parent = levelUp._damageValueText.transform.parent = levelUp._damageObj.transform;
		for (int i = 0; i < Templates.Length; i += 3)
			foreach (var c in All<Component>(root))
				if (((Type)Templates[i]).IsInstanceOfType(c))
					((GameObject)Get<object>(c, (string)Templates[i + 1])).GetComponent((Type)Templates[i + 2]);
		for (int i = 0; i < Messages.Length; i += 3)
			foreach (var c in All<Component>(root))
				if (c.GetType() == (Type)Messages[i])
				{
					var names = ((string)Messages[i + 2]).Split('|');
					object b = Messages[i + 1] == null ? c : Get<object>(c, (string)Messages[i + 1]);
					var buttons = b as Array ?? new[] { b };
					for (int k = 0; k < buttons.Length; k++)
						Button((Component)buttons.GetValue(k), null, names[k]);
				}
		// A weapon row's parts under its weapon object, the empty-slot text under its empty object (WeaponBox shows one
		// of the two); its upgrade and scrap buttons side by side at its right. Every reveal's and reward's OK (shown
		// at its end) closes its popup.
		var weaponBox = warehouse._weaponBoxPrefab.GetComponent<WeaponBox>();
		foreach (var part in All<Transform>(weaponBox.gameObject))
			if (part.parent == weaponBox.transform && part.gameObject != weaponBox._noneObj && part.gameObject != weaponBox._weaponObj)
				part.parent = (part == weaponBox._noneText.transform ? weaponBox._noneObj : weaponBox._weaponObj).transform;
		for (int k = 0; k < 2; k++)
			Box(weaponBox._button[k].gameObject, 120f, 80f).transform.localPosition = new Vector3(170f + 130f * k, 0f, -1f);
		foreach (var p in All<BasePopup>(root))
			if (p.GetType().GetField("_buttonObj")?.GetValue(p) is GameObject ok)
				Button(ok, p.gameObject, "ClosePopup", 0, 180f, 80f).transform.localPosition = new Vector3(0f, -250f, -1f);

		// Patrol panel: a box's button (below the hero) carries its text, its gauge the bar and time; the popups lie
		// in front, a cancel on each, the action to its right (the reward popup: its OK, shown at its end); the
		// free-potion button top left.
		var patrolBox = patrol._patrolBoxPrefab.GetComponent<PatrolBox>();
		patrolBox._buttonSprite.transform.localPosition = new Vector3(0f, -110f, -1f);
		patrolBox._buttonText.transform.parent = Button(patrolBox._buttonSprite, null, "OnPatrolPopup", 0, 180f, 60f).transform;
		patrolBox._gageSprite.transform.parent = patrolBox._gageText.transform.parent = patrolBox._gageObj.transform;
		Cancel(-100f, patrol._patrolPopup, patrol._potionPopup);
		CancelAndAction(patrol._patrolBackPopup, patrol._potionPopup._potionBuyPopup);
		Front(-20f, patrol._patrolPopup, patrol._patrolBackPopup, patrol._potionPopup, patrol._potionPopup._potionBuyPopup, patrol._patrolRewardPopup);
		patrol._adButtonSprite.transform.localPosition = new Vector3(-200f, 450f, -5f);

		// Sprite clips: every hero rostrum (also those the code finds on icon sprites), reward cards, the patrol return popup.
		shop._heroBuyPopup._iconSprite.GetComponent<HeroRostrum>();
		foreach (var box in shop._heroShop._shopHeroBox)
			box._iconSprite.GetComponent<HeroRostrum>()._isNewView = true; // offer boxes mark a NEW hero
		var rostrum = HeroClips("idle", "appear", "move");
		foreach (var r in All<HeroRostrum>(root))
			r._heroSprite.GetComponent<tk2dSpriteAnimator>().Library = rostrum;
		// Hero boxes (deck and collection rows) show the card gauge, medal hint, injury countdown, NEW
		// mark, the equipped platform and unowned heroes as silhouettes.
		foreach (var b in All<HeroBox>(root))
			b._heroRostrum._isGageView = b._heroRostrum._isMedalView = b._heroRostrum._isGhostView = b._heroRostrum._isNewView
				= b._heroRostrum._isSetRostrum = b._heroRostrum._isUngotView = true;
		var cards = Library(new[] { "card_basic_rotation", "card_gold_rotation" });
		foreach (var c in All<RewardCard>(root))
			c.GetComponent<tk2dSpriteAnimator>().Library = cards;
		patrol._patrolBackPopup._heroAnimator.Library = HeroClips("move");
		Finish(root);
	}

	// A close or cancel button (ClosePopup, to the popup) at x on each popup.
	static void Cancel(float x, params Component[] popups)
	{
		foreach (var p in popups)
			Button(Obj("Cancel", p, x, -250f, -1f), null, "ClosePopup", 0, 180f, 80f);
	}

	// Two-button popups as the patrol ones: a cancel on the left, the action (`_button`, or each of an array, one
	// below the other) on the right.
	static void CancelAndAction(params Component[] popups)
	{
		Cancel(-100f, popups);
		foreach (var p in popups)
		{
			var action = Get<object>(p, "_button");
			var buttons = action as Array ?? new[] { action };
			for (int k = 0; k < buttons.Length; k++)
				Box(((Component)buttons.GetValue(k)).gameObject, 180f, 80f).transform.localPosition = new Vector3(100f, -250f - 100f * k, -1f);
		}
	}

	// A list's scroll area on its panel: the list that it moves, and the region (screen heights) where a drag moves it.
	static tk2dUIScrollableArea Scroll(tk2dUIScrollableArea area, Component panel, Transform list, float bottom, float top)
	{
		area.contentContainer = list.gameObject;
		area.transform.parent = panel.transform;
		area.transform.localPosition = new Vector3(0f, (bottom + top) / 2f - 640f, 60f);
		Box(area.gameObject, 720f, top - bottom);
		return area;
	}

	// Popups in front of their panel's rows and buttons, at z.
	static void Front(float z, params Component[] popups)
	{
		foreach (var p in popups)
			p.transform.localPosition = new Vector3(0f, 0f, z);
	}

	static Component FindObjectIn(GameObject root, Type type)
	{
		foreach (var c in All<Component>(root))
			if (type.IsInstanceOfType(c))
				return c;
		return null;
	}

	// Array lengths of the Home scene's classes.
	static void HomeLengths()
	{
		Lengths(typeof(Bottom), "_buttonSprite", 5, "_noticeSprite", 5);
		Lengths(typeof(ChangeAbleText), "_text", 3, "_animation", 3);
		Lengths(typeof(HomeTutorial), "_text", 10);
		Lengths(typeof(WeaponBox), "_button", 2, "_abilityText", 2, "_buttonText", 2, "_costText", 2, "_moneyObj", 2);
		Lengths(typeof(GachaConfirmPopup), "_buttonText", 2);
		Lengths(typeof(RefundPopup), "_buttonText", 2);
		Lengths(typeof(WeaponUpgradePopup), "_levelText", 2, "_abilityText", 4, "_buttonText", 2);
		Lengths(typeof(WeaponUpPopup), "_abilityText", 2, "_upAbilityText", 2);
		Lengths(typeof(GachaPopup), "_ballAnimation", 3, "_abilityText", 2);
		Lengths(typeof(Deck), "_titleObj", 2, "_heroBox", 3);
		Lengths(typeof(HeroSet), "_heroBox", 3, "_achievementSprite", 3, "_setOnAnimation", 3);
		Lengths(typeof(HeroBox), "_buttons", 2);
		Lengths(typeof(HeroInfoPopup), "_buttons", 3, "_ability", 6);
		Lengths(typeof(SkillUpgradePopup), "_levelText", 2, "_abilityText", 2, "_buttonText", 2);
		Lengths(typeof(RecoveryPopup), "_buttonText", 3, "_buttons", 2);
		Lengths(typeof(HeroSetPopup), "_gageSprite", 3, "_heroRostrum", 3, "_heroNameText", 3, "_rostrumAnimation", 3, "_upgradeEffect", 3);
		Lengths(typeof(BattleScene), "_noticeObj", 3);
		Lengths(typeof(InfinitePopup), "_buttonText", 2);
		Lengths(typeof(BuffPopup), "_buffText", 3, "_buffValueText", 3, "_buttonText", 2);
		Lengths(typeof(SkipResultPopup), "_rewardCard", 4);
		Lengths(typeof(StageSkipPopup), "_buttonText", 2);
		Lengths(typeof(GateRewardPopup), "_rewardCard", 3);
		Lengths(typeof(LandMarkUpgradePopup), "_levelText", 2, "_valueText", 2, "_upValueText", 2, "_priceText", 2,
			"_buttonText", 3, "_goldObj", 2, "_buttonSprite", 2);
		Lengths(typeof(TicketChargePopup), "_buttonText", 2);
		Lengths(typeof(TeamPointExtendPopup), "_stateText", 2, "_valueText", 2, "_buttonText", 2);
		Lengths(typeof(TeamPointExchangePopup), "_buttonText", 2);
		Lengths(typeof(PatrolScene), "_buttonText", 2);
		Lengths(typeof(PatrolPopup), "_nameText", 2, "_boxText", 2, "_buttonText", 2, "_numText", 2);
		Lengths(typeof(PatrolBackPopup), "_buttonText", 2);
		Lengths(typeof(PotionBuyPopup), "_buttonText", 2);
		Lengths(typeof(PatrolRewardPopup), "_rewardCard", 3);
		Lengths(typeof(ShopScene), "_openAnimation", 2);
		Lengths(typeof(HeroShop), "_shopHeroBox", 2);
		Lengths(typeof(GoldBuyPopup), "_buttonText", 2);
		Lengths(typeof(RubyBuyPopup), "_buttonText", 2);
		Lengths(typeof(TicketBuyPopup), "_buttonText", 2);
		Lengths(typeof(PackageBuyPopup), "_contentsText", 4, "_contentsNumText", 4, "_buttonText", 2);
		Lengths(typeof(HeroBuyPopup), "_buttonText", 2);
		Lengths(typeof(HeroChangePopup), "_buttonText", 3, "_button", 2);
		Lengths(typeof(PackageOpenPopup), "_rewardCard", 8);
	}
}
