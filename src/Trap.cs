/*
 * Runs a pooled stationary trap. Every half second it adds a state of the skill's type to each
 * villain in range, and it hands itself to the destroy delegate once OBJECT_TIME has passed since
 * SetInfo. SetInfo reads range, times and state type from the hero's skill level. Update refreshes
 * first and then checks the lifetime.
 */
using UnityEngine;

public class Trap : MonoBehaviour 
{
	const float _refreshDelay = 0.5f;
	float _range;
	float _objectTime;
	float _stateTime;
	float _refreshTime;
	float _startTime;
    STATE_TYPE _stateType;
	ObjectDestroyDelegate _OnObjDestroy;

    public void Init(ObjectDestroyDelegate OnObjDestroy)
    {
        _OnObjDestroy = OnObjDestroy;
    }

    public void SetInfo(Unit user)
    {
        GetComponent<tk2dSpriteAnimator>().Play();

        var index = user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        var level = UserInfo.I.GetHeroInfo(index).skillLevel.Get();
        _range = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.RANGE, index, level);
        _objectTime = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.OBJECT_TIME, index, level);
        _stateTime = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.STATE_TIME, index, level);
        _startTime = GameTimeMgr.I.time;
        // Backdating the refresh by its delay makes the first application happen on the first frame.
        _refreshTime = _startTime - _refreshDelay;
        _stateType = (STATE_TYPE)GameInfo.I._skillInfo[index].stateType.Get();
    }

	void Update()
	{	
		CheckRefresh();
		ObjectLife();
	}

	void ObjectLife()
	{
		// For example, with OBJECT_TIME 8, the delegate is called from the eighth second of game
		// time after SetInfo.
		if(GameTimeMgr.I.time - _startTime >= _objectTime)
		{
			_OnObjDestroy(gameObject);
		}	
	}

	void CheckRefresh()
	{
		if(GameTimeMgr.I.time - _refreshTime < _refreshDelay)
			return;
		_refreshTime = GameTimeMgr.I.time;
		
		System.Collections.Generic.List<Base> targetList = new System.Collections.Generic.List<Base>();
		// Villains are found within _range of the trap's local position.
		TargetManager.I.AddTargetInRange(targetList, "Villain", transform.localPosition, _range);
		
		for(int i = 0; i < targetList.Count; ++i)
		{
			// The state carries only type, duration and effect; no value or attribute is set.
			State tmpState = new State();
			tmpState._type = _stateType;
            tmpState._duration = _stateTime;
            Vector3 pos = new Vector3(0, GameInfo.I.GetSizeHeight(targetList[i].GetValue(BASE_VALUE_TYPE.SIZE)) / 2f + 10f, 0f);
            // Each effect lasts the state time and sits half the target's size height plus 10
            // above it.
            tmpState._effect = EffectManager.I.ViewEffect(targetList[i], pos, _stateType.ToString().ToLower() + "_effect", _stateTime, _stateType);
			targetList[i].AddState(tmpState);
		}
		
		targetList.Clear();
	}
}
