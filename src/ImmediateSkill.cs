/*
 * Serves as the base for delayed skills. SetInfo records the user, target and start time. When
 * isEffect is set, it also shows the skill's effect above the target and takes that clip's length
 * as the delay. Each frame, OnFrame calls OnApply once when the delay has passed.
 */
using UnityEngine;

public class ImmediateSkill : MonoBehaviour
{
    protected Unit _user;
    protected Base _target;
    protected int _heroIndex;
    protected int _attribute;
	float _startTime;
    float _delay;

	public void SetInfo(Unit user, Base target, string skillName, int heroIndex, int attribute, bool isEffect = true)
	{
		_user = user;
		_target = target;
		_startTime = GameTimeMgr.I.time;
        _heroIndex = heroIndex;
        _attribute = attribute;
        // The effect sits half the target's size height plus 10 units above it.
        Vector3 pos = new Vector3(0, GameInfo.I.GetSizeHeight(target.GetValue(BASE_VALUE_TYPE.SIZE)) / 2f + 10f, 0f);
        
        if(isEffect)
            _delay = EffectManager.I.ViewEffect(target, pos, skillName.ToLower() + "_effect", 0f, STATE_TYPE.NONE).GetClipTime();
	}
	
	void Update()
	{
        OnFrame();
	}

    protected virtual void OnFrame()
    {
        // A zero start time marks the skill as already applied, so nothing runs.
        if (_startTime == 0)
            return;

        if(GameTimeMgr.I.time - _startTime >= _delay)
        {
            OnApply();

            // Clearing the start time keeps OnApply from firing again on later frames.
            _startTime = 0;
        }
    }

    protected virtual void OnApply()
    {
    }
}
