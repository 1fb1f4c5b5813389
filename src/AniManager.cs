using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pauses and resumes the registered animations together, and calls callbacks after a delay on
/// Time.time (NORAML) or on GameTimeMgr's game time (GAME), which stops while the game is paused.
/// </summary>
public class AniManager : MonoBehaviour
{
	private static AniManager instance = null;
	public static AniManager I
	{
		get {
			if (instance == null) {
				instance = FindObjectOfType<AniManager>();
				if (instance == null) {
					Debug.LogError("Nothing" + instance);
					return null;
				}
			}
			return instance;
		}
	}

	class AniCallback
	{
		public float endTime;
		public DelegateHandler callback;
		public TIME_TYPE type;
	}

	private List<tk2dSpriteAnimator> _animatorList = new List<tk2dSpriteAnimator>();
	private List<Animation> _animationList = new List<Animation>();
	private List<AniCallback> _callbackList = new List<AniCallback>();

	public void Add(tk2dSpriteAnimator animator)
	{
		_animatorList.RemoveAll(item => item == null);

		if (!_animatorList.Contains(animator))
			_animatorList.Add(animator);
	}

	public void Add(Animation animation)
	{
		_animationList.RemoveAll(item => item == null);

		if (!_animationList.Contains(animation))
			_animationList.Add(animation);
	}

	public void AddCallback(float delay, DelegateHandler callback, TIME_TYPE type = TIME_TYPE.NORAML)
	{
		AniCallback info = new AniCallback();
		info.endTime = GetTime(type) + delay;
		info.callback = callback;
		info.type = type;

		_callbackList.Add(info);
	}

	public void RemoveCallBack(DelegateHandler callback)
	{
		_callbackList.RemoveAll(item => item.callback == callback);
	}

	public void PauseAllAni()
	{
		_animatorList.RemoveAll(item => item == null);
		_animationList.RemoveAll(item => item == null);

		for (int i = 0; i < _animatorList.Count; i++)
			_animatorList[i].Pause();

		for (int i = 0; i < _animationList.Count; i++)
			_animationList[i].enabled = false;
	}

	public void ResumeAllAni()
	{
		_animatorList.RemoveAll(item => item == null);
		_animationList.RemoveAll(item => item == null);

		for (int i = 0; i < _animatorList.Count; i++)
			_animatorList[i].Resume();

		for (int i = 0; i < _animationList.Count; i++)
			_animationList[i].enabled = true;
	}

	public void Release()
	{
		_animatorList.Clear();
		_animationList.Clear();
		_callbackList.Clear();
	}

	float GetTime(TIME_TYPE type)
	{
		return type == TIME_TYPE.GAME ? GameTimeMgr.I.time : Time.time;
	}

	void Update()
	{
		// A callback may add or remove callbacks, so a copy is walked in the order they were added.
		List<AniCallback> callbackList = new List<AniCallback>(_callbackList);

		for (int i = 0; i < callbackList.Count; i++)
		{
			AniCallback info = callbackList[i];

			// Removed by an earlier callback of this frame.
			if (!_callbackList.Contains(info))
				continue;

			// The owner of the callback was destroyed: dropped without a call.
			Object target = info.callback.Target as Object;
			if (info.callback.Target is Object && target == null)
			{
				_callbackList.Remove(info);
				continue;
			}

			if (GetTime(info.type) < info.endTime)
				continue;

			_callbackList.Remove(info);
			info.callback();
		}
	}
}
