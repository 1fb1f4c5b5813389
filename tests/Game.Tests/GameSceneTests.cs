using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The player's builders of GameLoad, Game and InfiniteGame (issue 9): each scene, reached after
// "Load" and "Title" as the game reaches it, runs with no error logged.
public class GameSceneTests
{
	// A fresh save past the first-play tutorial, then the scene, set up as BattleScene.GoGame /
	// OnInfiniteGame do it (infiniteLevel -1 for a stage, 0 for the endless mode).
	static void Open(string scene, int infiniteLevel)
	{
		TestGame.Reset();
		SceneManager.LoadScene("Load");
		Engine.Run(0.1f);
		Assert.Equal("Title", SceneManager.GetActiveScene().name);

		UserInfo.I._tutorialState = TUTORIAL_STATE.OVER;
		GameSetting.I.infiniteLevel.Set(infiniteLevel);
		GameSetting.I.infiniteStage = -1;
		SceneManager.LoadScene(scene);
		Engine.Frame();
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
	}

	static void NoErrors()
	{
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors.Distinct().Take(3)));
	}

	[Theory]
	[InlineData("GameLoad", -1)]
	[InlineData("GameLoad", 0)]
	[InlineData("Game", -1)]
	[InlineData("InfiniteGame", 0)]
	public void SceneRunsASecondWithoutError(string scene, int infiniteLevel)
	{
		Open(scene, infiniteLevel);
		Engine.Run(1f);
		NoErrors();
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void GameLoadLeadsToAStageWhoseGatesSpawnChiz()
	{
		Open("GameLoad", -1);
		Engine.Run(3.5f);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Engine.Run(6f);
		NoErrors();
		Assert.NotEmpty(Object.FindObjectsOfType<Gate>());
		Assert.NotEmpty(Object.FindObjectsOfType<Chiz>());
	}
}
