/*
 * Drives a pooled poison cloud that drifts along the hero lane from the user's current point. Once
 * per second, it adds a state of the skill's type to every villain in range. It is handed to the
 * destroy delegate when OBJECT_TIME has passed since SetInfo. SetInfo takes a snapshot of range,
 * times, damage share, attribute and state type. Update runs refresh, then movement, then the
 * lifetime check.
 */
using UnityEngine;

public class Poison : MonoBehaviour 
{
    const float _refreshDelay = 1f;
    float _range;
    float _objectTime;
    float _stateTime;
    float _refreshTime;
    float _startTime;
	float _value;
	int _attribute;
	int _line;
    int _curPoint;
    Vector3 _targetPoint;
    STATE_TYPE _stateType;
    ObjectDestroyDelegate _OnObjDestroy;
    
    public void Init(ObjectDestroyDelegate OnObjDestroy)
    {
        _OnObjDestroy = OnObjDestroy;
    }

    public void SetInfo(Unit user)
    {
        GetComponent<tk2dSpriteAnimator>().Play();
        _line = user.GetValue(BASE_VALUE_TYPE.LINE);

        var index = user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        var level = UserInfo.I.GetHeroInfo(index).skillLevel.Get();
        _range = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.RANGE, index, level);
        _objectTime = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.OBJECT_TIME, index, level);
        _stateTime = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.STATE_TIME, index, level);

        // The state value is the user's damage times the ABILITY percentage. For example, 200 at
        // 15 gives 30.
        _value = user.GetValue(UNIT_VALUE_TYPE.DAMAGE) * GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, index, level) / 100f;
        _attribute = user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        // The refresh time starts at the start time, so the first application waits a full second.
        _refreshTime = _startTime = GameTimeMgr.I.time;
		_curPoint = user.GetCurPoint();
        _targetPoint = PointManager.I.GetUnitPos(OBJECT_TYPE.HERO, _line, _curPoint);
        _stateType = (STATE_TYPE)GameInfo.I._skillInfo[index].stateType.Get();
    }

    void Update()
    {
        CheckRefresh();
        Move();
        ObjectLife();
    }

    void Move()
    {
        if (GetDistance() < 5f)
        {
            _curPoint++;
            // At the last point it returns without moving, so it stays put until its lifetime
            // ends.
            if (_curPoint >= PointManager.I.GetUnitPointCount())
                return;
            _targetPoint = PointManager.I.GetUnitPos(OBJECT_TYPE.HERO, _line, _curPoint);
        }
        // It drifts at 80 units per second of game time.
        transform.localPosition += GetMoveDirection() * 80f * GameTimeMgr.I.deltaTime;
        GameSetting.I.SetDepth(transform);
        transform.localPosition += new Vector3(0f, 0f, -1f);
    }

    Vector3 GetMoveDirection()
    {
        return (_targetPoint - transform.localPosition).normalized;
    }

    float GetDistance()
    {
        return (transform.localPosition - _targetPoint).magnitude;
    }

    void ObjectLife()
    {
        if (GameTimeMgr.I.time - _startTime >= _objectTime)
        {
            _OnObjDestroy(gameObject);
        }
    }

    void CheckRefresh()
    {
        if (GameTimeMgr.I.time - _refreshTime < _refreshDelay)
            return;
        _refreshTime = GameTimeMgr.I.time;

        System.Collections.Generic.List<Base> targetList = new System.Collections.Generic.List<Base>();
        // Villains are found within _range of the cloud's local position.
        TargetManager.I.AddTargetInRange(targetList, "Villain", transform.localPosition, _range);

        for (int i = 0; i < targetList.Count; ++i)
        {
            // Every target in range gets its own new State and effect on every tick, each lasting
            // the state time.
            State tmpState = new State();
            tmpState._type = _stateType;
            tmpState._value = _value;
            tmpState._attribute = _attribute;
            tmpState._duration = _stateTime;
            // The effect sits half the target's size height plus 10 above it.
            Vector3 pos = new Vector3(0, GameInfo.I.GetSizeHeight(targetList[i].GetValue(BASE_VALUE_TYPE.SIZE)) / 2f + 10f, 0f);
            tmpState._effect = EffectManager.I.ViewEffect(targetList[i], pos, _stateType.ToString().ToLower() + "_effect", _stateTime, _stateType);
            targetList[i].AddState(tmpState);
        }

        targetList.Clear();
    }
}
