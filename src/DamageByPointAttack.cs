/*
 * Villain attack whose damage grows with the user's progress along its path. All three attack
 * forms compute damage as base plus base × ABILITY% × (GetCurPoint() - 1).
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageByPointAttack : VillainAttack
{
    protected override void SingleAttack()
    {
        float baseDamage = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE);
        // Example: base 50, ABILITY 20, point 4 gives 50 + 50 × 0.2 × 3 = 80; at point 1 there is
        // no bonus.
        float damage = baseDamage + baseDamage * _user.GetValue(UNIT_VALUE_TYPE.ABILITY) / 100.0f * (_user.GetCurPoint() - 1);

        _target.PerformDamage(damage, _user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE), _user, _attackType);
    }

    protected override void RangeAttack()
    {
        int attribute = _user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        float damageRange = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE_RANGE);
        List<Base> targetList = new List<Base>();
        // Every object in DAMAGE_RANGE around the target on the user's line takes the same
        // point-scaled damage.
        TargetManager.I.AddTargetInRange(targetList, _buildingName + "," + _enemyName, _target.transform.position, damageRange, _user.GetValue(BASE_VALUE_TYPE.LINE));

        float baseDamage = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE);
        float damage = baseDamage + baseDamage * _user.GetValue(UNIT_VALUE_TYPE.ABILITY) / 100.0f * (_user.GetCurPoint() - 1);

        for (int i = 0; i < targetList.Count; i++)
            targetList[i].PerformDamage(damage, attribute, _user, _attackType);

        targetList.Clear();
    }

    protected override void WeaponAttack()
    {
        SfxAudio.I.Play(SFX_TYPE.ATTACK_ARROW);
        float baseDamage = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE);
        // The missile carries the damage computed here when it is fired, not at impact.
        float damage = baseDamage + baseDamage * _user.GetValue(UNIT_VALUE_TYPE.ABILITY) / 100.0f * (_user.GetCurPoint() - 1);

        EffectManager.I.SetMissile(damage, _user, _target, _attackType);
    }
}
