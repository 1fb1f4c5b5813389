// Stand-in for Unity's Object: names, "destroyed equals null", Instantiate (deep copy), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool _destroyed;
		[NonSerialized] string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Destroyed at the end of the frame, as in Unity.
		public static void Destroy(Object obj) { if (obj) Engine.QueueDestroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go._keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.FindAll(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component c) return Cloner.Clone(c.gameObject).GetComponent(c.GetType());
			if (original is GameObject g) return Cloner.Clone(g);
			return Cloner.CloneAsset(original);
		}
	}

	// Deep copy of an object tree: components' serialized fields, references inside the tree remapped.
	static class Cloner
	{
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = Placeholders.Building;
			Engine._deferAwake++;
			GameObject root;
			try
			{
				root = CopyTree(original, null, map);
				root.name = original.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component src) CopyFields(src, (Component)kv.Value, map);
			}
			finally { Engine._deferAwake--; }
			if (root.activeInHierarchy && Engine._deferAwake == 0 && !wasBuilding) Engine.Activate(root);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go._activeSelf = src._activeSelf;
			go._placeholder = src._placeholder;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.AttachTo(parent);
			foreach (Component c in src._components)
			{
				if (c is Transform) continue;
				Component copy = go.AddComponentRaw(c.GetType());
				map[c] = copy;
			}
			foreach (Transform child in src.transform._children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					// For game types, only public, non-readonly fields are copied. Unity's
					// serializer also copies private fields marked with SerializeField.
					if (!engineType && !Placeholders.IsSerialized(f)) continue;
					if (!engineType && !IsSerializable(f.FieldType)) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, engineType));
				}
			}
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Copy(object v, Dictionary<Object, Object> map, bool engineType)
		{
			// A null reference stays null in the copy. Unity's serializer rebuilds a null field of
			// a Serializable class as a new instance.
			if (v == null) return null;
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, engineType), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Copy(e, map, engineType));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}

		internal static Object CloneAsset(Object original)
		{
			Object n = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, n, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
			n.name = original.name + "(Clone)";
			return n;
		}
	}
}
