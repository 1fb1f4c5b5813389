/*
 * Moves projectiles from a shooter toward a target and applies damage on arrival. A MissileMove
 * strategy supplies the per-frame motion: straight at a fixed speed, accelerating, or an arc built
 * with Vector3.Slerp. BaseMissile holds the shooter, target, damage and delay set by Fire, and
 * waits out the delay on GameTimeMgr time. It then steers until within 10 units, hits one target
 * or splashes by tag, and hands its object back through the destroy callback. Missile chooses the
 * motion and sprite clip by shooter type. Init must run before a missile ends.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class MissileMove
{
    protected float _speed;

    public abstract void Move(Transform tr, Vector3 targetPos);
}

public class NormalMove : MissileMove
{
    public NormalMove() : base()
    {
        _speed = 400;
    }

    public override void Move(Transform tr, Vector3 targetPos)
    {
        Vector3 pos = tr.position;

        // Steps speed × deltaTime along the direction to the target, with z pinned at -4.
        pos += (targetPos - tr.position).normalized * GameTimeMgr.I.deltaTime * _speed;

        pos.z = -4;

        tr.position = pos;
        Vector3 dist = tr.transform.position - targetPos;
        // The angle is taken from the target toward the missile. A target straight to the right
        // gives dist (-1, 0), so the angle is 180 degrees.
        tr.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dist.y, dist.x) * 180 / Mathf.PI);
    }
}

public class SlerpMove : MissileMove
{
    Vector3 _startPos;
    float _dir;
    float _progress;

    public SlerpMove(Vector3 startPos, Vector3 targetPos, float dir) : base()
    {
        _startPos = startPos;
        // Speed is turned into progress per second: 300 / distance. A target 600 units away
        // completes the arc in about 2 seconds.
        _speed = 300 / (targetPos - _startPos).magnitude;
        _progress = 0;
        _dir = dir;
    }

    public override void Move(Transform tr, Vector3 targetPos)
    {
        _progress += GameTimeMgr.I.deltaTime * _speed;

        // The arc centre is the midpoint shifted 50 units along x by _dir, so slerping the offset
        // vectors bends the path. The centre is recomputed each frame from the current target
        // position.
        Vector3 center = (_startPos + targetPos) * 0.5f + new Vector3(50, 0, 0) * _dir;

        Vector3 relCenter = _startPos - center;
        Vector3 relTargetPos = targetPos - center;

        // Unity's Slerp clamps the fraction to [0, 1], so once progress passes 1 the missile stays
        // on the target, and the arrival check ends it.
        Vector3 pos = Vector3.Slerp(relCenter, relTargetPos, _progress);

        pos = pos + center;

        pos.z = -4;
        tr.position = pos;

        Vector3 dist = tr.transform.position - targetPos;
        tr.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dist.y, dist.x) * 180 / Mathf.PI);
    }
}

public class AcelatorMove : MissileMove
{
    public AcelatorMove() : base()
    {
        _speed = 0;
    }

    public override void Move(Transform tr, Vector3 targetPos)
    {
        // Speed rises by 10 on each call, so after 30 frames the missile moves at 300 units per
        // second.
        _speed += 10;
        Vector3 pos = tr.position;

        pos += (targetPos - tr.position).normalized * GameTimeMgr.I.deltaTime * _speed;

        pos.z = -4;

        tr.position = pos;
        Vector3 dist = tr.transform.position - targetPos;
        tr.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dist.y, dist.x) * 180 / Mathf.PI);
    }
}

public class BaseMissile : MonoBehaviour
{
    protected MissileMove _missileMove;
    protected ObjectDestroyDelegate _OnObjDestroy;
    protected Unit _user;
    protected Base _target;
    /// <summary>
    /// 0 means a single-target hit; any other value is the splash radius used by RangeAttack.
    /// </summary>
    protected float _range;

    protected bool _isFired;
    protected float _damage;
    protected float _curTime;
    /// <summary>
    /// Seconds of game time after Fire before the missile starts moving.
    /// </summary>
    protected float _delay;

    protected ATTACK_TYPE _attackType;

    public void Init(ObjectDestroyDelegate OnObjDestroy)
    {
        _OnObjDestroy = OnObjDestroy;
    }

    public virtual void Fire(float damage, Unit user, Base target, ATTACK_TYPE attackType, float delay = 0)
    {
        _delay = delay;
        _user = user;
        _target = target;
        _isFired = true;
        _damage = damage;
        _attackType = attackType;

        _curTime = GameTimeMgr.I.time;
    }

    protected float GetDistance()
    {
        return (transform.position - _target.transform.position).magnitude;
    }

    protected bool CheckUser()
    {
        // True when the shooter is dead. Its missile still lands but deals no damage.
        return _user.GetValue(BASE_VALUE_TYPE.HEALTH) == 0;
    }

    protected bool CheckTarget()
    {
        // True when the target is gone or has no health left.
        return _target == null || _target.GetValue(BASE_VALUE_TYPE.HEALTH) == 0;
    }
    
    protected void MissileDestroy()
    {
        _OnObjDestroy(this.gameObject);

        _user = null;
        _target = null;
        // Clearing these after the callback makes Update ignore the object until the next Fire.
        _missileMove = null;
        _isFired = false;
    }

    protected void Attack()
    {
        _target.PerformDamage(_damage, _user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE), _user, _attackType);
    }

    /// <summary>
    /// Splash damage around the target; which tags are hit depends on whether a hero-side or a chiz
    /// user fired. Any other user type damages nothing.
    /// </summary>
    protected void RangeAttack()
    {
        List<Base> targets = new List<Base>();

        if(_user.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)OBJECT_TYPE.HERO)
        {
            TargetManager.I.AddTargetInRange(targets, "Gate,Villain", _target.transform.position, _range);
        }
        else if(_user.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)OBJECT_TYPE.CHIZ)
        {
            TargetManager.I.AddTargetInRange(targets, "Tower,LandMark,Log,Hero", _target.transform.position, _range);
        }

        for (int i = 0; i < targets.Count; i++)
        {
            targets[i].PerformDamage(_damage,
                _user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE), 
                _user, _attackType);
        }

        targets.Clear();
    }

    protected virtual void SetTarget()
    {
    }

    public Base GetTarget()
    {
        return _target;
    }

    // Update is called once per frame
    void Update()
    {
        if(!_isFired)
        {
            return;
        }

        if(GameTimeMgr.I.time - _curTime < _delay)
        {
            return;
        }

        // SetTarget does nothing in the base class or in Missile. A dead target that is still
        // non-null is chased, and on arrival the missile is destroyed without dealing damage.
        if (CheckTarget())
        {
            SetTarget();
        }

        if (_target == null)
        {
            MissileDestroy();
            return;
        }

        if(_missileMove != null)
        {
            _missileMove.Move(transform, _target.transform.position);
        }

        // Arrival radius is 10 units, checked after this frame's move.
        if ((transform.position - _target.transform.position).magnitude < 10)
        {
            if (CheckTarget() == false && CheckUser() == false)
            {
                SfxAudio.I.Play(SFX_TYPE.HIT);
                if (_range == 0)
                {
                    Attack();
                }
                else
                {
                    RangeAttack();
                }
            }

            MissileDestroy();
        }
    }
}

public class Missile : BaseMissile
{
    public override void Fire(float damage, Unit user, Base target, ATTACK_TYPE attackType, float delay = 0)
    {
        base.Fire(damage, user, target, attackType, delay);

        // The splash radius comes from the shooter's damage-range stat, so a value of 0 makes the
        // hit single-target.
        _range = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE_RANGE);

        OBJECT_TYPE objType = (OBJECT_TYPE)user.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);

        if(objType == OBJECT_TYPE.LANDMARK)
        {
            float dir;
            // Bend direction depends on the target's quadrant relative to the landmark point (0,
            // 67), so the arc curves away on each side.
            if(target.transform.position.x > 0)
            {
                if(target.transform.position.y < 67)
                {
                    dir = -1;
                }
                else
                {
                    dir = 1;
                }
            }
            else
            {
                if (target.transform.position.y < 67)
                {
                    dir = 1;
                }
                else
                {
                    dir = -1;
                }
            }
            // Landmark shots always start their arc from the fixed point (0, 67), not the landmark's
            // transform.
            _missileMove = new SlerpMove(new Vector3(0, 67, -1), target.transform.position, dir);
        }
        else
        {
            _missileMove = new NormalMove();
        }
        // The missile starts at the shooter's position. For landmark shots the first SlerpMove
        // step places it near the arc's start point instead.
        transform.position = _user.transform.position;

        if (objType == OBJECT_TYPE.LANDMARK)
        {
            // The city is looked up by the user's stage index.
            CityInfo cityInfo = GameInfo.I._cityInfo[UserInfo.I._stage.Get()];
            // The landmark missile sprite is chosen by the current city type, other units by their
            // own name, each with "_missile" appended.
            GetComponent<tk2dSpriteAnimator>().Play(cityInfo.cityType.ToString().ToLower() + "_missile");
        }
        else
        {
            GetComponent<tk2dSpriteAnimator>().Play(user.GetName().ToLower() + "_missile");
        }
    }
}
