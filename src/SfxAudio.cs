/*
 * Plays sound effects described by SoundInfo's sfx list through one AudioSource. Load must run
 * after SoundInfo is filled, because it sizes the clip array from that list and loads each clip
 * from Resources by name. Play then finds entries by number and fires them as one-shots.
 */
using UnityEngine;

public class SfxAudio : MonoBehaviour
{
	private static SfxAudio instance = null;
	public static SfxAudio I {
		get {
			if (instance == null) {
                instance = FindObjectOfType<SfxAudio>();
				if (instance == null) {
					Debug.LogError("Nothing" + instance);
					return null;
				}
			}
			return instance;
		}
    }

    public AudioSource _audioSource;
    private AudioClip[] _sfxClip;

    private int _curNumber = 0;

    public void Load()
    {
        _sfxClip = new AudioClip[SoundInfo.I._sfxInfo.Count];
        for (int i = 0; i < SoundInfo.I._sfxInfo.Count; i++)
        {
            _sfxClip[i] = Resources.Load("SoundData/SFX/" + SoundInfo.I._sfxInfo[i].name) as AudioClip;
        }
    }
    public void Play(int number)
    {
        // Effect 12 is not restarted while 12 was the last effect played and the source is still
        // playing; other numbers can overlap.
        if (number == 12 && _curNumber == number && _audioSource.isPlaying) {
            return;
        }
        for (int i = 0; i < SoundInfo.I._sfxInfo.Count; i++)
        {
            if (SoundInfo.I._sfxInfo[i].number == number)
            {
                // Both the clip and the volume are picked by the entry's index field, not by i, so
                // index must be a valid position in the sfx list; every entry with a matching
                // number plays.
                _audioSource.PlayOneShot(_sfxClip[SoundInfo.I._sfxInfo[i].index], SoundInfo.I._sfxInfo[SoundInfo.I._sfxInfo[i].index].volume);
                _curNumber = number;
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
