using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EngineTests
{
	// A prefab-like component: a reference inside its own tree, one outside it, a value, and one unserialized field.
	class Holder : MonoBehaviour
	{
		public GameObject _label;
		public Holder _self;
		public Transform _outside;
		public int _count;
		int _hidden;
		public int awakes;
		public void SetHidden(int v) { _hidden = v; }
		public int Hidden { get { return _hidden; } }
		void Awake() { awakes++; }
	}

	[Fact]
	public void SplashAsksForLoadAfterHalfASecond()
	{
		Engine.Reset();
		bool loadBuilt = false;
		SceneManager.Register("Splash", () => new GameObject("Splash").AddComponent<Splash>());
		SceneManager.Register("Load", () => loadBuilt = true);
		SceneManager.LoadScene("Splash");
		Engine.Frame();
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);

		Engine.Run(0.45f);
		Assert.False(loadBuilt);
		Engine.Run(0.1f);

		Assert.True(loadBuilt);
		Assert.Equal("Load", SceneManager.GetActiveScene().name);
		Assert.Null(Object.FindObjectOfType<Splash>());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void InstantiatePointsCopiedReferencesAtTheCopies()
	{
		Engine.Reset();
		Transform outside = new GameObject("Outside").transform;
		GameObject prefab = new GameObject("Box");
		GameObject label = new GameObject("Label");
		label.transform.parent = prefab.transform;
		label.transform.localPosition = new Vector3(3, 4, 0);
		prefab.SetActive(false);
		Holder h = prefab.AddComponent<Holder>();
		h._label = label;
		h._self = h;
		h._outside = outside;
		h._count = 7;
		h.SetHidden(5);

		GameObject copy = (GameObject)Object.Instantiate(prefab);
		Holder c = copy.GetComponent<Holder>();

		Assert.Equal("Box(Clone)", copy.name);
		Assert.NotSame(label, c._label);
		Assert.Same(copy.transform, c._label.transform.parent);
		Assert.Equal(new Vector3(3, 4, 0), c._label.transform.localPosition);
		Assert.Same(c, c._self);
		Assert.Same(outside, c._outside);
		Assert.Equal(7, c._count);
		Assert.Equal(0, c.Hidden);
		// An inactive template gives an inactive copy that wakes when shown.
		Assert.Equal(0, c.awakes);
		copy.SetActive(true);
		Assert.Equal(1, c.awakes);
		Assert.Equal(0, h.awakes);
	}

	[Fact]
	public void SingletonFindsTheNewSceneObjectAfterALoad()
	{
		Engine.Reset();
		SceneManager.Register("EngineTestA", () => new GameObject("A").AddComponent<InputManager>());
		SceneManager.Register("EngineTestB", () => new GameObject("B").AddComponent<InputManager>());
		SceneManager.LoadScene("EngineTestA");
		Engine.Frame();
		InputManager first = InputManager.I;
		Assert.Equal("A", first.name);

		SceneManager.LoadScene("EngineTestB");
		Engine.Frame();

		Assert.True(first == null);
		Assert.False(first);
		Assert.Equal("B", InputManager.I.name);

		Object.Destroy(InputManager.I.gameObject);
		Assert.NotNull(InputManager.I);
		Engine.Frame();
		Assert.Null(InputManager.I);
		Assert.Single(Debug.Errors);
	}
}
