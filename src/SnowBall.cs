/*
 * Runs a pooled snowball that rolls along the hero lane from the user's current point. It collects
 * each villain it touches and carries them at its own position. Past the last lane point, it
 * releases them: each is reset, damaged and given a state of the skill's type. Then the ball goes
 * to the destroy delegate. _targetList holds the carried units and is cleared in SetInfo and after
 * the release.
 */
using UnityEngine;

public class SnowBall : MonoBehaviour 
{
    const float _refreshDelay = 1f;
    Unit _user;
    float _damage;
    int _attribute;
    float _value;
    float _stateTime;
    int _line;
    int _curPoint;
    Vector3 _targetPoint;
	ObjectDestroyDelegate _OnObjDestroy;
    System.Collections.Generic.List<Unit> _targetList = new System.Collections.Generic.List<Unit>();
    STATE_TYPE _stateType;

    public void Init(ObjectDestroyDelegate OnObjDestroy)
    {
        _OnObjDestroy = OnObjDestroy;
    }

    public void SetInfo(Unit user)
    {
        _user = user;
        // The pool reuses objects, so units from an earlier roll are dropped here.
        _targetList.Clear();

        GetComponent<tk2dSpriteAnimator>().Play();
        _line = user.GetValue(BASE_VALUE_TYPE.LINE);

        var index = user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        var level = UserInfo.I.GetHeroInfo(index).skillLevel.Get();
        _attribute = user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        // ADDITION is stored as a fraction for the state value, so 30 becomes 0.3.
        _value = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ADDITION, index, level) / 100f;
        // Damage scales with the user's max health, not its damage. For example, 1000 at 20
        // percent gives 200.
        _damage = user.GetValue(BASE_VALUE_TYPE.MAX_HEALTH) * GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, index, level) / 100f;
        _stateTime = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.STATE_TIME, index, level);
        _curPoint = user.GetCurPoint();
        _targetPoint = PointManager.I.GetUnitPos(OBJECT_TYPE.HERO, _line, _curPoint);
        _stateType = (STATE_TYPE)GameInfo.I._skillInfo[index].stateType.Get();
    }

    void Update()
    {
        Move();
    }

    void Move()
    {
        if (GetDistance() < 5f)
        {
            _curPoint++;
            if (_curPoint >= PointManager.I.GetUnitPointCount())
            {
                // The carried units are moved to the ball one last time before they are released.
                SetTargetPos();
                SetState();
                _OnObjDestroy(gameObject);
                return;
            }
            _targetPoint = PointManager.I.GetUnitPos(OBJECT_TYPE.HERO, _line, _curPoint);
        }

        // It rolls at 200 units per second of game time.
        transform.localPosition += GetMoveDirection() * 200f * GameTimeMgr.I.deltaTime;
		GameSetting.I.SetDepth(transform);
		
		transform.localPosition += new Vector3(0f, 0f, -1f);
		Vector3 pointDirection = transform.position - _targetPoint;
		transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(pointDirection.y, pointDirection.x) * 180 / Mathf.PI);

        // The carried units move with the ball on every frame.
        SetTargetPos();
    }

    void SetTargetPos()
    {
        for (int i = 0; i < _targetList.Count; ++i)
        {
            // Units sit at the ball's local position with z one higher.
            _targetList[i].transform.localPosition = transform.localPosition + new Vector3(0f, 0f, 1f);
        }
    }

    void SetState()
    {
        for (int i = 0; i < _targetList.Count; ++i)
        {
            _targetList[i].ResetCurPoint();
            State tmpState = new State();
            tmpState._type = _stateType;
            tmpState._value = _value;
            tmpState._duration = _stateTime;
            Vector3 pos = new Vector3(0, GameInfo.I.GetSizeHeight(_targetList[i].GetValue(BASE_VALUE_TYPE.SIZE)) / 2f + 10f, 0f);
            tmpState._effect = EffectManager.I.ViewEffect(_targetList[i], pos, _stateType.ToString().ToLower() + "_effect", _stateTime, _stateType);
            // Damage is applied before the state is added, and both go to each carried unit.
            _targetList[i].PerformDamage(_damage, _attribute, _user, ATTACK_TYPE.SKILL);
            _targetList[i].AddState(tmpState);
        }
        // Clearing the list means no unit is released twice.
        _targetList.Clear();
    }

    Vector3 GetMoveDirection()
	{
		return (_targetPoint - transform.localPosition).normalized;
	}
	
	float GetDistance()
	{
		return (transform.localPosition - _targetPoint).magnitude;
	}

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name.Contains("Villain"))
        {
            Unit unit = col.gameObject.GetComponent<Unit>();
            // A villain touched twice is listed once, so it is damaged once.
            if (!_targetList.Contains(unit))
                _targetList.Add(unit);
        }
    }
}
