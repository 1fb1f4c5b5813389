/*
 * Building attack whose damage grows over consecutive attacks. Attack picks one of three forms
 * from ATTACK_RANGE and DAMAGE_RANGE: a direct single hit, a direct area hit, or a missile. It
 * then raises a counter that stops at 3. Each form computes damage as base plus base × ABILITY% ×
 * counter, so the bonus comes from the attacks made before this one.
 */
using UnityEngine;
using System.Collections.Generic;

// 공격하고 연속 공격시 점차 공격력 증가
public class ADamageByCountAttack : BuildingAttack
{
    /// <summary>
    /// Count of attacks made so far, held at 3 or below; nothing in this class resets it.
    /// </summary>
    private int attackCount = 0;

    protected override void Attack()
    {
        // When Check() returns true, the target is dropped and neither an attack nor a counter
        // increase happens.
        if (Check())
        {
            _target = null;
            return;
        }

        float range = _user.GetValue(UNIT_VALUE_TYPE.ATTACK_RANGE);
        float damageRange = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE_RANGE);

        // An ATTACK_RANGE of exactly 1 means a direct hit with the magic sound; any other value
        // fires a missile instead.
        if (range == 1)
        {
            SfxAudio.I.Play(SFX_TYPE.ATTACK_MAGIC);
            if (damageRange == 0)
                SingleAttack();
            else
                RangeAttack();
        }
        else
            WeaponAttack();

        // The counter rises only after the hit, so the first attack uses 0 and deals plain base
        // damage.
        attackCount++;
        if (attackCount > 3)
            attackCount = 3;
    }

    protected override void SingleAttack()
    {
        float baseDamage = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE);
        // Example: base 100, ABILITY 20, counter 2 gives 100 + 100 × 20 / 100 × 2 = 140; with the
        // counter capped at 3, the most is 160.
        float damage = baseDamage + baseDamage * _user.GetValue(UNIT_VALUE_TYPE.ABILITY) / 100.0f * (attackCount);

        _target.PerformDamage(damage, _user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE), _user, _attackType);
    }

    protected override void RangeAttack()
    {
        int attribute = _user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        float damageRange = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE_RANGE);
        List<Base> targetList = new List<Base>();
        // Every object in DAMAGE_RANGE around the target's position on the user's line gets the
        // same damage, so the bonus applies to each.
        TargetManager.I.AddTargetInRange(targetList, _buildingName + "," + _enemyName, _target.transform.position, damageRange, _user.GetValue(BASE_VALUE_TYPE.LINE));

        float baseDamage = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE);
        float damage = baseDamage + baseDamage * _user.GetValue(UNIT_VALUE_TYPE.ABILITY) / 100.0f * (attackCount);

        for (int i = 0; i < targetList.Count; i++)
            targetList[i].PerformDamage(damage, attribute, _user, _attackType);

        targetList.Clear();
    }

    protected override void WeaponAttack()
    {
        SfxAudio.I.Play(SFX_TYPE.ATTACK_ARROW);
        float baseDamage = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE);
        float damage = baseDamage + baseDamage * _user.GetValue(UNIT_VALUE_TYPE.ABILITY) / 100.0f * (attackCount);

        EffectManager.I.SetMissile(damage, _user, _target, _attackType);
    }
}
