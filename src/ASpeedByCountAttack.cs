/*
 * Villain attack whose attacks speed up over consecutive attacks. Attack deals damage the same way
 * as the base attack and counts attacks up to 3. CheckAttack cuts the wait between attacks by
 * ABILITY% for each counted attack, then plays the attack animation, which calls Attack when it
 * ends.
 */
using UnityEngine;

// 공격하고 연속 공격시 점차 공격 속도 증가
public class ASpeedByCountAttack : VillainAttack
{
    private int attackCount = 0;

    protected override void Attack()
    {
        if (Check())
        {
            _target = null;
            return;
        }

        float range = _user.GetValue(UNIT_VALUE_TYPE.ATTACK_RANGE);
        float damageRange = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE_RANGE);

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

        attackCount++;
        if (attackCount > 3)
            attackCount = 3;
    }

    public override void CheckAttack()
    {
        if (Check())
        {
            _target = null;
            return;
        }

        float abilityRate = _user.GetValue(UNIT_VALUE_TYPE.ABILITY);
        float baseAttackSpeed = _user.GetValue(UNIT_VALUE_TYPE.ATTACK_SPEED);
        // Example: ATTACK_SPEED 2, ABILITY 10, counter 3 gives 2 - 2 × 0.1 × 3 = 1.4 seconds
        // between attacks.
        float attackSpeed = baseAttackSpeed - baseAttackSpeed * (abilityRate / 100) * attackCount;

        // SNOW lengthens the interval by its value as a fraction; a value of 0.5 multiplies it by
        // 1.5.
        if (_state.CheckState(STATE_TYPE.SNOW))
            attackSpeed *= 1 + _state.GetState(STATE_TYPE.SNOW)._value;

        // While the interval has not passed, no attack starts, and a unit still in its move motion
        // is switched to idle.
        if (GameTimeMgr.I.time - _curAttackTime <= attackSpeed)
        {
            if (_view.GetMotion() == MOTION_TYPE.MOVE)
                _view.PlayAnimation(MOTION_TYPE.IDLE, null);
            return;
        }

        SetDirection();
        // The time is stamped when the animation starts, not when the hit lands, so the interval
        // runs from the start of the swing.
        _curAttackTime = GameTimeMgr.I.time;
        _view.PlayAnimation(MOTION_TYPE.ATTACK, Attack);
    }
}
