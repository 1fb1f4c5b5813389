/*
 * Checks that Splash, once loaded and given a frame, asks SceneManager for Load only after half a
 * second has passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EngineTests
{
	[Fact]
	public void SplashAsksForLoadAfterHalfASecond()
	{
		Engine.Reset();
		bool loadBuilt = false;
		SceneManager.Register("Splash", () => new GameObject("Splash").AddComponent<Splash>());
		SceneManager.Register("Load", () => loadBuilt = true);
		SceneManager.LoadScene("Splash");
		Engine.Frame();
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);

		// 0.45 s is still before the switch, and the extra 0.1 s crosses the half second.
		Engine.Run(0.45f);
		Assert.False(loadBuilt);
		Engine.Run(0.1f);

		Assert.True(loadBuilt);
		Assert.Equal("Load", SceneManager.GetActiveScene().name);
		Assert.Null(Object.FindObjectOfType<Splash>());
		Assert.Empty(Debug.Errors);
	}
}
