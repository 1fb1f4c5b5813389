/*
 * Loads one background clip per SoundInfo BGM entry and loops the chosen one on a single shared
 * AudioSource; Load must run before Play, since each clip sits at its entry's position.
 */
using UnityEngine;

public class BgmAudio : MonoBehaviour
{
	private static BgmAudio instance = null;
	public static BgmAudio I {
		get {
			if (instance == null) {
				instance = FindObjectOfType<BgmAudio>();
				if (instance == null) {
					Debug.LogError("Nothing" + instance);
					return null;
				}
			}
			return instance;
		}
	}

	public AudioSource _audioSource;
	private AudioClip[] _bgmClip;

	public void Load()
	{
		_bgmClip = new AudioClip[SoundInfo.I._bgmInfo.Count];
		for (int i = 0; i < SoundInfo.I._bgmInfo.Count; i++)
		{
			_bgmClip[i] = Resources.Load("SoundData/BGM/" + SoundInfo.I._bgmInfo[i].name) as AudioClip;
		}
	}

	// Loops the entry whose number is the type, in place of what plays.
	public void Play(BGM_TYPE type)
	{
		// Every entry is checked, so if several share the number the last of them ends up playing,
		// and no match leaves the current track untouched.
		for (int i = 0; i < SoundInfo.I._bgmInfo.Count; i++)
		{
			if (SoundInfo.I._bgmInfo[i].number == (int)type)
			{
				_audioSource.Stop();
				_audioSource.clip = _bgmClip[i];
				_audioSource.volume = SoundInfo.I._bgmInfo[i].volume;
				_audioSource.loop = true;
				_audioSource.Play();
			}
		}
	}

	public void Stop()
	{
		_audioSource.Stop();
	}

	public void SetAudio()
	{
		_audioSource.mute = UserInfo.I._isSoundMute;
	}
}
