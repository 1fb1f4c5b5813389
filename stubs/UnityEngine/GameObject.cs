// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour (components, activity, messages, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> _components = new List<Component>();
		[NonSerialized] internal bool _activeSelf = true;
		[NonSerialized] internal bool _placeholder;
		[NonSerialized] internal bool _keepOnLoad;
		[NonSerialized] Transform _transform;

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			Engine._objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; (object)t != null; t = t._parent)
					if (!t.gameObject._activeSelf || t.gameObject._destroyed) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (!wasActive && activeInHierarchy) Engine.Activate(this);
			else if (wasActive && !activeInHierarchy) Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = AddComponentRaw(type);
			if (Placeholders.Building || _placeholder) Placeholders.Fill(c);
			if (activeInHierarchy && !Placeholders.Building && Engine._deferAwake == 0) Engine.Wake(c);
			return c;
		}
		internal Component AddComponentRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}
		void Attach(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
			Engine._components.Add(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			// On a placeholder object, a component it lacks is created and returned. Unity's
			// GetComponent gives null when the object has no such component.
			if (_placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !_destroyed)
				return AddComponent(type);
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in _components) if (!c._destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		// Unity's GameObject.Find: an active object by name, or by a "a/b" path.
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
				foreach (GameObject root in Engine.Roots)
				{
					if (root.name != parts[0] || !root.activeInHierarchy) continue;
					Transform t = root.transform.FindExisting(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine._objects.ToArray())
				if (!go._destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in _components.ToArray())
			{
				if (c._destroyed) continue;
				MethodInfo m = Engine.FindMessage(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				Engine.Invoke(c, m, args);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;
		[NonSerialized] internal bool _awoken, _started;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		internal virtual bool IsEnabled { get { return true; } }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!_awoken || _destroyed || !gameObject.activeInHierarchy) return;
				Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
		internal override bool IsEnabled { get { return m_Enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Engine._coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour _owner;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal bool _done;
		double _resumeAt = -1;
		Coroutine _waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _stack.Push(routine); }

		internal bool Ready
		{
			get
			{
				if (_waitFor != null && !_waitFor._done) return false;
				return _resumeAt < 0 || Time._time + 1e-6 >= _resumeAt;
			}
		}

		// Runs the routine up to its next yield; a finished nested routine hands back to its caller at once.
		internal void Step()
		{
			_waitFor = null;
			_resumeAt = -1;
			while (!_done)
			{
				IEnumerator top = _stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); _done = true; return; }
				if (!moved)
				{
					_stack.Pop();
					if (_stack.Count == 0) _done = true;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { _stack.Push(nested); continue; }
				if (cur is WaitForSeconds w) _resumeAt = Time._time + w._seconds;
				else if (cur is Coroutine c) _waitFor = c;
				return;
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
}
