/*
 * Acts as a stationary hero-side unit with UnMovable, hero damage and attack behaviour and
 * TowerAI. It heals once per second while a HEAL state is on and loses a fixed amount of health
 * each second of game time.
 */
using UnityEngine;

public class Tower : Unit 
{
    float _curTime;
    float _selfDamage;
    float _healTime;

    protected override void SetView()
    {
        _view = GetComponent<UnitView>();
    }

    protected override void SetDamageBehavior()
    {
        _damageBehavior = new HeroDamage(this);
        SetSelfDamage();
    }

    protected override void SetMoveBehavior()
    {
        _moveBehavior = new UnMovable();
        _moveBehavior.SetTrasform(transform);
        GameSetting.I.SetDepth(transform);
    }

    protected override void SetAttackBehavior()
    {
        _attackBehavior = new HeroAttack();
        base.SetAttackBehavior();
    }

    protected override void SetAIBehavior()
    {
        _aiBehavior = new TowerAI();
        base.SetAIBehavior();
    }

    protected override void OnFrame()
    {
        if (_state.CheckState(STATE_TYPE.HEAL))
        {
            State tmpState = _state.GetState(STATE_TYPE.HEAL);

            if (GameTimeMgr.I.time - _healTime >= 1f)
            {
                _healTime = GameTimeMgr.I.time;
                int maxHealth = _value.GetValue(BASE_VALUE_TYPE.MAX_HEALTH);
                // For example, max 800, value 25 and duration 5 give 40 per tick.
                float healPoint = maxHealth * tmpState._value / 100f / tmpState._duration;
                PerformHeal(healPoint);
            }
        }

        // Self-damage ticks once per second, with the first when game time reaches one second.
        if (GameTimeMgr.I.time - _curTime >= 1f)
        {
            _curTime = GameTimeMgr.I.time;
            SetDamage(_selfDamage);
        }
    }

    void SetSelfDamage()
    {
        int index = _value.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        float maxHealth = _value.GetValue(BASE_VALUE_TYPE.MAX_HEALTH);
        var level = UserInfo.I.GetHeroInfo(index).skillLevel.Get();
        // Here the ABILITY value is the divisor. For example, max 800 over 20 gives 40 per second,
        // about twenty seconds of life with no heals.
        _selfDamage = maxHealth / GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, index, level);
    }
}
