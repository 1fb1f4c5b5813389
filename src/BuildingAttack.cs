/*
 * Attack behavior that looks only for Tower or LandMark objects. FindTarget keeps the current
 * target while there is one; otherwise it asks the target manager for one within attack range on
 * the user's line.
 */
using UnityEngine;

public class BuildingAttack : AttackBehavior
{
    protected override void SetEnemyName()
    {
        _buildingName = "Tower,LandMark";
    }

    public override void FindTarget()
    {
        if (_target != null)
            return;

        _target = TargetManager.I.GetTargetInRange(_buildingName, _user.transform.position, GetAttackRange(), _user.GetValue(BASE_VALUE_TYPE.LINE));       
    }
}
