// Stand-in for Unity's player loop (Engine), Time, Debug, Application, Input, scene loading and the attributes.
// Time is simulated: one frame = 1/60 s; nothing sleeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Component> _components = new List<Component>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Object> _toDestroy = new List<Object>();
		internal static int _deferAwake;
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

		public static List<GameObject> Roots
		{
			get
			{
				List<GameObject> roots = new List<GameObject>();
				foreach (GameObject go in _objects) if (!go._destroyed && go.transform._parent == null) roots.Add(go);
				return roots;
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds * 60 - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		// `message`, when given, runs after the Update pass, where a tk2d button's message arrives (the
		// player's press, a test's button message).
		public static void Frame(Action message = null)
		{
			Input.BeginFrame();
			WakeAll();
			foreach (Component c in _components.ToArray())
				if (Live(c) && !c._started) { c._started = true; Call(c, "Start"); }
			Physics.CheckCollisions();
			foreach (Component c in _components.ToArray()) if (c._started && Live(c)) Call(c, "Update");
			message?.Invoke();
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (co._done) continue;
				if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy) co._done = true;
				else if (co.Ready) co.Step();
			}
			_coroutines.RemoveAll(co => co._done);
			foreach (Component c in _components.ToArray()) if (c._started && Live(c)) Call(c, "LateUpdate");
			Object[] doomed = _toDestroy.ToArray();
			_toDestroy.Clear();
			foreach (Object o in doomed) DestroyNow(o);
			SceneManagement.SceneManager.ApplyPending();
			Input.EndFrame();
			Time.Advance();
		}

		public static void Reset()
		{
			foreach (GameObject go in _objects) go._destroyed = true;
			foreach (Component c in _components) c._destroyed = true;
			_objects.Clear();
			_components.Clear();
			_coroutines.Clear();
			_toDestroy.Clear();
			_deferAwake = 0;
			Placeholders.Building = false;
			SceneManagement.SceneManager.ResetState();
			Debug.Logs.Clear();
			Debug.Errors.Clear();
			Input.ResetState();
			Time.ResetState();
			Physics.ResetState();
			Application.QuitCalled = false;
			Application.OpenedUrls.Clear();
		}

		static bool Live(Component c) { return !c._destroyed && c._awoken && c.IsEnabled && c.gameObject.activeInHierarchy; }

		internal static void WakeAll()
		{
			foreach (Component c in _components.ToArray())
				if (!c._awoken && !c._destroyed && c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static void Wake(Component c)
		{
			if (c._awoken) return;
			c._awoken = true;
			Call(c, "Awake");
			if (!c._destroyed && c.IsEnabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		// The object became active in the hierarchy: Awake what never woke, OnEnable the rest.
		internal static void Activate(GameObject go)
		{
			bool defer = Placeholders.Building || _deferAwake > 0;
			foreach (Component c in go._components.ToArray())
			{
				if (c._destroyed || !go.activeInHierarchy) continue;
				if (!c._awoken) { if (!defer) Wake(c); }
				else if (c.IsEnabled) Call(c, "OnEnable");
			}
			foreach (Transform t in go.transform._children.ToArray())
				if (t.gameObject._activeSelf) Activate(t.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
				if (c._awoken && !c._destroyed && c.IsEnabled) Call(c, "OnDisable");
			foreach (Coroutine co in _coroutines)
				if (ReferenceEquals(co._owner.gameObject, go)) co._done = true;
			foreach (Transform t in go.transform._children.ToArray())
				if (t.gameObject._activeSelf) Deactivate(t.gameObject);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in _coroutines) if (ReferenceEquals(co._owner, owner)) co._done = true;
		}

		internal static void QueueDestroy(Object o) { if (!_toDestroy.Exists(x => ReferenceEquals(x, o))) _toDestroy.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (o._destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				go.transform.AttachTo(null);
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				if (c._awoken && c.IsEnabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
				if (c._awoken) Call(c, "OnDestroy");
				c._destroyed = true;
				if (c is MonoBehaviour mb) StopCoroutines(mb);
				c.gameObject._components.RemoveAll(x => ReferenceEquals(x, c));
				_components.RemoveAll(x => ReferenceEquals(x, c));
			}
			else o._destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform._children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go._components.ToArray())
				if (c._awoken) Call(c, "OnDestroy");
			foreach (Component c in go._components)
			{
				c._destroyed = true;
				_components.RemoveAll(x => ReferenceEquals(x, c));
				if (c is MonoBehaviour mb) StopCoroutines(mb);
			}
			go._destroyed = true;
			_objects.RemoveAll(x => ReferenceEquals(x, go));
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				foreach (GameObject go in _objects.ToArray())
					if (!go._destroyed && go.activeInHierarchy) yield return go;
				if (type == typeof(GameObject)) yield break;
			}
			foreach (Component c in _components.ToArray())
				if (!c._destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) yield return c;
		}

		// Calls a life-cycle method (any access, declared anywhere up the class chain); exceptions go to the console.
		internal static void Call(Component c, string name)
		{
			MethodInfo m;
			Type type = c.GetType();
			if (!_methods.TryGetValue((type, name), out m))
			{
				for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				_methods[(type, name)] = m;
			}
			if (m == null) return;
			object r = Invoke(c, m, null);
			if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			MethodInfo m;
			if (_messages.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length == 1)) m = mi;
			_messages[(type, name)] = m;
			return m;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			catch (ArgumentException e) { Debug.LogException(e); return null; }
		}
	}

	public static class Time
	{
		internal static double _time, _realtime;
		public static float time { get { return (float)_time; } }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Always one sixtieth of a second times timeScale, whatever the loop does. Unity measures
		/// the real frame time and caps it with maximumDeltaTime; this stub stores maximumDeltaTime
		/// but never applies it.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f * timeScale; } }
		public static float realtimeSinceStartup { get { return (float)_realtime; } }
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		internal static void Advance() { _time += 1.0 / 60.0 * timeScale; _realtime += 1.0 / 60.0; }
		internal static void ResetState() { _time = 0; _realtime = 0; timeScale = 1f; maximumDeltaTime = 1f / 3f; }
	}

	public static class Debug
	{
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static Action<string> Output;

		public static void Log(object message) { string s = message?.ToString() ?? "Null"; Logs.Add(s); Output?.Invoke(s); }
		public static void LogError(object message) { string s = message?.ToString() ?? "Null"; Errors.Add(s); Output?.Invoke("Error: " + s); }
		public static void LogException(Exception e) { LogError(e.ToString()); }
	}

	public enum SystemLanguage { Chinese, English, French, German, Indonesian, Japanese, Korean, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		/// <summary>
		/// Settable here, and it points under the system temp folder. Unity's persistentDataPath is
		/// read-only and platform specific.
		/// </summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
		/// <summary>
		/// Only stored: the simulated loop's pace does not depend on it, whereas Unity's player
		/// throttles its frame rate to it.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Settable, and English by default. Unity reads it from the operating system and gives no
		/// setter.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool QuitCalled;
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>
		/// Only sets QuitCalled. Unity's Quit shuts the player down and is ignored in the editor.
		/// </summary>
		public static void Quit() { QuitCalled = true; }
		/// <summary>
		/// Only records the address in OpenedUrls. Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	/// <summary>
	/// Has no setters or constructor, so every Touch here holds only default values. In Unity,
	/// Touch properties can be set.
	/// </summary>
	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public float deltaTime { get; }
		public TouchPhase phase { get; }
	}

	// The player sets the mouse and keys; edges are taken at the start of each frame.
	public static class Input
	{
		static bool _held, _frameHeld, _prevHeld;
		static HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>(), _keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }

		public static void SetMouse(Vector3 screenPos, bool held) { mousePosition = screenPos; _held = held; }
		public static void PressKey(KeyCode key) { _pendingKeys.Add(key); }

		/// <summary>
		/// Only the left button (0) is tracked here. Buttons 1 and 2, which Unity reports, always
		/// read false.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && _frameHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _frameHeld && !_prevHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !_frameHeld && _prevHeld; }
		/// <summary>
		/// True only for keys given to PressKey before this frame began, never for a real keyboard.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }

		internal static void BeginFrame()
		{
			_frameHeld = _held;
			_keysDown = _pendingKeys;
			_pendingKeys = new HashSet<KeyCode>();
		}
		internal static void EndFrame() { _prevHeld = _frameHeld; _keysDown.Clear(); }
		internal static void ResetState()
		{
			_held = _frameHeld = _prevHeld = false;
			_pendingKeys.Clear();
			_keysDown.Clear();
			mousePosition = Vector3.zero;
		}
	}

	// Placeholders stand for scene and prefab objects whose files are not written.
	public static class Placeholders
	{
		public static bool Building;
		static readonly Dictionary<(Type, string), int> _lengths = new Dictionary<(Type, string), int>();
		static readonly HashSet<Type> _filling = new HashSet<Type>();

		public static void SetArrayLength(Type componentType, string fieldName, int length) { _lengths[(componentType, fieldName)] = length; }

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& f.IsPublic;
		}

		public static void Fill(Component c)
		{
			Type type = c.GetType();
			if (!_filling.Add(type)) return;
			try
			{
				for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!IsSerialized(f) || f.GetValue(c) != null) continue;
						Type ft = f.FieldType;
						if (ft.IsArray)
						{
							int n = Length(type, f.Name);
							Array a = Array.CreateInstance(ft.GetElementType(), n);
							for (int i = 0; i < n; i++) a.SetValue(Make(c.transform, ft.GetElementType(), f.Name + i), i);
							f.SetValue(c, a);
						}
						else if (ft == typeof(string)) f.SetValue(c, "");
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
						else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, Make(c.transform, ft, f.Name));
						else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
							f.SetValue(c, Activator.CreateInstance(ft));
					}
			}
			finally { _filling.Remove(type); }
		}

		static int Length(Type type, string field)
		{
			int n;
			for (Type t = type; t != null; t = t.BaseType)
				if (_lengths.TryGetValue((t, field), out n)) return n;
			return 0;
		}

		static object Make(Transform parent, Type type, string name)
		{
			if (type.IsAbstract || type == typeof(Object) || type == typeof(Component)) return null;
			if (type == typeof(GameObject)) return NewChild(parent, name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject child = NewChild(parent, name);
				return type == typeof(Transform) ? child.transform : child.GetComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		internal static GameObject NewChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			go._placeholder = true;
			go.transform.AttachTo(parent);
			return go;
		}
	}

	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene
	{
		public string name { get; internal set; }
	}

	// Scenes are built by the builders the player registers by name; a load takes effect at the end of the frame.
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
		static string _pending, _active = "";
		/// <summary>
		/// Passes only the scene name. Unity's sceneLoaded event gives a Scene and a LoadSceneMode.
		/// </summary>
		public static event Action<string> SceneLoaded;

		public static void Register(string name, Action build) { _builders[name] = build; }
		public static Scene GetActiveScene() { return new Scene { name = _active }; }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		/// <summary>
		/// The mode is ignored: every load destroys the roots not kept on load and builds the new
		/// scene. Additive therefore acts like Single, unlike Unity.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!_builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			_pending = sceneName;
		}

		internal static void ApplyPending()
		{
			if (_pending == null) return;
			string name = _pending;
			_pending = null;
			foreach (GameObject root in Engine.Roots)
				if (!root._keepOnLoad) Engine.DestroyNow(root);
			_active = name;
			Placeholders.Building = true;
			try { _builders[name](); }
			finally { Placeholders.Building = false; }
			Engine.WakeAll();
			SceneLoaded?.Invoke(name);
		}

		internal static void ResetState() { _pending = null; _active = ""; }
	}
}
