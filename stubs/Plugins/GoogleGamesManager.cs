// Stand-in for the Java game-services plugin (com.evmeza.lib.gamecenter.GoogleGamesManager): a local player who
// signs in; scores, achievements and UI calls recorded; the cloud snapshot kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Plugins
{
	public class GoogleGamesManager
	{
		// The local player; the player program may set them from its settings.
		public static string PlayerId = "local";
		public static string PlayerName = "Player";

		public static readonly List<string> Scores = new List<string>();
		public static readonly List<string> Achievements = new List<string>();
		public static readonly List<string> ShownUI = new List<string>();

		static string _objName;
		static bool _init, _login;

		static string SnapshotPath { get { return Path.Combine(Application.persistentDataPath, "snapshot.txt"); } }

		internal static void Clear()
		{
			_objName = null;
			_init = _login = false;
			Scores.Clear();
			Achievements.Clear();
			ShownUI.Clear();
		}

		public void init(string objName)
		{
			JavaBridge.Begin();
			_objName = objName;
			_init = true;
		}

		public bool isInit()
		{
			JavaBridge.Begin();
			return _init;
		}

		public void login(string callback)
		{
			JavaBridge.Begin();
			_login = true;
			JavaBridge.Send(_objName, callback, "true");
		}

		public bool isLogin()
		{
			JavaBridge.Begin();
			return _login;
		}

		public void getUserInfo(string callback)
		{
			JavaBridge.Begin();
			JavaBridge.Send(_objName, callback, PlayerId + "|" + PlayerName);
		}

		public void showLeaderBoardUI() { JavaBridge.Begin(); ShownUI.Add("leaderboards"); }
		public void showSelctLeaderBoardUI(string id) { JavaBridge.Begin(); ShownUI.Add("leaderboard " + id); }
		public void showAchievementUI() { JavaBridge.Begin(); ShownUI.Add("achievements"); }
		public void submitScore(string id, long score) { JavaBridge.Begin(); Scores.Add(id + " " + score); }
		public void achievementUnLock(string id) { JavaBridge.Begin(); Achievements.Add(id); }

		// An empty string deletes the snapshot.
		public void saveSnapshot(string data)
		{
			JavaBridge.Begin();
			if (data == "") File.Delete(SnapshotPath);
			else File.WriteAllText(SnapshotPath, data);
		}

		public void loadSnapshot(string callback)
		{
			JavaBridge.Begin();
			JavaBridge.Send(_objName, callback, File.Exists(SnapshotPath) ? File.ReadAllText(SnapshotPath) : "fail");
		}
	}
}
