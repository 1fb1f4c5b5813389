using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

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

	[Fact]
	public void EncodeIntListSurvivesSaveAndLoad()
	{
		TestGame.Reset();

		GameInfo.Load();
		UserInfo.I.Init();
		UserInfo.I.SetMoney(120, MONEY_TYPE.GOLD, true);
		UserInfo.I._equipedHero[0].Set(2);
		UserInfo.Save();

		// A new start: no instance in memory, so Load reads the file.
		typeof(UserInfo).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Assert.True(UserInfo.CheckFile());
		UserInfo.Load();

		Assert.Equal(7, UserInfo.I._money.Count);
		Assert.Equal(120, UserInfo.I._money[(int)MONEY_TYPE.GOLD].Get());
		Assert.Equal(0, UserInfo.I._money[(int)MONEY_TYPE.RUBY].Get());
		Assert.Equal(new[] { 2, 1, 2 }, UserInfo.I._equipedHero.ConvertAll(e => e.Get()).ToArray());
	}

	[Fact]
	public void BackKeyClosesPopupAndCallsBackOnce()
	{
		Engine.Reset();
		new GameObject("PopupManager").AddComponent<PopupManager>();
		BasePopup popup = new GameObject("Popup").AddComponent<BasePopup>();
		popup.gameObject.SetActive(false);
		int closeCount = 0;

		popup.SetInfo(() => closeCount++);
		Engine.Frame();
		Assert.True(popup.gameObject.activeInHierarchy);

		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.False(popup.gameObject.activeInHierarchy);
		Assert.Equal(1, closeCount);

		popup.ClosePopup();
		Assert.Equal(1, closeCount);
	}

	[Fact]
	public void PopupOpenedTwiceNeedsOneBackKey()
	{
		Engine.Reset();
		new GameObject("PopupManager").AddComponent<PopupManager>();
		TestScene scene = new GameObject("Scene").AddComponent<TestScene>();
		PopupManager.I.SetPrefab(scene);
		BasePopup popup = new GameObject("Popup").AddComponent<BasePopup>();
		popup.SetInfo();
		popup.SetInfo();

		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.False(popup.gameObject.activeInHierarchy);
		Assert.Equal(0, scene.escapeCount);

		// Nothing open any more: the back key goes to the scene.
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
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
		Assert.Equal(-10f, zoomed.z);

		CameraZoom.I.Cancel();
		Frames(30);
		Assert.Equal(new Vector3(0f, 0f, -10f), cameraObj.transform.localPosition);

		CameraZoom.I.Zoom(new Vector3(300f, 100f, -17f));
		Frames(3);
		CameraZoom.I.SetDefault();
		Assert.Equal(new Vector3(0f, 0f, -10f), cameraObj.transform.localPosition);
		Frames(30);
		Assert.Equal(new Vector3(0f, 0f, -10f), cameraObj.transform.localPosition);
	}
}
