using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The player's builders of Splash, Load, Title and Home (issue 9): each scene, reached as the game
// reaches it, runs with no error logged.
public class SceneTests
{
	static void Start(string scene)
	{
		TestGame.Reset();
		SceneManager.LoadScene(scene);
		Engine.Frame();
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SplashGoesThroughLoadToTitle()
	{
		Start("Splash");
		Engine.Run(1f);

		Assert.Empty(Debug.Errors);
		Assert.Equal("Title", SceneManager.GetActiveScene().name);
		// The managers on Load's _obj outlive the Load scene.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupManager>());
		Assert.Null(UnityEngine.Object.FindObjectOfType<Load>());
	}

	[Fact]
	public void TitleShowsVersionAndEquippedHeroesAndATapStartsTheFirstGame()
	{
		Start("Load");
		Engine.Run(1f);
		Assert.Equal("Title", SceneManager.GetActiveScene().name);

		var title = UnityEngine.Object.FindObjectOfType<Title>();
		Assert.Equal(GameInfo.I._baseValueInfo.version.Get(), title._versionText.text);
		for (int i = 0; i < UserInfo.I._equipedHero.Count; i++)
			Assert.Equal(((HERO_TYPE)UserInfo.I._equipedHero[i].Get()).ToString().ToLower() + "_move", title._animator[i].CurrentClip.name);
		Assert.Equal(TUTORIAL_STATE.GAME, UserInfo.I._tutorialState);

		Input.SetMouse(new Vector3(360, 640, 0), true);
		Engine.Frame();
		Input.SetMouse(new Vector3(360, 640, 0), false);
		Engine.Frame();

		Assert.Empty(Debug.Errors);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void HomeOpensOnTheBattlePanel()
	{
		Start("Load");
		Engine.Run(0.1f);
		SceneManager.LoadScene("Home");
		Engine.Frame();
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
		Engine.Run(1f);

		Assert.Empty(Debug.Errors);
		var home = UnityEngine.Object.FindObjectOfType<Home>();
		Assert.Equal(0f, home._sceneParent.transform.localPosition.x);
		Assert.Equal(TextInfo.I.GetText((int)SCENE_TYPE.BATTLE), home._bottom._buttonText.text);
	}

	[Fact]
	public void ATapOnTheShopTabMovesToTheShopPanel()
	{
		Start("Load");
		Engine.Run(0.1f);
		SceneManager.LoadScene("Home");
		Engine.Run(0.5f);
		var home = UnityEngine.Object.FindObjectOfType<Home>();

		// The last tab's centre with the middle one selected: x 300, y -571 (screen 660, 69).
		Input.SetMouse(new Vector3(660, 69, 0), true);
		Engine.Frame();
		Input.SetMouse(new Vector3(660, 69, 0), false);
		Engine.Run(0.5f);

		Assert.Empty(Debug.Errors);
		Assert.Equal(-1440f, home._sceneParent.transform.localPosition.x);
		Assert.Equal(720f * 2, home._scene[(int)SCENE_TYPE.SHOP].transform.localPosition.x);
	}
}
