/*
 * Runs a pooled projectile along the hero lane, starting at the user's current point and damaging
 * each villain it collides with. SetInfo takes a snapshot of the user's damage, line and point and
 * resets the pass count. Update then steers it point to point. When it goes past the last point,
 * it calls the destroy delegate stored by Init. Damage grows with every villain it has already
 * hit.
 */
using UnityEngine;

public class Anchor : MonoBehaviour 
{
	const float _refreshDelay = 1f;
    int _heroIndex;
	float _value;
    float _additionValue;
	int _attribute;
	int _line;
	int _curPoint;
    int _passCount;
    Vector3 _targetPoint;
	ObjectDestroyDelegate _OnObjDestroy;
	
	public void Init(ObjectDestroyDelegate OnObjDestroy)
	{
		_OnObjDestroy = OnObjDestroy;
	}
	
	public void SetInfo(Unit user)
	{
        _passCount = 0;

		GetComponent<tk2dSpriteAnimator>().Play();
		_line = user.GetValue(BASE_VALUE_TYPE.LINE);
        _heroIndex = user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        var level = UserInfo.I.GetHeroInfo(_heroIndex).skillLevel.Get();
		// The base hit is the user's damage times the ABILITY percentage. For example, 200 damage
		// at 40 gives 80.
		_value = user.GetValue(UNIT_VALUE_TYPE.DAMAGE) * GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, _heroIndex, level) / 100f;
        _additionValue = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ADDITION, _heroIndex, level);
		_attribute = user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
		_curPoint = user.GetCurPoint();
        _targetPoint = PointManager.I.GetUnitPos(OBJECT_TYPE.HERO, _line, _curPoint);

	}

	void Update()
	{
		Move();
	}

	void Move()
	{
		// Closer than 5 units counts as arriving, and the next lane point becomes the target.
		if(GetDistance() < 5f)
		{
			_curPoint++;
            // Past the final point, the delegate takes the object and the early return skips any
            // further movement.
            if(_curPoint >= PointManager.I.GetUnitPointCount())
			{
				_OnObjDestroy(gameObject);
				return;
			}
			_targetPoint = PointManager.I.GetUnitPos(OBJECT_TYPE.HERO, _line, _curPoint);		
		}
		
		// The speed is 400 units per second of game time, so it follows GameTimeMgr's delta rather
		// than Unity's.
		transform.localPosition += GetMoveDirection() * 400f * GameTimeMgr.I.deltaTime;	
		GameSetting.I.SetDepth(transform);
		// This -1 on z comes after the depth call, so it shifts whatever z that call leaves.
		transform.localPosition += new Vector3(0f, 0f, -1f);
		Vector3 pointDirection = transform.position - _targetPoint;
		// The angle of the vector from the target to the object is turned from radians to degrees
		// and set as the z rotation.
		transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(pointDirection.y, pointDirection.x) * 180 / Mathf.PI);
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
		if(col.gameObject.name.Contains("Villain"))
		{	
            // Each earlier hit adds ADDITION percent of the base. With _value 80, addition 25 and
            // two earlier passes, this gives 80 + 80*25/100*2 = 120.
            float damage = _value + _value * _additionValue / 100f * _passCount;
			col.gameObject.GetComponent<Base>().PerformDamage(damage, _attribute, null, ATTACK_TYPE.SKILL);
            ++_passCount;
		}
	}
}
