/*
 * Villain attack that prefers Tower or LandMark objects in range and falls back to Log or Hero
 * objects, always on the user's line.
 */
using UnityEngine;

public class VillainAttack : AttackBehavior
{
    protected override void SetEnemyName()
    {
        _buildingName = "Tower,LandMark";
        _enemyName = "Log,Hero";
    }

    public override void FindTarget()
    {
        // Keeps the current target until something else clears it, so a building can only win over
        // a unit at the next search.
        if (_target != null)
            return;

        // Buildings are searched first; units are considered only when no building is in range.
        _target = TargetManager.I.GetTargetInRange(_buildingName, _user.transform.position, GetAttackRange(), _user.GetValue(BASE_VALUE_TYPE.LINE));
        if (_target == null)
            _target = TargetManager.I.GetTargetInRange(_enemyName, _user.transform.position, GetAttackRange(), _user.GetValue(BASE_VALUE_TYPE.LINE));        
    }
}
