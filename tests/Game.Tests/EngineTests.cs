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

		Engine.Run(0.45f);
		Assert.False(loadBuilt);
		Engine.Run(0.1f);

		Assert.True(loadBuilt);
		Assert.Equal("Load", SceneManager.GetActiveScene().name);
		Assert.Null(Object.FindObjectOfType<Splash>());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void SingletonFindsTheNewSceneObjectAfterALoad()
	{
		Engine.Reset();
		SceneManager.Register("EngineTestA", () => new GameObject("A").AddComponent<InputManager>());
		SceneManager.Register("EngineTestB", () => new GameObject("B").AddComponent<InputManager>());
		SceneManager.LoadScene("EngineTestA");
		Engine.Frame();
		InputManager first = InputManager.I;
		Assert.Equal("A", first.name);

		SceneManager.LoadScene("EngineTestB");
		Engine.Frame();

		Assert.True(first == null);
		Assert.False(first);
		Assert.Equal("B", InputManager.I.name);

		Object.Destroy(InputManager.I.gameObject);
		Assert.NotNull(InputManager.I);
		Engine.Frame();
		Assert.Null(InputManager.I);
		Assert.Single(Debug.Errors);
	}
}
