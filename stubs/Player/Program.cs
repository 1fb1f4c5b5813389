// The Unity player's stand-in: registers the scene builders, loads the first scene and runs frames,
// driven by commands read from standard input (README, "Start").
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void RegisterScenes()
	{
		SceneManager.Register("Splash", HomeScenes.BuildSplash);
		SceneManager.Register("Load", HomeScenes.BuildLoad);
		SceneManager.Register("Title", HomeScenes.BuildTitle);
		SceneManager.Register("Home", HomeScenes.BuildHome);
		SceneManager.Register("GameLoad", GameScenes.BuildGameLoad);
		SceneManager.Register("Game", GameScenes.BuildGame);
		SceneManager.Register("InfiniteGame", GameScenes.BuildInfiniteGame);
	}

	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string data = Environment.GetEnvironmentVariable("PLAYER_DATA");
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--data") data = args[i + 1];
		if (string.IsNullOrEmpty(data))
			data = System.IO.Path.Combine(AppContext.BaseDirectory, "Save");
		Directory.CreateDirectory(data);
		// Unity fixes persistentDataPath for each platform and offers no setter. This stub takes
		// the path from --data, then PLAYER_DATA, then a Save folder beside the program.
		Application.persistentDataPath = System.IO.Path.GetFullPath(data);

		Debug.Output = Console.WriteLine;
		SceneManager.SceneLoaded += name => Console.WriteLine("scene: " + name);
		RegisterScenes();
		SceneManager.LoadScene("Splash");
		Engine.Frame();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			if (w[0] == "quit")
				break;
			try
			{
				if (!Run(w))
					Console.WriteLine("unknown command: " + line.Trim() + " (wait S, tap X Y, drag X1 Y1 X2 Y2, key escape, press Type.Method [N], show, quit)");
			}
			catch (FormatException)
			{
				Console.WriteLine("bad number in: " + line.Trim());
			}
			if (Application.QuitCalled)
			{
				Console.WriteLine("application quit");
				break;
			}
		}
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static bool Run(string[] w)
	{
		switch (w[0])
		{
			case "wait":
				if (w.Length != 2) return false;
				Engine.Run(F(w[1]));
				return true;
			case "tap":
				if (w.Length != 3) return false;
				Drag(new Vector3(F(w[1]), F(w[2]), 0f), new Vector3(F(w[1]), F(w[2]), 0f), 0);
				return true;
			case "drag":
				if (w.Length != 5) return false;
				Drag(new Vector3(F(w[1]), F(w[2]), 0f), new Vector3(F(w[3]), F(w[4]), 0f), 8);
				return true;
			case "key":
				if (w.Length != 2 || w[1] != "escape") return false;
				Input.PressKey(KeyCode.Escape);
				Engine.Frame();
				return true;
			case "press":
				if (w.Length < 2 || w.Length > 3 || !w[1].Contains(".")) return false;
				Press(w[1].Substring(0, w[1].LastIndexOf('.')), w[1].Substring(w[1].LastIndexOf('.') + 1), w.Length == 3 ? int.Parse(w[2], CultureInfo.InvariantCulture) : 0);
				return true;
			case "show":
				if (w.Length != 1) return false;
				Show();
				return true;
		}
		return false;
	}

	// Presses at one screen point for a frame, moves over `steps` frames to the other, releases for a frame.
	public static void Drag(Vector3 from, Vector3 to, int steps)
	{
		Input.SetMouse(from, true);
		Engine.Frame();
		for (int i = 1; i <= steps; i++)
		{
			Input.SetMouse(Vector3.Lerp(from, to, (float)i / steps), true);
			Engine.Frame();
		}
		Input.SetMouse(to, false);
		Engine.Frame();
	}

	// What a tk2dButton wired to Type.Method sends: the active component of that type gets the call
	// (with N when the method takes a value), else its object gets the message.
	static void Press(string typeName, string method, int index)
	{
		Type type = typeof(Home).Assembly.GetType(typeName);
		if (type == null || !typeof(Component).IsAssignableFrom(type))
		{
			Console.WriteLine("no component type " + typeName);
			return;
		}
		var c = (Component)UnityEngine.Object.FindObjectOfType(type);
		if (c == null)
		{
			Console.WriteLine("no active " + typeName);
			return;
		}
		MethodInfo m = null;
		for (Type t = type; t != null && m == null; t = t.BaseType)
			foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var ps = mi.GetParameters();
				if (mi.Name == method && (ps.Length == 0 || ps.Length == 1 && (ps[0].ParameterType.IsPrimitive || ps[0].ParameterType.IsEnum)) && (m == null || ps.Length == 1))
					m = mi;
			}
		// Sent after the frame's Update pass, as a tk2d button sends it.
		Engine.Frame(() =>
		{
			if (m == null)
				c.gameObject.SendMessage(method, index);
			else
			{
				var ps = m.GetParameters();
				try
				{
					m.Invoke(c, ps.Length == 0 ? null : new object[] { ps[0].ParameterType.IsEnum ? Enum.ToObject(ps[0].ParameterType, index) : Convert.ChangeType(index, ps[0].ParameterType, CultureInfo.InvariantCulture) });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException.ToString());
				}
			}
		});
	}

	// The scene's name, the open popups (PopupManager's list), the game services screens shown, the addresses
	// opened, the analytics hits and every active text.
	static void Show()
	{
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		var pm = UnityEngine.Object.FindObjectOfType<PopupManager>();
		if (pm != null)
		{
			var list = (IList)typeof(PopupManager).GetField("_popupList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pm);
			foreach (object p in list)
				Console.WriteLine("popup: " + (p is Component pc ? ObjPath(pc.transform) + " (" + p.GetType().Name + ")" : p.GetType().Name));
		}
		foreach (string ui in Plugins.GoogleGamesManager.ShownUI)
			Console.WriteLine("game services screen shown: " + ui);
		foreach (string url in Application.OpenedUrls)
			Console.WriteLine("url opened: " + url);
		var ga = UnityEngine.Object.FindObjectOfType<GoogleAnalyticsV3>();
		if (ga != null)
			foreach (string hit in ga.Hits)
				Console.WriteLine("analytics: " + hit);
		foreach (GameObject root in Engine.Roots.ToArray())
			ShowTexts(root.transform);
		if (UnityEngine.Object.FindObjectOfType<HeroManager>() != null)
			ShowField();
	}

	// In a battle: each unit on the field (object, name, lane, health, place, sprite scale if not 1, states),
	// the skill objects and missiles out, and a skill cut-in's pause and camera.
	static void ShowField()
	{
		foreach (Base b in UnityEngine.Object.FindObjectsOfType<Base>())
		{
			var sb = new StringBuilder("unit: " + b.name + " " + b.GetName() + " lane " + b.GetValue(BASE_VALUE_TYPE.LINE) + " hp "
				+ b.GetValue(BASE_VALUE_TYPE.HEALTH) + "/" + b.GetValue(BASE_VALUE_TYPE.MAX_HEALTH) + " at " + Pos(b.transform.localPosition));
			var sprite = b.GetComponent<tk2dSprite>();
			if (sprite != null && Math.Abs(Math.Abs(sprite.scale.y) - 1f) > 0.001f)
				sb.Append(" scale " + Math.Abs(sprite.scale.y).ToString("0.##", CultureInfo.InvariantCulture));
			for (STATE_TYPE s = 0; s < STATE_TYPE.COUNT; s++)
				if (b.CheckState(s))
					sb.Append(" " + s);
			Console.WriteLine(sb);
		}
		foreach (MonoBehaviour m in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (m is Poison || m is Trap || m is Anchor || m is SnowBall || m is BaseMissile || m is ImmediateSkill || m is Syringe)
				Console.WriteLine((m is Missile ? "missile" : "skill object: " + m.GetType().Name) + " on " + m.name + " at " + Pos(m.transform.localPosition));
		if (GameSetting.I.isGamePause)
			Console.WriteLine("game paused; camera at " + Pos(Camera.main.transform.localPosition));
	}

	static string Pos(Vector3 p)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0})", p.x, p.y);
	}

	static void ShowTexts(Transform t)
	{
		if (!t.gameObject.activeSelf)
			return;
		foreach (Component c in t.GetComponents<Component>())
		{
			string text = c is Text ui ? ui.text : c is TextMesh tm ? tm.text : c is tk2dTextMesh tk ? tk.text : null;
			if (!string.IsNullOrEmpty(text))
				Console.WriteLine(ObjPath(t) + ": " + text.Replace("\r", "").Replace("\n", " / "));
		}
		foreach (Transform child in t)
			ShowTexts(child);
	}

	static string ObjPath(Transform t)
	{
		var sb = new StringBuilder(t.name);
		for (Transform p = t.parent; p != null; p = p.parent)
			sb.Insert(0, p.name + "/");
		return sb.ToString();
	}
}
