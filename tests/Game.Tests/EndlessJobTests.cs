using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
using Object = UnityEngine.Object;

// Issue 15: endless mode (J32, J42-J45) from the battle panel through GameLoad to InfiniteGame, in the
// scenes the player builds, with the real managers and data.
public class EndlessJobTests
{
	readonly ITestOutputHelper _out;
	public EndlessJobTests(ITestOutputHelper o) { _out = o; }

	static readonly Vector3[] LaneZone = { new Vector3(180, 993, 0), new Vector3(180, 438, 0), new Vector3(540, 438, 0), new Vector3(540, 993, 0) };

	static void Home(int bestStage, int chip, int gold)
	{
		TestGame.Reset();
		TestGame.Open("Load");
		Engine.Run(0.1f);
		UserInfo.I._tutorialState = TUTORIAL_STATE.OVER;
		UserInfo.I._bestStage.Set(bestStage);
		UserInfo.I._money[(int)MONEY_TYPE.CHIP].Set(chip);
		UserInfo.I._money[(int)MONEY_TYPE.GOLD].Set(gold);
		UserInfo.Save();
		TestGame.Open("Home");
		Engine.Run(1f);
	}

	static void Send(Component c, string message, int index = 0)
	{
		Engine.Frame(() => c.gameObject.SendMessage(message, index));
	}

	static void Drag(Vector3 from, Vector3 to)
	{
		Input.SetMouse(from, true);
		Engine.Frame();
		for (int i = 1; i <= 8; i++)
		{
			Input.SetMouse(Vector3.Lerp(from, to, i / 8f), true);
			Engine.Frame();
		}
		Input.SetMouse(to, false);
		Engine.Frame();
	}

	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
			Engine.Frame();
		return done();
	}

	[Fact]
	public void Explore()
	{
		Home(1, 50, 5000);
		var battle = Object.FindObjectOfType<BattleScene>();
		Send(battle, "OnInfinitePopup");
		Send(battle, "OnInfiniteGame");
		Engine.Run(6.5f);
		var game = Object.FindObjectOfType<InfiniteGame>();
		Drag(new Vector3(140, 88, 0), LaneZone[0]);
		Drag(new Vector3(360, 88, 0), LaneZone[1]);
		RunUntil(() => GameSetting.I.isGameOver, 120);
		_out.WriteLine("clear " + GameSetting.I.isGameClear + " over " + GameSetting.I.isGameOver + " t " + GameTimeMgr.I.time + " hp " + game._landMark.GetValue(BASE_VALUE_TYPE.HEALTH));
		Engine.Run(5f);
		Send(game, "OnNextGame", 0);
		Engine.Run(3f);
		game = Object.FindObjectOfType<InfiniteGame>();
		_out.WriteLine(game._stageText.text + " hp " + game._landMark.GetValue(BASE_VALUE_TYPE.HEALTH));
		Drag(new Vector3(140, 88, 0), LaneZone[0]);
		Drag(new Vector3(360, 88, 0), LaneZone[1]);
		RunUntil(() => GameSetting.I.isGameOver, 120);
		_out.WriteLine("clear " + GameSetting.I.isGameClear + " over " + GameSetting.I.isGameOver + " t " + GameTimeMgr.I.time + " hp " + game._landMark.GetValue(BASE_VALUE_TYPE.HEALTH));
		Engine.Run(5f);
		_out.WriteLine("best " + UserInfo.I._bestInfiniteStage.Get());

		GameSetting.I.infiniteLevel.Set(5);
		GameSetting.I.infiniteStage = -1;
		TestGame.Open("InfiniteGame");
		RunUntil(() => GameSetting.I.isGameOver, 200);
		game = Object.FindObjectOfType<InfiniteGame>();
		_out.WriteLine("L5 clear " + GameSetting.I.isGameClear + " over " + GameSetting.I.isGameOver + " t " + GameTimeMgr.I.time + " hp " + game._landMark.GetValue(BASE_VALUE_TYPE.HEALTH));
		foreach (var e in Debug.Errors.Distinct().Take(5)) _out.WriteLine("ERR " + e);
	}
}
