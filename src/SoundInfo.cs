/*
 * Holds background-music and sound-effect entries parsed from the JSON resource
 * SoundData/SoundInfo, behind a lazily created singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioInfo
{
    public int index = 0;
    public int number = 0;
    public string name;
    public float volume = 0.0f;
}

public class SoundInfo
{
	private static SoundInfo _instance;
	public List<AudioInfo> _bgmInfo = null;
	public List<AudioInfo> _sfxInfo = null;

	public static void Load()
	{
		if (_instance != null)
		{
			return;
		}
		TextAsset tFile = (TextAsset)Resources.Load("SoundData/SoundInfo");
		Create(tFile.text);
	}

	public static void Create(string text)
	{
        // Create always replaces the current instance.
        _instance = MomoJson.ParseJSONObject<SoundInfo>(MiniJSON.Json.Deserialize(text));
	}

	public static string GetInfo()
	{
		return MomoJson.Stringify(_instance);
	}

	/// <summary>
	/// Singleton class method, SoundInfo를 방어적으로 가져옴
	/// </summary>
	/// <value><c>I</c>.</value>
	public static SoundInfo I
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SoundInfo();
			}

			return _instance;
		}
	}
}
