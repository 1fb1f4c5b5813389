using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// A fresh start of the game for each test, as a new run of the program would be: the engine reset, an
// empty save folder (UserInfo and TimeInfo fix their paths when first touched, so one folder a process),
// the data singletons dropped, the player's scene builders registered.
public static class TestGame
{
	public static readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	public static void Reset()
	{
		Engine.Reset();
		Directory.CreateDirectory(Folder);
		foreach (string file in Directory.GetFiles(Folder))
			File.Delete(file);
		Application.persistentDataPath = Folder;
		foreach (Type t in new[] { typeof(GameInfo), typeof(SoundInfo), typeof(UserInfo), typeof(TimeInfo), typeof(TextInfo), typeof(GameSetting) })
			t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Program.RegisterScenes();
	}

	// A new run of the program on the same save folder (its files kept).
	public static void Restart()
	{
		var files = new System.Collections.Generic.Dictionary<string, byte[]>();
		foreach (string file in Directory.GetFiles(Folder))
			files[file] = File.ReadAllBytes(file);
		Reset();
		foreach (var f in files)
			File.WriteAllBytes(f.Key, f.Value);
	}

	// Loads a scene and runs its first frame.
	public static void Open(string scene)
	{
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}
}
