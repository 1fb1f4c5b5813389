/*
 * Landmark attack that hits Villains from a fixed point. CheckAttack fires Attack directly once
 * the interval passes, with no animation, and Attack always fires a missile.
 */
using UnityEngine;

public class LandMarkAttack : AttackBehavior
{
    protected override void SetEnemyName()
    {
        _enemyName = "Villain";
    }

    protected override void Attack()
    {
        // A cancelled attack or a target out of range drops the target, so FindTarget picks a new
        // one.
        if (AttackCancel() || CheckRangeOut())
        {
            _target = null;
            return;
        }

        WeaponAttack();
    }

    public override void CheckAttack()
    {
        if (AttackCancel() || CheckRangeOut())
        {
            _target = null;
            return;
        }

        float attackSpeed = _user.GetValue(UNIT_VALUE_TYPE.ATTACK_SPEED);

        if (GameTimeMgr.I.time - _curAttackTime <= attackSpeed)
        {
            return;
        }

        _curAttackTime = GameTimeMgr.I.time;
        Attack();
    }

    /// <summary>
    /// Fixed origin for the target search, used instead of the landmark's transform.
    /// </summary>
    Vector3 pos = new Vector3(0, 67, -1);
    public override void FindTarget()
    {
        // Searches again on every call and replaces any current target.
        _target = TargetManager.I.GetTarget(_enemyName, pos, GetAttackRange());
    }
}
