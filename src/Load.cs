/*
 * Boots the game once: it keeps `_obj` alive across scene loads, loads saved data and audio,
 * starts the analytics, ad, billing and game-center services, and then opens the Title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Load : MonoBehaviour 
{
	public GameObject _obj;

	void Start () 
	{
		DontDestroyOnLoad(_obj);
		Application.targetFrameRate = 60;

		GameInfo.Load();
		SoundInfo.Load();

		BgmAudio.I.Load();
		SfxAudio.I.Load();

		NAnalyticsManager.Instance.StartSession();

		UnityAdManager.Instance.Init();
		NVungleManager.Instance.Init();
		NBillingManager.Instance.Init();
		NGameCenterManager.Instance.Init();

		// This runs after GameInfo.Load(), so `_rubyInfo` is filled first; exchangedPrice gets one
		// empty slot per entry, so three entries give three empty strings.
		for(int i = 0; i < GameInfo.I._rubyInfo.Count; i++)
			GameSetting.I.exchangedPrice.Add(string.Empty);

		SceneManager.LoadScene("Title");

	}
} 
