/*
 * Drives start-up, title, Home, settings, store, cloud and achievement flows through the real
 * scenes. TestGame.Reset gives an empty save folder, and TestGame.Restart relaunches on the same
 * folder, so a test can save, relaunch and check what was loaded. Title and Home bring a fresh run
 * to a known scene. Settings, Setting and Answer press buttons the way their tk2dButton message
 * index routes them. Most tests end by asserting Debug.Errors is empty, so an exception logged
 * anywhere in the flow fails the test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// Issue 10: start-up, title, save and load, back key, settings, cloud save, game center, platform
// (J1-J4, J9, J31, J68-J76, J80-J90), each through the scenes the player builds.
public class StartupJobTests
{
	/// <summary>
	/// The save and time files are read back with O2Util.Decrypt and one key string; the cloud
	/// snapshot uses another key and holds several JSON parts joined by '|'.
	/// </summary>
	static string SaveFile { get { return Path.Combine(TestGame.Folder, "UserInfo.txt"); } }
	static string TimeFile { get { return Path.Combine(TestGame.Folder, "TimeInfo.txt"); } }
	static string Snapshot { get { return Path.Combine(TestGame.Folder, "snapshot.txt"); } }

	// Splash -> Load -> Title as the program starts, on the save folder as it is.
	static Title Title()
	{
		TestGame.Open("Splash");
		// Three seconds cover Splash and Load; the scene assert makes a stalled start-up fail
		// here, not later in a confusing way.
		Engine.Run(3f);
		Assert.Equal("Title", Scene());
		return Object.FindObjectOfType<Title>();
	}

	// A profile past the tutorials saved, then a new run: the title and a tap on it (which logs in
	// to game center). Without login, Home is opened straight from the title.
	static Home Home(bool login = true)
	{
		TestGame.Reset();
		// The first run makes a new profile, which is still in the GAME tutorial state. Marking it
		// OVER, saving and restarting means the second run loads a profile past the tutorials, so
		// a title tap leads to Home and not to the tutorial game.
		Title();
		UserInfo.I._tutorialState = TUTORIAL_STATE.OVER;
		UserInfo.Save();
		TestGame.Restart();
		Title();
		// A tap on the title logs in; opening Home directly leaves the player logged out, which
		// the cloud and record tests rely on.
		if (login)
			Tap(360, 640);
		else
			TestGame.Open("Home");
		Engine.Run(0.5f);
		Assert.Equal("Home", Scene());
		return Object.FindObjectOfType<Home>();
	}

	static SettingPopup Settings()
	{
		Send(Button(Object.FindObjectOfType<BattleScene>(), "SettingPopup"));
		return Object.FindObjectOfType<SettingPopup>();
	}

	static void Setting(int type)
	{
		// Single matches one SettingButton by its message index, a SETTING_TYPE value; no match or
		// two matches throw, so a changed layout fails loudly.
		Send(Object.FindObjectsOfType<SettingButton>().Single(b => b.GetComponent<tk2dButton>().messageIndex == type));
	}

	/// <summary>
	/// The popup is the PopupManager's shared instance, which outlives scene changes, so one getter
	/// serves the title and Home.
	/// </summary>
	static Popup Popup { get { return Object.FindObjectOfType<PopupManager>()._popupPrefab.GetComponent<Popup>(); } }

	static void Answer(bool ok)
	{
		// Sprite 1 is OK and sprite 0 is cancel: a cancel on the quit popup must leave the
		// application running.
		Send(Popup._buttonSprite[ok ? 1 : 0]);
	}

	/// <summary>
	/// The analytics hits are kept in order; tests check the first entry, the last entry or the
	/// whole list.
	/// </summary>
	static List<string> Hits { get { return Object.FindObjectOfType<NAnalyticsManager>().googleAnalytics.Hits; } }

	[Fact]
	public void LaunchLoadsTheDataStartsTheServicesAndOpensTheTitle()
	{
		TestGame.Reset();
		Title();

		Assert.Empty(Debug.Errors);
		Assert.Equal(60, Application.targetFrameRate);
		// One exchanged price entry for each ruby product, filled at start-up.
		Assert.Equal(GameInfo.I._rubyInfo.Count, GameSetting.I.exchangedPrice.Count);
		Assert.Equal("session start", Hits[0]);
		Assert.True(NGameCenterManager.Instance.IsInit() && NBillingManager.Instance.IsInit() && NVungleManager.Instance.IsReady());
		// The managers on Load's _obj outlive the Load scene.
		Assert.NotNull(Object.FindObjectOfType<PopupManager>());
		// PopupManager still exists after Load is gone, so popups keep working in later scenes.
		Assert.Null(Object.FindObjectOfType<Load>());
	}

	[Fact]
	public void FirstRunSavesANewProfileAndTheNextRunLoadsIt()
	{
		TestGame.Reset();
		Title();
		var saved = Saved();
		// A new profile starts in the tutorial state with heroes 0, 1 and 2.
		Assert.Equal(TUTORIAL_STATE.GAME, saved._tutorialState);
		Assert.Equal(new[] { 0, 1, 2 }, saved._heroList.Select(h => h.index.Get()));

		UserInfo.I._money[(int)MONEY_TYPE.RUBY].Set(77);
		UserInfo.Save();
		TestGame.Restart();
		Title();

		Assert.Empty(Debug.Errors);
		Assert.Equal(77, UserInfo.I._money[(int)MONEY_TYPE.RUBY].Get());
	}

	[Fact]
	public void TitleMigratesAnOlderSave()
	{
		TestGame.Reset();
		Title();
		// A save of version 1.0.0: no endless best stage, 10 records.
		var save = (Dictionary<string, object>)MiniJSON.Json.Deserialize(O2Util.Decrypt("CHANGEME", File.ReadAllText(SaveFile)));
		// The save is rewritten in an older shape: an old version string, no endless best stage,
		// and the record list cut from 11 entries to 10.
		save["_version"] = "Ver 1.0.0";
		save.Remove("_bestInfiniteStage");
		((List<object>)save["_record"]).RemoveAt(10);
		File.WriteAllText(SaveFile, O2Util.Encrypt("CHANGEME", MiniJSON.Json.Serialize(save)));
		TestGame.Restart();
		Title();

		Assert.Empty(Debug.Errors);
		// Loading must restore the 11th record and a best stage of 0, then save again under the
		// current version.
		Assert.Equal(11, UserInfo.I._record.Count);
		Assert.Equal(0, UserInfo.I._bestInfiniteStage.Get());
		Assert.Contains(GameInfo.I._baseValueInfo.version.Get(), O2Util.Decrypt("CHANGEME", File.ReadAllText(SaveFile)));
	}

	[Fact]
	public void AFirstTapSkipsTheLogoAndTheNextStartsTheFirstGameLoggedIn()
	{
		TestGame.Reset();
		TestGame.Open("Splash");
		Engine.Run(0.8f);
		var title = Object.FindObjectOfType<Title>();
		// At 0.8 s the logo is still playing, and each equipped hero's animator plays its
		// lower-case name plus "_move".
		Assert.True(title._logoAnimation.isPlaying);
		Assert.Equal(GameInfo.I._baseValueInfo.version.Get(), title._versionText.text);
		for (int i = 0; i < UserInfo.I._equipedHero.Count; i++)
			Assert.Equal(((HERO_TYPE)UserInfo.I._equipedHero[i].Get()).ToString().ToLower() + "_move", title._animator[i].CurrentClip.name);

		// The first tap only skips the logo (the title stays); the second tap logs in and, for
		// this new profile, opens the game.
		Tap(360, 640);
		Assert.True(title._touchAnimation.isPlaying);
		Assert.Equal("Title", Scene());
		Tap(360, 640);
		Engine.Run(0.2f);

		Assert.Empty(Debug.Errors);
		Assert.Equal("Game", Scene());
		Assert.True(NGameCenterManager.Instance.IsLogin());
		Assert.Equal(Plugins.GoogleGamesManager.PlayerId, UserInfo.I._userId);
		Assert.Equal(Plugins.GoogleGamesManager.PlayerName, UserInfo.I._userName);
	}

	[Fact]
	public void BackKeyOnTheTitleAsksToQuit()
	{
		TestGame.Reset();
		Title();
		// Escape on the title asks to quit with text 36; declining hides the popup and does not
		// quit.
		Escape();
		Assert.Equal(Text(36), Popup._msgText.text);
		Answer(false);
		Assert.False(Popup.gameObject.activeSelf);
		Assert.False(Application.QuitCalled);

		Escape();
		Answer(true);

		Assert.Empty(Debug.Errors);
		Assert.True(Application.QuitCalled);
		// An accepted quit logs "session stop" as the last analytics hit.
		Assert.Equal("session stop", Hits.Last());
	}

	[Fact]
	public void BackKeyOnHomeAsksToQuitWithSwipesLocked()
	{
		var home = Home();
		Escape();
		Assert.Equal(Text(35), Popup._titleText.text);
		// Swipes on Home stay locked while the quit popup is up and come back when it is declined.
		Assert.False(home._scrollAreas[0].enabled);
		Answer(false);
		Assert.True(home._scrollAreas[0].enabled);

		Escape();
		Answer(true);

		Assert.Empty(Debug.Errors);
		Assert.True(Application.QuitCalled);
	}

	[Fact]
	public void BackKeyClosesTheTopPopupFirst()
	{
		Home();
		var settings = Settings();
		Setting((int)SETTING_TYPE.LANGUAGE);
		// Each Escape closes only the top layer: the language popup, then the settings, then the
		// quit prompt opens.
		Escape();
		Assert.False(settings._languagePopup.gameObject.activeSelf);
		Assert.True(settings.gameObject.activeSelf);
		Escape();
		Assert.False(settings.gameObject.activeSelf);
		Escape();

		Assert.Empty(Debug.Errors);
		Assert.True(Popup.gameObject.activeSelf);
		Assert.Equal(Text(36), Popup._msgText.text);
	}

	[Fact]
	public void SettingsShowNineButtonsAndTheVersion()
	{
		Home();
		var settings = Settings();

		Assert.Empty(Debug.Errors);
		Assert.Equal(Text(TEXT.UI_SETTING0), settings._titleText.text);
		Assert.Equal(GameInfo.I._baseValueInfo.version.Get(), settings._versionText.text);
		var texts = Object.FindObjectsOfType<SettingButton>().OrderBy(b => b.GetComponent<tk2dButton>().messageIndex).Select(b => b._buttonText.text);
		// Ordered by message index, the nine buttons must show texts 551 to 559 in turn.
		Assert.Equal(Enumerable.Range(551, 9).Select(Text), texts);
	}

	[Fact]
	public void ANewLanguageReloadsTheTitleInItAndTheSameOneOnlyToasts()
	{
		Home();
		Settings();
		Setting((int)SETTING_TYPE.LANGUAGE);
		var buttons = Object.FindObjectsOfType<LanguageButton>();
		Assert.Equal(7, buttons.Length);
		Send(buttons.Single(b => b.GetComponent<tk2dButton>().messageIndex == (int)LANGUAGE.ENGLISH));
		// English gives only a toast; Korean asks first, with the language's name put into the
		// message.
		Assert.Contains(Text(TEXT.SETTING_LANGUAGE4), Toasts());

		Send(buttons.Single(b => b.GetComponent<tk2dButton>().messageIndex == (int)LANGUAGE.KOREAN));
		Assert.Equal(string.Format(Text(TEXT.SETTING_LANGUAGE2), Text(TEXT.LANGUAGE_KR)), Popup._msgText.text);
		Answer(true);
		Engine.Run(0.5f);

		Assert.Empty(Debug.Errors);
		Assert.Equal("Title", Scene());
		Assert.Equal(LANGUAGE.KOREAN, UserInfo.I._language);
		Assert.NotEqual("Quit", Text(35));
		// The reload is in Korean, and the save stores the Korean language as 0.
		Assert.Contains("\"_language\":0", O2Util.Decrypt("CHANGEME", File.ReadAllText(SaveFile)));
	}

	[Fact]
	public void SoundOffMutesBothPlayersAndIsSaved()
	{
		Home();
		Settings();
		Setting((int)SETTING_TYPE.SOUND);

		Assert.Empty(Debug.Errors);
		Assert.True(UserInfo.I._isSoundMute);
		// Muting covers both the music and the effects sources, swaps the icon on button 1, and is
		// saved.
		Assert.True(BgmAudio.I._audioSource.mute && Object.FindObjectOfType<SfxAudio>()._audioSource.mute);
		Assert.Equal("icon_sound_off", Object.FindObjectsOfType<SettingButton>().Single(b => b.GetComponent<tk2dButton>().messageIndex == 1)._iconSprite.spriteName);
		Assert.Contains("\"_isSoundMute\":true", O2Util.Decrypt("CHANGEME", File.ReadAllText(SaveFile)));
	}

	[Fact]
	public void ReportAndWebPageOpenTheirAddresses()
	{
		Home();
		Settings();
		Setting((int)SETTING_TYPE.REPORT);
		Setting((int)SETTING_TYPE.FACEBOOK);

		Assert.Empty(Debug.Errors);
		// Report and web page each open one address, in the order they were pressed.
		Assert.Equal(2, Application.OpenedUrls.Count);
		Assert.StartsWith("mailto:", Application.OpenedUrls[0]);
		Assert.StartsWith("https://www.facebook.com/", Application.OpenedUrls[1]);
	}

	[Fact]
	public void DataResetDeletesTheSavesAndTheTitleStartsANewProfile()
	{
		Home();
		UserInfo.I._money[(int)MONEY_TYPE.GOLD].Set(500);
		// Gold and an endless level are set so the reset can be seen to clear them.
		GameSetting.I.infiniteLevel.Set(2); // as an endless run leaves it
		Settings();
		Setting((int)SETTING_TYPE.DATA_RESET);
		Assert.Equal(Text(TEXT.DELETE_SAVED_DATA2), Popup._msgText.text);
		Answer(true);
		Engine.Run(1f);
		Assert.Equal("Title", Scene());
		Assert.Equal(0, UserInfo.I._money[(int)MONEY_TYPE.GOLD].Get());
		// The play time starts again from near zero after the reset.
		Assert.True(TimeInfo.I._playTime < 2f);
		Tap(360, 640);
		Engine.Run(0.2f);

		// The first game of the new profile: the tutorial, under the normal game's rules.
		Assert.Empty(Debug.Errors);
		Assert.Equal("Game", Scene());
		Assert.True(GameTutorial.I.Check());
		// A tap on the reset profile's title opens the tutorial game, with the endless level back
		// at -1.
		Assert.Equal(-1, GameSetting.I.infiniteLevel.Get());
	}

	[Fact]
	public void TutorialReplayOpensTheGameInTutorialModeAndTheAnalyticsRecordEachScreen()
	{
		Home();
		Settings();
		Setting((int)SETTING_TYPE.TUTORIAL);
		Answer(true);
		Engine.Run(0.5f);
		// Equal on the whole list means no other hit may come between these three.
		Assert.Equal(new[] { "session start", "screen: HOME", "screen: TUTORIAL" }, Hits);
		Engine.Run(0.5f);

		Assert.Empty(Debug.Errors);
		Assert.Equal("Game", Scene());
		Assert.True(GameTutorial.I.Check());
		Assert.Equal(-1, GameSetting.I.infiniteLevel.Get());
	}

	[Fact]
	public void MakersListSevenRows()
	{
		Home();
		var settings = Settings();
		Setting((int)SETTING_TYPE.MAKERS);

		Assert.Empty(Debug.Errors);
		Assert.True(settings._makerPopup.gameObject.activeSelf);
		// Only active text rows count; they must be texts 582 to 588.
		var rows = Build.All<TextMesh>(settings._makerPopup.gameObject).Where(t => t.gameObject.activeInHierarchy).Select(t => t.text).ToList();
		Assert.Equal(Enumerable.Range(582, 7).Select(Text), rows);
	}

	[Fact]
	public void GameCenterLogsInThenShowsTheAchievements()
	{
		Home(login: false);
		Settings();
		Setting((int)SETTING_TYPE.CLOUD);
		// While logged out, the cloud button only toasts SETTING_CLOUD2.
		Assert.Contains(Text(TEXT.SETTING_CLOUD2), Toasts());
		Setting((int)SETTING_TYPE.GAMECENTER);
		Engine.Run(0.1f);
		Assert.True(NGameCenterManager.Instance.IsLogin());
		Assert.Equal(Plugins.GoogleGamesManager.PlayerName, UserInfo.I._userName);

		Setting((int)SETTING_TYPE.GAMECENTER);
		Setting((int)SETTING_TYPE.CLOUD);

		Assert.Empty(Debug.Errors);
		// The first game center press only logs in; the second shows achievements, so exactly one
		// UI was shown.
		Assert.Equal(new[] { "achievements" }, Plugins.GoogleGamesManager.ShownUI);
		Assert.Contains(Text(TEXT.SETTING_CLOUD), Toasts());
	}

	[Fact]
	public void PlayTimeRunsAndIsSavedEverySecond()
	{
		TestGame.Reset();
		Title();
		Engine.Run(2f);
		float played = TimeInfo.I._playTime;
		// The title's 3 s plus 2 more leave about 5 s of play time.
		Assert.InRange(played, 4.5f, 5.5f);
		TestGame.Restart();

		Assert.Empty(Debug.Errors);
		// After a relaunch the loaded time can lag by at most one second, the save interval.
		Assert.InRange(TimeInfo.I._playTime, played - 1f, played);
	}

	// The ruby box of product 0 in the shop, then the buy popup's button: the store answers next frame.
	static void BuyRuby()
	{
		// RubyBuyPopup is itself a RubyBox, so it is excluded to press the shop's product-0 box.
		Send(Object.FindObjectsOfType<RubyBox>().First(b => !(b is RubyBuyPopup) && b.GetComponent<tk2dButton>().messageIndex == 0));
		Send(Object.FindObjectOfType<RubyBuyPopup>()._button);
	}

	static void OpenStore(params int[] products)
	{
		// The test store knows prices only for the listed products; a product left out does not
		// pay.
		Plugins.BillingManager.OpenStore(products.ToDictionary(i => GameInfo.I._productInfo[i].id, i => "1.09 EUR"));
	}

	[Fact]
	public void ARubyPurchaseWaitsForTheStoreThenPaysSavesToTheCloudAndTheCounterCountsUp()
	{
		var home = Home();
		OpenStore(0);
		BuyRuby();
		// The indicator stays up until the store answers on the next frame.
		Assert.True(Object.FindObjectOfType<PopupManager>()._indicator.gameObject.activeSelf);
		Engine.Frame();

		Assert.Empty(Debug.Errors);
		Assert.False(Object.FindObjectOfType<PopupManager>()._indicator.gameObject.activeSelf);
		Assert.Equal(10, UserInfo.I._money[(int)MONEY_TYPE.RUBY].Get());
		// The cloud snapshot holds the user part first and the time part second.
		string[] cloud = O2Util.Decrypt("GAMEDATA", File.ReadAllText(Snapshot)).Split('|');
		Assert.Equal(10, MomoJson.ParseJSONObject<UserInfo>(MiniJSON.Json.Deserialize(cloud[0]))._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.True(MomoJson.ParseJSONObject<TimeInfo>(MiniJSON.Json.Deserialize(cloud[1]))._playTime > 0f);
		Assert.StartsWith("item: " + GameInfo.I._productInfo[0].id + ", Ruby10", Hits.Last());

		Engine.Run(0.5f);
		// The counter counts up over about a second: part way after 0.5 s, the full 10 after 1.1
		// s, and the pending gain is then cleared.
		Assert.InRange(int.Parse(home._changeAbleText._text[2].text), 1, 9);
		Engine.Run(0.6f);
		Assert.Equal("10", home._changeAbleText._text[2].text);
		Assert.Equal(0, GameSetting.I.gainMoney[(int)MONEY_TYPE.RUBY]);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void AnUnpaidPurchaseOnlyHidesTheIndicator()
	{
		Home();
		// No store was opened, so the purchase fails: nothing is paid and no snapshot is written.
		BuyRuby();
		Engine.Frame();

		Assert.Empty(Debug.Errors);
		Assert.False(Object.FindObjectOfType<PopupManager>()._indicator.gameObject.activeSelf);
		Assert.Equal(0, UserInfo.I._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.False(File.Exists(Snapshot));
	}

	[Fact]
	public void TheIndicatorIgnoresTheBackKeyAndHidesAfterFiveSeconds()
	{
		Home();
		PopupManager.I.SetIndicator(true);
		// Escape does not close the wait indicator; the indicator hides itself after five seconds.
		Escape();
		var indicator = Object.FindObjectOfType<PopupManager>()._indicator;
		Assert.True(indicator.gameObject.activeSelf);
		Assert.StartsWith(Text(51), indicator._waitText.text);
		Engine.Run(5f);

		Assert.Empty(Debug.Errors);
		Assert.False(indicator.gameObject.activeSelf);
	}

	[Fact]
	public void TheTitleTakesTheStorePricesOfTheProductsItSells()
	{
		TestGame.Reset();
		TestGame.Open("Load");
		Engine.Frame();
		// Only product 1 is priced, so product 0's exchanged price stays an empty string.
		OpenStore(1);
		Engine.Run(0.1f);

		Assert.Empty(Debug.Errors);
		Assert.Equal("", GameSetting.I.exchangedPrice[0]);
		Assert.Equal("1.09 EUR", GameSetting.I.exchangedPrice[1]);
	}

	// Another phone of the same player: the cloud copy (more play time, 777 rubies) and no save.
	static void CloudOffer()
	{
		Home();
		UserInfo.I._money[(int)MONEY_TYPE.RUBY].Set(777);
		// The cloud copy has more play time (10000 s) and 777 rubies. The local save and time
		// files are then deleted, so the relaunch starts a profile that has less.
		TimeInfo.I._playTime = 10000f;
		NGameCenterManager.Instance.CloudSaveGameData();
		TestGame.Restart();
		File.Delete(SaveFile);
		File.Delete(TimeFile);
		Title();
		Tap(360, 640);
		Engine.Run(0.2f);
		Assert.Equal(Text(39), Popup._msgText.text);
	}

	[Fact]
	public void LoginOffersALongerCloudSaveAndRestoresIt()
	{
		CloudOffer();
		Answer(true);
		Engine.Run(0.5f);

		Assert.Empty(Debug.Errors);
		Assert.Equal("Title", Scene());
		Assert.Equal(777, UserInfo.I._money[(int)MONEY_TYPE.RUBY].Get());
		// Accepting reloads the title from the cloud copy and writes it to the local save.
		Assert.True(TimeInfo.I._playTime >= 10000f);
		Assert.Contains("777", O2Util.Decrypt("CHANGEME", File.ReadAllText(SaveFile)));
	}

	[Fact]
	public void DecliningTheCloudSaveDeletesIt()
	{
		CloudOffer();
		Answer(false);

		Assert.Empty(Debug.Errors);
		// Declining deletes the snapshot and keeps the new profile's 0 rubies.
		Assert.False(File.Exists(Snapshot));
		Assert.Equal(0, UserInfo.I._money[(int)MONEY_TYPE.RUBY].Get());
	}

	[Fact]
	public void RecordsSubmitScoresAndUnlockEachAchievementOnceWhenLoggedIn()
	{
		Home(login: false);
		UserInfo.I.SetRecord(5, RECORD_TYPE.HERO_NUM);
		// A record set while logged out unlocks nothing.
		Assert.Empty(Plugins.GoogleGamesManager.Achievements);
		NGameCenterManager.Instance.Login(GameSetting.I.LoginHandler);
		Engine.Run(0.1f);

		UserInfo.I.SetRecord(4, RECORD_TYPE.STAGE_CLEAR);
		UserInfo.I.SetRecord(3, RECORD_TYPE.STAGE_CLEAR);
		UserInfo.I.SetRecord(6, RECORD_TYPE.HERO_NUM);
		UserInfo.I.SetRecord(7, RECORD_TYPE.HERO_NUM);
		UserInfo.I.SetRecord(2, RECORD_TYPE.INFINITE_STAGE);

		Assert.Empty(Debug.Errors);
		// Each score is the record plus one: stage 4 sends 5 and endless 2 sends 3. The later,
		// lower stage record 3 sends no score.
		Assert.Equal(new[] { "ranking_stage 5", "ranking_infinite 3" }, Plugins.GoogleGamesManager.Scores);
		// After login, hero records 6 and 7 unlock a single achievement, and its saved state marks
		// only the second entry.
		Assert.Equal(new[] { "achievement_hero_4" }, Plugins.GoogleGamesManager.Achievements);
		Assert.Contains("\"_achievementState\":[false,true,false]", O2Util.Decrypt("CHANGEME", File.ReadAllText(SaveFile)));
	}

	[Fact]
	public void RewardedAdsPayAtTheirEndAndASecondRequestMeanwhileToasts()
	{
		Home();
		Engine.Frame(() =>
		{
			Object.FindObjectOfType<RubyShop>()._adButtonSprite.GetComponent<tk2dButton>().Press();
			// Both ad buttons are pressed in one frame: the second request only toasts text 51
			// while the first ad runs.
			Object.FindObjectOfType<PatrolScene>()._adButtonSprite.GetComponent<tk2dButton>().Press();
		});
		Assert.Contains(Text(51), Toasts());
		Engine.Frame();

		Assert.Empty(Debug.Errors);
		// Only the shop's ad pays, with the free ruby amount at the ad's end; the patrol ad gives
		// no potion.
		Assert.Equal(GameInfo.I._baseValueInfo.freeRuby.Get(), UserInfo.I._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.Equal(0, UserInfo.I._money[(int)MONEY_TYPE.POTION].Get());
		Assert.Equal("event: Advertisement, Ruby", Hits.Last());
	}

	[Fact]
	public void AToastRisesAndFadesOverItsLife()
	{
		Home();
		Settings();
		Setting((int)SETTING_TYPE.CLOUD);
		var toast = Object.FindObjectsOfType<Toast>().Single();
		Engine.Run(0.5f);
		// Halfway through its life, the toast has risen 40 to 60 units and its text is 70 to 80
		// percent opaque.
		Assert.InRange(toast.transform.localPosition.y, 40f, 60f);
		Assert.InRange(toast._text.color.a, 0.7f, 0.8f);
		Engine.Run(0.6f);

		Assert.Empty(Debug.Errors);
		// By 1.1 s the toast has hidden itself.
		Assert.False(toast.gameObject.activeSelf);
	}
}
