/*
 * A pausable clock: deltaTime is zero while GameSetting marks the game paused or over, and time
 * sums the raw frame deltas each time Update is called.
 */
using UnityEngine;

public class GameTimeMgr
{
	static GameTimeMgr instance;
	public float time;
	
	public static GameTimeMgr I
	{
		get
		{
			if (instance == null) instance = new GameTimeMgr();
			return instance;
		}
	}
	
	public float deltaTime
	{
		get
		{
			if( GameSetting.I.isGamePause || GameSetting.I.isGameOver )
				return 0f;
			
			return Time.deltaTime;
		}
	}

	public void Init() {
		time = 0;
	}
	
	public void Update() {
		time += Time.deltaTime;
	}
}
