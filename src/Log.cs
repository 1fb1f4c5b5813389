/*
 * Acts as a hero-side unit that moves with LogMove, uses hero damage and attack behaviour and
 * HeroAI. It loses a fixed amount of health every second of game time, so it runs out after a
 * skill-defined time. While a HEAL state is on, it heals once per second. When it dies, it damages
 * gates and villains near it in its line.
 */
using UnityEngine;

public class Log : Unit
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
        // The per-second self-damage is worked out here, from the values the unit holds when its
        // damage behaviour is set.
        SetSelfDamage();
    }

    protected override void SetMoveBehavior()
    {
        _moveBehavior = new LogMove();
        _moveBehavior.SetController(_view, _value, _state);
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
        _aiBehavior = new HeroAI();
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
                // For example, max health 1000, state value 30 and duration 3 give 1000*30/100/3 =
                // 100 per tick, or 30 percent over the state.
                float healPoint = maxHealth * tmpState._value / 100f / tmpState._duration;
                PerformHeal(healPoint);
            }
        }

        // _curTime starts at 0, so the first self-damage tick comes once game time reaches one
        // second.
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
        // OBJECT_TIME is the divisor. For example, 600 max health over 10 gives 60 per second,
        // which empties it after about ten ticks if it gets no heals.
        _selfDamage = maxHealth / GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.OBJECT_TIME, index, level);
    }

    protected override void OnDie()
    {
        base.OnDie();

        int attribute = GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        System.Collections.Generic.List<Base> targetList = new System.Collections.Generic.List<Base>();
        // The search covers 100 units around its world position, limited to its own line.
        TargetManager.I.AddTargetInRange(targetList, "Gate,Villain", transform.position, 100f, GetValue(BASE_VALUE_TYPE.LINE));

        int index = _value.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        var level = UserInfo.I.GetHeroInfo(index).skillLevel.Get();
        // The death blast is the unit's damage times ADDITION percent.
        float damage = _value.GetValue(UNIT_VALUE_TYPE.DAMAGE) * GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ADDITION, index, level) / 100f;

        for (int i = 0; i < targetList.Count; ++i)
        {
            targetList[i].PerformDamage(damage, attribute, this, ATTACK_TYPE.SKILL);
        }

        targetList.Clear();
    }
}
