using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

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

	// A save past the first-play tutorial: Load run, the profile changed by `edit`, then saved.
	public static void PastTutorial(Action<UserInfo> edit = null)
	{
		Reset();
		Open("Load");
		Engine.Run(0.1f);
		UserInfo.I._tutorialState = TUTORIAL_STATE.OVER;
		edit?.Invoke(UserInfo.I);
		UserInfo.Save();
	}

	// Home on such a save, run for `seconds`.
	public static Home Home(Action<UserInfo> edit = null, float seconds = 1f)
	{
		PastTutorial(edit);
		Open("Home");
		Engine.Run(seconds);
		return Object.FindObjectOfType<Home>();
	}

	// Home as a player reaches it: the title (its logo over) tapped, which logs in, on a save past the
	// tutorial changed by `edit`; `store`: the prices a test lets the store sell at.
	public static Home HomeByTitle(Action<UserInfo> edit, Dictionary<string, string> store = null)
	{
		Reset();
		if (store != null)
			Plugins.BillingManager.OpenStore(store);
		Open("Load");
		Engine.Run(1f);
		UserInfo.I._tutorialState = TUTORIAL_STATE.OVER;
		edit?.Invoke(UserInfo.I);
		UserInfo.Save();
		Tap(360, 640);
		Engine.Run(0.5f);
		return Object.FindObjectOfType<Home>();
	}

	// A screen point (720 x 1280, origin bottom left).
	public static Vector3 P(float x, float y) { return new Vector3(x, y, 0f); }

	// The finger down on `from` for a frame, moved to `to` over `steps` frames, lifted there.
	public static void Drag(Vector3 from, Vector3 to, int steps = 8) { Program.Drag(from, to, steps); }

	public static void Tap(Vector3 at) { Drag(at, at, 0); }

	public static void Tap(float x, float y) { Tap(P(x, y)); }

	// In a stage: hero icon i and lane l's drop zone (0 top left, 1 bottom left, 2 bottom right, 3 top right).
	public static Vector3 Icon(int i) { return P(140 + 220 * i, 88); }

	public static readonly Vector3[] Lane = { P(180, 993), P(180, 438), P(540, 438), P(540, 993) };

	// Hero icon `hero` dragged onto lane `lane`.
	public static void Place(int hero, int lane) { Drag(Icon(hero), Lane[lane]); }

	// A player's tap on the middle of a button's touch area, on the screen (what lies in front of it takes the tap),
	// then a frame.
	public static void Press(Component button)
	{
		Vector3 at = button.GetComponent<BoxCollider>().bounds.center - Camera.main.transform.position + P(360f, 640f);
		Assert.True(at.x >= 0f && at.x <= 720f && at.y >= 0f && at.y <= 1280f, button.name + " lies off the screen at " + at);
		Tap(at.x, at.y);
		Engine.Frame();
	}

	// A tap on a box of the shop section that a jump brought up, once the panel has slid in: its buy popup opens
	// (closed again by the back key).
	public static void TapShopBox<T>() where T : ProductBox
	{
		Engine.Run(0.5f);
		Press(Object.FindObjectsOfType<T>().First(b => b.GetType() == typeof(T)));
		Assert.Equal(typeof(T), Popups().Last().GetType().BaseType);
		Escape();
	}

	// The shown button of that name under `root`.
	public static tk2dButton Button(Component root, string name)
	{
		return Build.All<tk2dButton>(root.gameObject).Single(b => b.name == name && b.gameObject.activeInHierarchy);
	}

	public static void Press(Component root, string name) { Press(Button(root, name)); }

	public static void Press(GameObject button) { Press(button.transform); }

	// A tk2dButton's message as a tap sends it: after a frame's Update pass.
	public static void Send(Component button)
	{
		Engine.Frame(() => button.GetComponent<tk2dButton>().Press());
	}

	// The back key, then a frame.
	public static void Escape()
	{
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
	}

	// Runs frames until `done` holds; false when it does not within `seconds`.
	public static bool RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
			Engine.Frame();
		return done();
	}

	public static string Scene() { return SceneManager.GetActiveScene().name; }

	public static int Money(MONEY_TYPE type) { return UserInfo.I._money[(int)type].Get(); }

	// A text by number; formatted with `args`.
	public static string Text(int index) { return TextInfo.I.GetText(index); }

	public static string Text(int index, params object[] args) { return string.Format(Text(index), args); }

	// The texts of the toasts shown.
	public static string[] Toasts() { return Object.FindObjectsOfType<Toast>().Select(t => t._text.text).ToArray(); }

	// PopupManager's open popups, bottom first.
	public static List<object> Popups()
	{
		return ((IList)typeof(PopupManager).GetField("_popupList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PopupManager.I)).Cast<object>().ToList();
	}

	// The profile as the save file holds it (read by UserInfo.Load; the one in memory kept).
	public static UserInfo Saved()
	{
		FieldInfo f = typeof(UserInfo).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
		object live = f.GetValue(null);
		f.SetValue(null, null);
		UserInfo.Load();
		UserInfo saved = UserInfo.I;
		f.SetValue(null, live);
		return saved;
	}

	// A time stamp `seconds` ago in UserInfo.GetDateString's form.
	public static string Ago(double seconds)
	{
		DateTime t = DateTime.Now.AddSeconds(-seconds);
		return t.Year + "," + t.Month + "," + t.Day + "," + t.Hour + "," + t.Minute + "," + t.Second;
	}

	public static void NoErrors()
	{
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors.Distinct().Take(3)));
	}
}
