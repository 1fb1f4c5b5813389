/*
 * Keeps a per-frame delta unaffected by Time.timeScale. Init seeds it, and each Update measures
 * from the previous call.
 */
using UnityEngine;

public static class tk2dUITime
{
	static double lastRealTime = 0;
	static float _deltaTime = 1 / 60.0f;
	public static float deltaTime { get { return _deltaTime; } }
	
	static public void Init()
	{
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}
	
	static public void Update() 
	{
		/*
		 * http://forum.unity3d.com/threads/51227-Physics-slow-motion?p=585967#post585967 	
		 * Time.deltaTime returns 0 if Time.timeScale is set to 0.0f. 
		 */
		
		float t = Time.realtimeSinceStartup;
		if (Time.timeScale < 0.001f) 
		{
			// Near-zero timeScale uses real elapsed seconds, capped at 1/15 (about 0.067).
			_deltaTime = Mathf.Min(1 / 15.0f, (float)(t - lastRealTime));
		}
		else 
		{
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = t;
	}
}
