/*
 * Shows short messages by drawing toasts from a pool of five instances cloned from a prefab at
 * Start; each toast is wired at creation to return itself to the pool when its display ends.
 */
using UnityEngine;

public class ToastManager : MonoBehaviour {
    private static ToastManager instance = null;
    public static ToastManager I {
        get {
            if (instance == null) {
                instance = FindObjectOfType<ToastManager>();
                if (instance == null) {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }

	public GameObject _toastPrefab;

	private Storage<Toast> _toastStorage = new Storage<Toast>();
	void Start()
	{
		_toastStorage.Init(_toastPrefab, 5, OnInit);
	}

	void OnInit(Toast toast)
	{
		toast.Init(OnStoreToast);
	}

	void OnStoreToast(GameObject obj)
	{
		Toast toast = obj.GetComponent<Toast>();
		_toastStorage.Store(toast);
	}

	/// <summary>
	/// The lifetime defaults to one second; with more than five toasts showing at once, the pool
	/// clones extra ones.
	/// </summary>
	public void ViewToast(string msg, Vector3 pos, float lifeTime = 1.0f)
	{
		_toastStorage.Get().View(msg, pos, lifeTime);
	}
}
