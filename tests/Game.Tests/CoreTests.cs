/*
 * Tests the game's core against the stub engine: how the back key closes popups, AniManager
 * callbacks in game time and normal time, callbacks whose owner is gone, and how CameraZoom
 * returns to rest. Every test starts with Engine.Reset, builds only the objects it needs, and
 * steps time with Engine.Frame.
 */
using UnityEngine;
using Xunit;
using static TestGame;

public class CoreTests
{
	// Advances game time the way MainGame.Update does.
	class GameClock : MonoBehaviour
	{
		void Update()
		{
			if (GameSetting.I.isGamePause || GameSetting.I.isGameOver) return;
			GameTimeMgr.I.Update();
		}
	}

	/// <summary>
	/// A PREFAB, so PopupManager can take it as the scene; escapeCount shows when the back key
	/// reached the scene rather than a popup.
	/// </summary>
	class TestScene : MonoBehaviour, PREFAB
	{
		public int escapeCount;
		public void Escape() { escapeCount++; }
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	// A popup opened twice has one entry: one back key closes it and runs its callback once, a second
	// close runs nothing; with nothing open the back key goes to the scene.
	[Fact]
	public void BackKeyClosesAPopupOpenedTwiceAndCallsBackOnce()
	{
		Engine.Reset();
		new GameObject("PopupManager").AddComponent<PopupManager>();
		TestScene scene = new GameObject("Scene").AddComponent<TestScene>();
		PopupManager.I.SetPrefab(scene);
		BasePopup popup = new GameObject("Popup").AddComponent<BasePopup>();
		// Starts hidden, so the check after the frame shows that SetInfo opened it.
		popup.gameObject.SetActive(false);
		int closeCount = 0;

		popup.SetInfo(() => closeCount++);
		popup.SetInfo(() => closeCount++);
		Engine.Frame();
		Assert.True(popup.gameObject.activeInHierarchy);

		Escape();
		Assert.False(popup.gameObject.activeInHierarchy);
		Assert.Equal(1, closeCount);
		Assert.Equal(0, scene.escapeCount);
		// A second close after the back key must not run the callback again.
		popup.ClosePopup();
		Assert.Equal(1, closeCount);

		Escape();
		Assert.Equal(1, scene.escapeCount);
	}

	[Fact]
	public void GameCallbackWaitsWhileGameIsPaused()
	{
		Engine.Reset();
		new GameObject("AniManager").AddComponent<AniManager>();
		new GameObject("Clock").AddComponent<GameClock>();
		GameTimeMgr.I.Init();
		GameSetting.I.isGameOver = false;
		GameSetting.I.isGamePause = false;
		int gameCount = 0;
		int normalCount = 0;

		AniManager.I.AddCallback(0.5f, () => gameCount++, TIME_TYPE.GAME);
		AniManager.I.AddCallback(0.5f, () => normalCount++);
		// Game time moves only in the 15 frames before the pause and the frames after it, so the
		// game callback needs 10 to 20 more unpaused frames, while the normal one fires during the
		// pause.
		Frames(15);
		GameSetting.I.isGamePause = true;
		Frames(60);
		Assert.Equal(0, gameCount);
		Assert.Equal(1, normalCount);

		GameSetting.I.isGamePause = false;
		Frames(10);
		Assert.Equal(0, gameCount);
		Frames(10);
		Assert.Equal(1, gameCount);
		Frames(60);
		Assert.Equal(1, gameCount);
	}

	[Fact]
	public void CallbackOfDestroyedOwnerIsDropped()
	{
		Engine.Reset();
		new GameObject("AniManager").AddComponent<AniManager>();
		TestScene owner = new GameObject("Owner").AddComponent<TestScene>();

		AniManager.I.AddCallback(0.1f, owner.Escape);
		// The owner is destroyed before its 0.1 s delay ends, so the callback must be dropped
		// instead of running on a dead object.
		Object.Destroy(owner.gameObject);
		Frames(30);

		Assert.Equal(0, owner.escapeCount);
	}

	[Fact]
	public void SetDefaultPutsTheCameraBackAtOnce()
	{
		Engine.Reset();
		GameObject cameraObj = new GameObject("Main Camera");
		cameraObj.transform.localPosition = new Vector3(0f, 0f, -10f);
		cameraObj.AddComponent<CameraZoom>();
		Engine.Frame();

		CameraZoom.I.Zoom(new Vector3(300f, 100f, -17f));
		Frames(30);
		Vector3 zoomed = cameraObj.transform.localPosition;
		Assert.True(zoomed.x > 0f && zoomed.y > 0f);
		// The zoom moves only x and y, so z stays at -10 even though the target's z is -17.
		Assert.Equal(-10f, zoomed.z);

		CameraZoom.I.Cancel();
		Frames(30);
		Assert.Equal(new Vector3(0f, 0f, -10f), cameraObj.transform.localPosition);

		CameraZoom.I.Zoom(new Vector3(300f, 100f, -17f));
		Frames(3);
		// Called three frames into a zoom, it resets the camera at once, and the 30 frames that
		// follow show the zoom does not move it again.
		CameraZoom.I.SetDefault();
		Assert.Equal(new Vector3(0f, 0f, -10f), cameraObj.transform.localPosition);
		Frames(30);
		Assert.Equal(new Vector3(0f, 0f, -10f), cameraObj.transform.localPosition);
	}
}
