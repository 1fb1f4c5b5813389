// Part of the Unity player's stand-in: small helpers the scene builders share (the scenes are made in code).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// A named GameObject under a parent (null: a root) at a local position.
	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Obj(string name, Component parent, float x = 0f, float y = 0f, float z = 0f)
	{
		return Obj(name, parent != null ? parent.transform : null, x, y, z);
	}

	public static GameObject Obj(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
	{
		return Obj(name, parent != null ? parent.transform : null, x, y, z);
	}

	// Adds a component, sets the named fields ("field", value, "field", value, ...), then lets the
	// placeholders fill the rest of a game component's null fields (only while a scene is being built).
	// The object is inactive meanwhile, so nothing wakes before the fields are set.
	public static T Add<T>(GameObject go, params object[] sets) where T : Component
	{
		return (T)Add(go, typeof(T), sets);
	}

	public static Component Add(GameObject go, Type type, params object[] sets)
	{
		bool building = Placeholders.Building, active = go.activeSelf;
		if (active)
			go.SetActive(false);
		Placeholders.Building = false;
		Component c;
		try { c = go.AddComponent(type); }
		finally { Placeholders.Building = building; }
		for (int i = 0; i + 1 < sets.Length; i += 2)
			Set(c, (string)sets[i], sets[i + 1]);
		if (building && type.Assembly != typeof(GameObject).Assembly)
			Placeholders.Fill(c);
		if (active)
			go.SetActive(true);
		return c;
	}

	// A new object (name, parent, position) holding a component.
	public static T New<T>(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f, params object[] sets) where T : Component
	{
		return Add<T>(Obj(name, parent, x, y, z), sets);
	}

	public static T New<T>(string name, Component parent, float x = 0f, float y = 0f, float z = 0f, params object[] sets) where T : Component
	{
		return Add<T>(Obj(name, parent, x, y, z), sets);
	}

	public static T New<T>(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f, params object[] sets) where T : Component
	{
		return Add<T>(Obj(name, parent, x, y, z), sets);
	}

	// Sets a field by name (any access, base classes included). An array value of another element
	// type (e.g. object[] or a subclass array) is copied into an array of the field's type.
	static void Set(object target, string field, object value)
	{
		var f = FindField(target.GetType(), field);
		if (f == null)
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		if (value is Array a && f.FieldType.IsArray && !f.FieldType.IsInstanceOfType(value))
		{
			var typed = Array.CreateInstance(f.FieldType.GetElementType(), a.Length);
			Array.Copy(a, typed, a.Length);
			value = typed;
		}
		f.SetValue(target, value);
	}

	public static T Get<T>(object target, string field)
	{
		var f = FindField(target.GetType(), field);
		if (f == null)
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		return (T)f.GetValue(target);
	}

	static FieldInfo FindField(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
		{
			var f = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
			if (f != null)
				return f;
		}
		return null;
	}

	// Deactivates the objects held by the named fields (popups, templates).
	public static void Off(object target, params string[] fields)
	{
		foreach (var field in fields)
		{
			object v = Get<object>(target, field);
			if (v is Array a)
			{
				foreach (object e in a)
					OffOne(e);
			}
			else
				OffOne(v);
		}
	}

	public static T Off<T>(T o) where T : class
	{
		OffOne(o);
		return o;
	}

	static void OffOne(object o)
	{
		if (o is GameObject go) go.SetActive(false);
		else if (o is Component c) c.gameObject.SetActive(false);
	}

	// Every component of type T in the tree under root (active or not).
	public static List<T> All<T>(GameObject root) where T : class
	{
		var list = new List<T>();
		list.AddRange(root.GetComponents<T>());
		foreach (Transform child in root.transform)
			list.AddRange(All<T>(child.gameObject));
		return list;
	}

	// Ends a build: under root, the objects that the game's fields hold as popups (any POPUP type)
	// or templates (fields named "_prefab" or "..Prefab") start inactive; a popup gets a thin
	// full-screen box that keeps taps from what lies behind it.
	public static void Finish(GameObject root)
	{
		foreach (var c in All<MonoBehaviour>(root))
		{
			if (c.GetType().Assembly == typeof(GameObject).Assembly)
				continue;
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
				{
					Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					bool popup = typeof(POPUP).IsAssignableFrom(e) && typeof(Component).IsAssignableFrom(e);
					bool template = f.Name == "_prefab" || f.Name.EndsWith("Prefab");
					if (popup && !f.FieldType.IsArray && Get<Component>(c, f.Name) is Component p)
						Box(p.gameObject, 720f, 1280f, 1f);
					if (popup || template)
						Off(c, f.Name);
				}
		}
	}

	// A BoxCollider of a size (width, height, depth) on the object.
	public static BoxCollider Box(GameObject go, float w, float h, float d = 10f)
	{
		var boxes = go.GetComponents<BoxCollider>();
		var box = boxes.Length > 0 ? boxes[0] : go.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, d);
		return box;
	}

	// A tk2dButton on the object (with a touch box when it has none) sending message(index) to target
	// (null: to the nearest object up the tree that has the method).
	public static tk2dButton Button(GameObject go, GameObject target, string message, int index = 0, float w = 100f, float h = 100f)
	{
		if (go.GetComponents<BoxCollider>().Length == 0)
			Box(go, w, h);
		var bs = go.GetComponents<tk2dButton>();
		var b = bs.Length > 0 ? bs[0] : Add<tk2dButton>(go);
		b.targetObject = target;
		b.messageName = message;
		b.messageIndex = index;
		return b;
	}

	public static tk2dButton Button(Component c, GameObject target, string message, int index = 0, float w = 100f, float h = 100f)
	{
		return Button(c.gameObject, target, message, index, w, h);
	}

	// A sprite-animation library: each clip half a second long (6 frames at 12 fps); "*_move" and
	// "*_idle" loop, the others play once.
	public static tk2dSpriteAnimation Library(IEnumerable<string> names)
	{
		var clips = new List<tk2dSpriteAnimationClip>();
		foreach (var n in names)
			clips.Add(new tk2dSpriteAnimationClip { name = n, fps = 12f, frames = new tk2dSpriteAnimationFrame[6],
				wrapMode = n.EndsWith("_move") || n.EndsWith("_idle") ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once });
		return new tk2dSpriteAnimation { clips = clips.ToArray() };
	}

	// Array lengths for placeholder filling: (type, "field", length, "field", length, ...).
	public static void Lengths(Type type, params object[] pairs)
	{
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			Placeholders.SetArrayLength(type, (string)pairs[i], (int)pairs[i + 1]);
	}

	// The scene's main camera (the stand-in's cameras are orthographic, one unit a pixel, looking along +z);
	// taps cast from its z, 1000 units deep.
	public static Camera MainCamera(float z = -500f)
	{
		return Obj("Main Camera", (Transform)null, 0f, 0f, z).AddComponent<Camera>();
	}
}
