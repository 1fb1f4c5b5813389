using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// tk2dButton presses, the phone-plugin managers through their Java stand-ins, and MiniJSON through MomoJson.
public class PluginTests
{
	public PluginTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void TappedSettingButtonSendsItsIndexToOnSetting()
	{
		SoundInfo.Load();
		SfxAudio sfx = new GameObject("SfxAudio").AddComponent<SfxAudio>();
		sfx._audioSource = sfx.gameObject.AddComponent<AudioSource>();
		sfx.Load();
		GameObject popup = new GameObject("SettingPopup");
		popup.AddComponent<SettingPopup>();
		GameObject button = new GameObject("Button");
		button.transform.parent = popup.transform;
		button.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		tk2dButton tk = button.AddComponent<tk2dButton>();
		tk.targetObject = popup;
		tk.messageName = "OnSetting";
		tk.messageIndex = (int)SETTING_TYPE.FACEBOOK;

		Input.SetMouse(new Vector3(360, 640, 0), true);
		Engine.Frame();
		Input.SetMouse(new Vector3(360, 640, 0), false);
		Engine.Frame();

		Assert.Single(Application.OpenedUrls);
		Assert.Contains("facebook", Application.OpenedUrls[0]);
	}

	[Fact]
	public void PurchaseReportsFailure()
	{
		NBillingManager billing = new GameObject("BillingManager").AddComponent<NBillingManager>();
		billing.Init();
		bool? paid = null;

		billing.BuyItem("ruby_1", success => paid = success);
		Engine.Frame();

		Assert.False(paid);
	}

	[Fact]
	public void LoginGivesTheLocalPlayer()
	{
		NGameCenterManager gameCenter = new GameObject("GameCenterManager").AddComponent<NGameCenterManager>();
		gameCenter.Init();
		bool? signedIn = null;
		string id = null, name = null;

		gameCenter.Login(success => signedIn = success);
		Engine.Frame();
		gameCenter.GetUserInfo((i, n) => { id = i; name = n; });
		Engine.Frame();

		Assert.True(signedIn);
		Assert.True(gameCenter.IsLogin());
		Assert.Equal(Plugins.GoogleGamesManager.PlayerId, id);
		Assert.Equal(Plugins.GoogleGamesManager.PlayerName, name);
	}

	[Fact]
	public void VungleAdStartsAndReportsItsEnd()
	{
		NVungleManager vungle = new GameObject("VungleManager").AddComponent<NVungleManager>();
		vungle.Init();
		List<NVungleManager.VUNGLE_ACTION> actions = new List<NVungleManager.VUNGLE_ACTION>();

		Assert.True(vungle.IsReady());
		vungle.ShowAD(action => actions.Add(action));
		Engine.Frame();

		Assert.Equal(new[] { NVungleManager.VUNGLE_ACTION.ONADSTART, NVungleManager.VUNGLE_ACTION.ONEND }, actions);
	}

	[Fact]
	public void UnityAdReportsFinished()
	{
		UnityAdManager ads = new GameObject("UnityAdManager").AddComponent<UnityAdManager>();
		ads.Init();
		List<ShowResult> results = new List<ShowResult>();

		Assert.True(ads.IsReady());
		ads.ShowAD(result => results.Add(result));
		Engine.Frame();

		Assert.Equal(new[] { ShowResult.Finished }, results);
	}

	public class Sample
	{
		public int level;
		public float rate;
		public string name;
		public bool owned;
		public List<int> counts;
		public List<ProductPrice> prices;
	}

	[Fact]
	public void MomoJsonRoundTripsThroughEncryptedText()
	{
		Sample sample = new Sample { level = 7, rate = 1.5f, name = "may", owned = true, counts = new List<int> { 3, 0, 12 },
			prices = new List<ProductPrice> { new ProductPrice { productId = "ruby_1", price = "$0.99" } } };

		// Decrypt hands back its whole buffer, '\0's after the JSON included.
		string text = O2Util.Decrypt("GAMEDATA", O2Util.Encrypt("GAMEDATA", MomoJson.Stringify(sample)));
		Sample back = MomoJson.ParseJSONObject<Sample>(MiniJSON.Json.Deserialize(text));

		Assert.EndsWith("\0", text);
		Assert.Equal(MomoJson.Stringify(sample), MomoJson.Stringify(back));
	}
}
