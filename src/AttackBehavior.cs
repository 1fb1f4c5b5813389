/*
 * Runs a unit's attack cycle. SetController binds the view, the state and the attacking unit, and
 * a subclass's SetEnemyName supplies the names used for area searches. CheckAttack is polled by
 * the AI: it drops a target that is gone, on another line or out of range; it waits out the
 * cooldown; then it faces the target and starts the attack animation. Attack runs as that
 * animation's callback, rechecks the target, and deals magic, area or missile damage.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AttackBehavior
{
    protected Unit _user;
    protected Base _target;
    protected ViewController _view;
    protected StateController _state;

    protected float _curAttackTime;
    protected string _buildingName;
    protected string _enemyName;
    protected ATTACK_TYPE _attackType;

    public void SetController(ViewController view, StateController state, Unit user)
    {
        _view = view;
        _state = state;
        _user = user;
        // Starting at -10 lets the first CheckAttack pass the cooldown at once unless the cooldown
        // is longer than ten seconds.
        _curAttackTime = -10f;

        string name = _user.GetName();

        // Users whose value name is "Log" or "Tower" deal SKILL-type damage, and every other user
        // deals NORMAL damage.
        if (name == "Log" || name == "Tower")
        {
            _attackType = ATTACK_TYPE.SKILL;
        }
        else
        {
            _attackType = ATTACK_TYPE.NORMAL;
        }

        SetEnemyName();
    }

    protected virtual void SetEnemyName()
    {
        
    }

    protected virtual void Attack()
    {
        // The target can die or move while the attack animation plays, so the same checks as in
        // CheckAttack run again before any damage.
        if (Check())
        {
            _target = null;
            return;
        }

        float attackRange, damageRange;
        attackRange = _user.GetValue(UNIT_VALUE_TYPE.ATTACK_RANGE);
        damageRange = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE_RANGE);

        // An attack-range multiplier of exactly 1 takes the magic path, with direct or area
        // damage. Any other value fires a missile through EffectManager.
        if (attackRange == 1f)
        {
            SfxAudio.I.Play(SFX_TYPE.ATTACK_MAGIC);

            if (damageRange == 0)
            {
                SingleAttack();
            }
            else
            {
                RangeAttack();
            }
        }
        else
        {
            WeaponAttack();
        }
    }

    public virtual void CheckAttack()
    {
        if (Check())
        {
            _target = null;
            return;
        }

        float attackSpeed = _user.GetValue(UNIT_VALUE_TYPE.ATTACK_SPEED);

        // Snow lengthens the cooldown. For example, attack speed 1 with a snow value of 0.5 gives
        // 1.5 seconds between attacks.
        if (_state.CheckState(STATE_TYPE.SNOW))
        {
            attackSpeed *= (1f + _state.GetState(STATE_TYPE.SNOW)._value);
        }

        // ATTACK_SPEED acts as a cooldown in seconds of game time. While it runs, a unit still
        // showing its move motion is switched to idle.
        if (GameTimeMgr.I.time - _curAttackTime <= attackSpeed)
        {
            if (_view.GetMotion() == MOTION_TYPE.MOVE)
            {
                _view.PlayAnimation(MOTION_TYPE.IDLE);
            }
            return;
        }

        SetDirection();
        _curAttackTime = GameTimeMgr.I.time;

        // Attack runs as the animation callback, so the damage lands at the end of the attack
        // motion and not now.
        _view.PlayAnimation(MOTION_TYPE.ATTACK, Attack);
    }

    protected void SetDirection()
    {
        if (_target.transform.position.x > _user.transform.position.x)
        {
            _view.SetDirection(1);
        }
        else
        {
            _view.SetDirection(-1);
        }
    }

    public virtual void FindTarget()
    {
    }

    public void SetTarget(Base target)
    {
        _target = target;
    }

    public Base GetTarget()
    {
        return _target;
    }

    protected bool Check()
    {
        // AttackCancel goes first so that a null target is caught before CheckRangeOut reads
        // _target.
        return AttackCancel() || CheckTargetLine() || CheckRangeOut();
    }

    protected bool AttackCancel()
    {
        return _target == null || _target.GetValue(BASE_VALUE_TYPE.HEALTH) == 0 || _user.GetValue(BASE_VALUE_TYPE.HEALTH) == 0;
    }

    protected bool CheckRangeOut()
    {
        OBJECT_TYPE objectType = (OBJECT_TYPE)_target.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);

        if (objectType == OBJECT_TYPE.GATE)
            return false;

        if (objectType == OBJECT_TYPE.LANDMARK)
        {
            // For a landmark, distance is taken from the fixed point (0, 67, -1) less 100. For
            // example, a user at (0, 267, -1) is 200 - 100 = 100 away, so a range of 100 or less
            // counts as out of range.
            if (GetAttackRange() <= (_user.transform.position - new Vector3(0f, 67f, -1f)).magnitude - 100f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (GetAttackRange() <= GetDistance())
        {
            return true;
        }

        return false;
    }

    protected bool CheckTargetLine()
    {
        if (_target == null) return true;

        int targetLine = _target.GetValue(BASE_VALUE_TYPE.LINE);

        // A negative target line means the target can be hit from any line.
        if (targetLine < 0)
            return false;

        if (_user.GetValue(BASE_VALUE_TYPE.LINE) != targetLine)
        {
            return true;
        }

        return false;
    }

    protected float GetDistance()
    {
        // The 20 subtracted lets the edges of the two units meet before their centres do, so a
        // range of 80 reaches a target whose centre is 100 away.
        return (_user.transform.position - _target.transform.position).magnitude - 20f;
    }

    protected float GetAttackRange()
    {
        // The global base range is scaled by the unit's multiplier. For example, a base of 100
        // times 1.5 gives 150.
        return GameInfo.I._baseValueInfo.attackRange.Get() * _user.GetValue(UNIT_VALUE_TYPE.ATTACK_RANGE);
    }

    protected virtual void SingleAttack()
    {
        _target.PerformDamage(_user.GetValue(UNIT_VALUE_TYPE.DAMAGE), _user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE), _user, _attackType);
    }

    protected virtual void RangeAttack()
    {
        int attribute = _user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        float radius = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE_RANGE);

        List<Base> targetList = new List<Base>();
        // The filter joins the building and enemy names with a comma (for a hero, "Gate,Villain").
        // It gathers every match on the user's line within DAMAGE_RANGE of the target's position,
        // and each match takes full damage.
        TargetManager.I.AddTargetInRange(targetList, _buildingName + "," + _enemyName, _target.transform.position, radius, _user.GetValue(BASE_VALUE_TYPE.LINE));

        int count = targetList.Count;

        for (int i = 0; i < count; i++)
        {
            targetList[i].PerformDamage(_user.GetValue(UNIT_VALUE_TYPE.DAMAGE), attribute, _user, _attackType);
        }

        targetList.Clear();
    }

    protected virtual void WeaponAttack()
    {
        SfxAudio.I.Play(SFX_TYPE.ATTACK_ARROW);
        EffectManager.I.SetMissile(_user.GetValue(UNIT_VALUE_TYPE.DAMAGE), _user, _target, _attackType);
    }
    
}
