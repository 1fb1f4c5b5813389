/*
 * Hero damage handling. The hero first turns to the attacker if it has no target or is aimed at a
 * CHIZ. An active SHIELD reflects a share of the damage back, and an active HEAL turns a share
 * into healing. Each of these uses up a charge and cancels the hit; only when neither applies does
 * BaseDamage take health.
 */
using UnityEngine;

public class HeroDamage : BaseDamage
{
    public Unit _unit;
    public HeroDamage(Unit unit)
    {
        _unit = unit;
    }

    public override void Damage(float damage, int attribute, Unit attacker, ATTACK_TYPE attackType)
    {
        Base target = _unit.GetTarget();
        bool isCancel = false;

        // Retargeting needs a real attacker, so damage with a null attacker, such as trap or
        // reflected damage, never pulls the hero's aim.
        if (attacker != null)
        {
            if (target == null || target.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)OBJECT_TYPE.CHIZ)
                _unit.SetTarget(attacker);
        }

        // 실드 걸린 상태이면
        if(_state.CheckState(STATE_TYPE.SHIELD))
        {
            State shield = _state.GetState(STATE_TYPE.SHIELD);
            // 보호 횟수 마이너스
            shield._count--;
            if (attacker != null)
            {
                // 공격자가 있으면 해당 공격력 m% 만큼 공격
                float shieldDamage = damage * shield._value / 100;
                // Example: 200 damage with a shield value of 30 reflects 60, using the attacker's
                // own attribute and a null attacker, so the reflected hit does not reflect again.
                attacker.PerformDamage(shieldDamage, attacker.GetValue(BASE_VALUE_TYPE.ATTRIBUTE), null, ATTACK_TYPE.SKILL);
            }
            isCancel = true;
        }

        if (_state.CheckState(STATE_TYPE.HEAL))
        {
            State heal = _state.GetState(STATE_TYPE.HEAL);
            // 보호 횟수 마이너스
            heal._count--;
            if (attacker != null)
            {
                // The heal state only heals when there is an attacker, yet it still uses a charge
                // and cancels the hit even without one.
                float healDamage = damage * heal._value / 100;
                _unit.PerformHeal(healDamage);
            }
            isCancel = true;
        }

        // SHIELD and HEAL can both be active and both use a charge on the same hit.
        if (!isCancel)
            base.Damage(damage, attribute, attacker, attackType);
    }
    protected override void SetDestroy()
    {
        SfxAudio.I.Play(21);
        base.SetDestroy();
    }
}
