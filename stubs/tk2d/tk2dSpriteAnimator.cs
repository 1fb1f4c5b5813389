// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimation, tk2dSpriteAnimationClip,
// tk2dSpriteAnimationFrame): plays named clips in game time; a clip lasts frames.Length / fps seconds.
using UnityEngine;

public class tk2dSpriteAnimationFrame { }

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30;
	public WrapMode wrapMode = WrapMode.Loop;
}

// The clip library a builder gives an animator.
public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;

	tk2dSpriteAnimationClip _clip;
	float _clipTime;
	bool _playing;

	public tk2dSpriteAnimationClip CurrentClip { get { return _clip; } }
	public bool Paused { get; set; }

	public int GetClipIdByName(string name)
	{
		if (Library != null)
			for (int i = 0; i < Library.clips.Length; i++)
				if (Library.clips[i].name == name) return i;
		return -1;
	}

	public void Play()
	{
		if (Library != null && DefaultClipId >= 0 && DefaultClipId < Library.clips.Length) Play(Library.clips[DefaultClipId]);
	}

	// An unknown name plays nothing.
	public void Play(string name)
	{
		int id = GetClipIdByName(name);
		if (id >= 0) Play(Library.clips[id]);
	}

	// The clip that is playing goes on; Stop first to start it over.
	void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == _clip && _playing) return;
		_clip = clip;
		_clipTime = 0;
		_playing = true;
	}

	public void Stop() { _playing = false; }
	public void Pause() { Paused = true; }
	public void Resume() { Paused = false; }

	public virtual void LateUpdate() { UpdateAnimation(Time.deltaTime); }

	// A paused or stopped animator stands still; a clip that does not loop stops after its last frame.
	public virtual void UpdateAnimation(float deltaTime)
	{
		if (!_playing || Paused) return;
		_clipTime += deltaTime;
		if (_clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Loop && _clipTime * _clip.fps >= _clip.frames.Length)
			_playing = false;
	}
}
