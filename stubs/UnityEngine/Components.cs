// Stand-in for Unity's built-in components and assets: Animation, AudioSource, Renderer, Collider/BoxCollider,
// Camera, Physics, TextMesh, Font, Material, AudioClip, AnimationClip, TextAsset and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
	public class Material : Object { }
	public class Font : Object
	{
		public Material material { get; set; }
		public Font() { material = new Material(); }
	}
	public class AudioClip : Object
	{
		public float length { get; set; }
	}
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	[Serializable]
	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
	}

	// The legacy Animation plays its clip for the clip's length in game time; a disabled one does not advance.
	// A placeholder's Animation has whatever clip is asked of it (length 0).
	public class Animation : Behaviour
	{
		AnimationClip _clip;
		List<AnimationState> _states = new List<AnimationState>();
		[NonSerialized] AnimationState _playing;
		public WrapMode wrapMode { get; set; }

		public AnimationClip clip
		{
			get { if (_clip == null && gameObject._placeholder) _clip = State(name).clip; return _clip; }
			set { _clip = value; if (value != null && Find(value.name) == null) AddClip(value, value.name); }
		}
		public bool isPlaying { get { return _playing != null; } }
		public AnimationState this[string name] { get { return State(name); } }
		public AnimationClip GetClip(string name) { AnimationState s = State(name); return s?.clip; }
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = Find(newName);
			if (s == null) _states.Add(s = new AnimationState { name = newName });
			s.clip = clip;
		}
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null) { Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			s.time = 0;
			_playing = s;
			return true;
		}
		public void Stop() { _playing = null; }

		AnimationState Find(string n)
		{
			foreach (AnimationState s in _states) if (s.name == n) return s;
			return null;
		}
		AnimationState State(string n)
		{
			AnimationState s = Find(n);
			if (s == null && gameObject._placeholder)
			{
				AnimationClip c = new AnimationClip();
				c.name = n;
				AddClip(c, n);
				s = Find(n);
			}
			return s;
		}

		void LateUpdate()
		{
			if (_playing == null) return;
			WrapMode mode = _playing.clip.wrapMode != WrapMode.Default ? _playing.clip.wrapMode : wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return;
			_playing.time += Time.deltaTime * _playing.speed;
			if (_playing.time >= _playing.clip.length - 1e-5f) _playing = null;
		}
	}

	// Records what it plays; a clip plays for its length in game time.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		[NonSerialized] public readonly List<AudioClip> Played = new List<AudioClip>();
		[NonSerialized] double _endsAt = -1;
		public bool isPlaying { get { return _endsAt >= 0 && (loop || Time._time < _endsAt); } }
		public void Play() { if (clip == null) return; Played.Add(clip); _endsAt = Time._time + clip.length; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Played.Add(clip); }
		public void Stop() { _endsAt = -1; }
	}

	public class Renderer : Component
	{
		Material _material = new Material();
		public bool enabled { get; set; } = true;
		public Material material { get { return _material; } set { _material = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		internal override bool IsEnabled { get { return enabled; } }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
		public int fontSize { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal override bool IsEnabled { get { return enabled; } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.position + Vector3.Scale(transform.lossyScale, center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	// Orthographic, one world unit a pixel, the screen centre at the camera's position.
	public class Camera : Behaviour
	{
		static Camera _default;
		public static Camera main
		{
			get
			{
				// Unity returns the first enabled camera tagged MainCamera, or null when there is
				// none. This stub takes any enabled camera and otherwise makes one at z -10.
				foreach (Object o in Engine.FindAll(typeof(Camera))) if (((Camera)o).enabled) return (Camera)o;
				if (!_default) _default = new GameObject("Main Camera").AddComponent<Camera>();
				_default.transform.position = new Vector3(0, 0, -10);
				return _default;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
			return new Ray(w, new Vector3(0, 0, 1));
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280, unlike Unity, where Screen.width and height give the actual
		/// display or window size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class Physics
	{
		static HashSet<(object, object)> _touching = new HashSet<(object, object)>();

		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Engine.FindAll(typeof(Collider))) if (((Collider)o).enabled) list.Add((Collider)o);
			return list;
		}

		// The nearest enabled box (smallest front z) of an active object that the ray along +z passes through.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Live())
			{
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				// ray.direction is never read, unlike Unity's Raycast, which casts along it.
				if (ray.origin.x < lo.x || ray.origin.x > hi.x || ray.origin.y < lo.y || ray.origin.y > hi.y) continue;
				if (hi.z < ray.origin.z) continue;
				float front = Math.Max(lo.z, ray.origin.z);
				float dist = front - ray.origin.z;
				if (dist > maxDistance || front >= best) continue;
				best = front;
				hit = new RaycastHit { collider = c, point = new Vector3(ray.origin.x, ray.origin.y, front) };
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live()) if (c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
			return found.ToArray();
		}

		// OnCollisionEnter(Collision) once when two colliders start overlapping, to components that have it.
		internal static void CheckCollisions()
		{
			// Unlike Unity, no Rigidbody is needed and triggers are not told apart: any two
			// enabled colliders on different objects whose bounds overlap start a collision.
			List<Collider> all = Live();
			HashSet<(object, object)> now = new HashSet<(object, object)>();
			foreach (Collider a in all)
			{
				if (!HasHandler(a.gameObject)) continue;
				foreach (Collider b in all)
				{
					if (a == b || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (!_touching.Contains((a, b)))
					{
						Collision col = new Collision { gameObject = b.gameObject };
						foreach (Component h in a.gameObject._components.ToArray())
						{
							System.Reflection.MethodInfo m = Engine.FindMessage(h.GetType(), "OnCollisionEnter");
							if (m != null && !h._destroyed) Engine.Invoke(h, m, m.GetParameters().Length == 1 ? new object[] { col } : null);
						}
					}
				}
			}
			_touching = now;
		}

		static bool HasHandler(GameObject go)
		{
			foreach (Component c in go._components)
				if (Engine.FindMessage(c.GetType(), "OnCollisionEnter") != null) return true;
			return false;
		}

		internal static void ResetState() { _touching.Clear(); }
	}

	// Loads <base>/Resources/<path>.txt as a TextAsset or a .wav/.ogg/.mp3 file as an AudioClip; null when missing.
	public static class Resources
	{
		public static Object Load(string path)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Path.Combine(root, path);
			if (File.Exists(file + ".txt"))
			{
				TextAsset t = new TextAsset { text = File.ReadAllText(file + ".txt") };
				t.name = Path.GetFileName(path);
				return t;
			}
			foreach (string ext in new[] { ".wav", ".ogg", ".mp3" })
				if (File.Exists(file + ext))
				{
					// The clip keeps length 0, whereas Unity's loaded AudioClip has its real
					// length. So AudioSource.isPlaying is false right after Play unless loop is
					// set.
					AudioClip a = new AudioClip();
					a.name = Path.GetFileName(path);
					return a;
				}
			return null;
		}
	}
}
