// Stand-in for Unity's Transform: parent/children, local and world position, scale and euler angles, Find by path.
// World values follow the parent chain of position and scale; rotation does not move children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// World angles here are the parent's plus the local ones, added axis by axis and never
	/// wrapped; Unity composes rotations as quaternions and reports angles between 0 and 360.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> _children = new List<Transform>();
		Vector3 _localPosition;
		Vector3 _localScale = Vector3.one;
		Vector3 _localEulerAngles;

		internal Transform() { }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localEulerAngles; } set { _localEulerAngles = value; } }

		public Vector3 lossyScale { get { return (object)_parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
		public Vector3 position
		{
			get { return (object)_parent == null ? _localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, _localPosition); }
			set { _localPosition = (object)_parent == null ? value : Divide(value - _parent.position, _parent.lossyScale); }
		}
		public Vector3 eulerAngles
		{
			get { return (object)_parent == null ? _localEulerAngles : _parent.eulerAngles + _localEulerAngles; }
			set { _localEulerAngles = (object)_parent == null ? value : value - _parent.eulerAngles; }
		}

		// Setting parent keeps the world position and scale, as Unity does.
		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}
		void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
			bool wasActive = gameObject.activeInHierarchy;
			AttachTo(p);
			if (worldPositionStays)
			{
				position = pos;
				_localScale = p == null ? scale : Divide(scale, p.lossyScale);
				eulerAngles = euler;
			}
			bool isActive = gameObject.activeInHierarchy;
			if (!wasActive && isActive) Engine.Activate(gameObject);
			else if (wasActive && !isActive) Engine.Deactivate(gameObject);
		}
		internal void AttachTo(Transform p)
		{
			if ((object)_parent != null) _parent._children.RemoveAll(x => ReferenceEquals(x, this));
			_parent = p;
			if (p != null) p._children.Add(this);
		}

		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		// A placeholder adds the asked child when it has none.
		public Transform Find(string path) { return Walk(path, true); }
		public Transform FindChild(string path) { return Find(path); }
		internal Transform FindExisting(string path) { return Walk(path, false); }

		Transform Walk(string path, bool addToPlaceholder)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t._children)
					if (!c._destroyed && c.name == part) { next = c; break; }
				if (next == null)
				{
					if (!addToPlaceholder || !t.gameObject._placeholder) return null;
					next = Placeholders.NewChild(t, part).transform;
				}
				t = next;
			}
			return t;
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}
}
