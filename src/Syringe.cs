/*
 * Heals a target once. SetInfo shows the named effect above the target and takes its clip length
 * as the delay. After that delay, Update heals the target by the given value once and removes this
 * component.
 */
using UnityEngine;

public class Syringe : MonoBehaviour 
{
	protected Base _target;
	float _startTime;
    float _delay;
    float _value;

	public void SetInfo(Base target, float value, string effectName)
	{
		_target = target;
		_value = value;
		_startTime = GameTimeMgr.I.time;
        Vector3 pos = new Vector3(0, GameInfo.I.GetSizeHeight(target.GetValue(BASE_VALUE_TYPE.SIZE)) / 2f + 10f, 0f);
        _delay = EffectManager.I.ViewEffect(target, pos, effectName.ToLower() + "_effect", 0f, STATE_TYPE.NONE).GetClipTime();
	}
	
	void Update()
	{    
		// A zero start time marks the heal as done.
		if (_startTime == 0)
            return;

        if (GameTimeMgr.I.time - _startTime >= _delay)
        {
            _target.PerformHeal(_value);

            _startTime = 0;
            Destroy(this);
        }
	}
}
