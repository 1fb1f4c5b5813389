/*
 * Default damage handling. Incoming damage is scaled by a random attribute multiplier and shown,
 * part of it heals a vampire attacker, and it can chain trap damage to nearby trapped Villains.
 * The result is then taken from health through SetDamage. At zero health the destroy sequence
 * runs, which subclasses extend with sounds and gold.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseDamage : DamageBehavior
{
    public override void Damage(float damage, int attribute, Unit attacker, ATTACK_TYPE attackType)
    {
        // A target already at zero health ignores further hits, so the destroy sequence cannot
        // start twice.
        if (_value.GetValue(BASE_VALUE_TYPE.HEALTH) == 0)
            return;

        float rate = GetAttributDamage(attribute);
        OBJECT_TYPE type = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
        // 공격 속성 데미지가 1보다 크고 건물이 때리는 방식이면
        if (rate > 1)
            if (type == OBJECT_TYPE.GATE || type == OBJECT_TYPE.CHIZ)
                //공격 속성 더하기
                    rate += GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_ATTRIBUTE_DAMAGE) / 100f;

        // Example: damage 100, attribute rate 1.5, and a GATE or CHIZ target with weapon ability
        // 20 gives a rate of 1.7 and 170 damage.
        float resultDamage = damage * rate;

        // The damage number is shown as normal, decreased or increased, depending on whether the
        // rate is equal to, below or above 1.
        _view.ViewDamage(resultDamage, attribute, GetDamageType(rate));

        if (attacker != null && attacker.CheckState(STATE_TYPE.VAMPIRE))
        {
            State vampire = attacker.GetState(STATE_TYPE.VAMPIRE);
            float healValue;
            // Melee attackers heal by the state's _value percent and ranged ones by
            // _additionValue; for example, 200 damage at 10 heals 20.
            if(attacker.GetValue(UNIT_VALUE_TYPE.ATTACK_RANGE) == 1)
                healValue = (resultDamage * vampire._value / 100f);
            else
                healValue = (resultDamage * vampire._additionValue / 100f);

            attacker.PerformHeal(healValue);            
        }

        // Trap damage is passed on with a null attacker, so targets that use this check do not
        // trigger their own trap in turn.
        if (_state.CheckState(STATE_TYPE.TRAP) && attacker != null)
        {
            List<Base> targetList = new List<Base>();
            TargetManager.I.AddTargetInRange(targetList, "Villain", _view.transform.position, 50, _value.GetValue(BASE_VALUE_TYPE.LINE));
            // The trap percentage comes from the bounty hunter skill at the player's current skill
            // level for that hero.
            float value = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, (int)HERO_TYPE.BOUNTYHUNTER, UserInfo.I.GetHeroInfo((int)HERO_TYPE.BOUNTYHUNTER).skillLevel.Get());
            float trapDamage = resultDamage * value / 100;
            for (int i = 0; i < targetList.Count; i++)
                if (targetList[i].CheckState(STATE_TYPE.TRAP))
                    targetList[i].PerformDamage(trapDamage, (int)ATTRIBUTE_TYPE.ELECTRIC, null, ATTACK_TYPE.SKILL);

            targetList.Clear();
        }
        _view.ViewEffect("attack_effect_" + ((ATTRIBUTE_TYPE)attribute).ToString().ToLower());
        SetDamage(resultDamage);
    }

    public override void SetDamage(float damage)
    {
        // SetValue receives the damage amount to take off health; Heal passes a negative amount
        // through the same call.
        _value.SetValue(BASE_VALUE_TYPE.HEALTH, (int)damage);

        if (_value.GetValue(BASE_VALUE_TYPE.HEALTH) == 0)
            SetDestroy();
        else
        {
            _view.PlayAnimation(MOTION_TYPE.HIT, null);
            SetHpView();
        }
    }

    protected DAMAGE_TYPE GetDamageType(float rate)
    {
        if (rate == 1)
            return DAMAGE_TYPE.NORMAL;
        else if (rate < 1)
            return DAMAGE_TYPE.DECREASE;
        else
            return DAMAGE_TYPE.INCREASE;
    }

    protected float GetAttributDamage(int attribute)
    {
        // Random.Range(0, 100) gives 0..99, so an attributeProb of 30 applies the attribute table
        // about 30% of the time; otherwise the rate is 1.
        if (Random.Range(0, 100) >= GameInfo.I._baseValueInfo.attributeProb.Get())
            return 1;

        int baseAttribute = _value.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        // A negative attribute on either side means none. A table rate is a percentage added to
        // 100: 50 gives 1.5 and -25 gives 0.75.
        if (baseAttribute >= 0 && attribute >= 0)
            return (100f + GameInfo.I._attributeInfo[attribute].rate[baseAttribute]) / 100f;
        else
            return 1;
    }
    /// <summary>
    /// Returns 3 when size is 2 and the object is a GATE or LANDMARK; in every other case it
    /// returns 1.
    /// </summary>
    float GetSizeDamage(int size)
    {
        OBJECT_TYPE type = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
        if (type == OBJECT_TYPE.GATE || type == OBJECT_TYPE.LANDMARK)
        {
            if (size == 2)
                return 3;
        }

        return 1;
    }

    protected virtual void SetDestroy()
    {
        // The collider is turned off before the destroy animation starts, and _OnDie runs as that
        // animation's completion callback.
        _view.GetComponent<BoxCollider>().enabled = false;
        _view.PlayAnimation(MOTION_TYPE.DESTROY, _OnDie);
        _view.HideHpBar();

    }

    public override void Heal(float value)
    {
        if (_value.GetValue(BASE_VALUE_TYPE.HEALTH) == 0)
            return;
        _value.SetValue(BASE_VALUE_TYPE.HEALTH, (int)(-value));
        SetHpView();
    }

    protected void SetHpView()
    {
        // Health is cast to float before the division; for example, 30 / 120 gives a gauge of
        // 0.25.
        float rate = (float)_value.GetValue(BASE_VALUE_TYPE.HEALTH) / _value.GetValue(BASE_VALUE_TYPE.MAX_HEALTH);
        _view.SetHPGauge(rate);
    }
}
