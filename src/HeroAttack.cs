/*
 * Hero targeting: enemies named "Villain" come first, and a gate is the fallback.
 */
using UnityEngine;

public class HeroAttack : AttackBehavior
{
    protected override void SetEnemyName()
    {
        _buildingName = "Gate";
        _enemyName = "Villain";
    }

    public override void FindTarget()
    {
        // A search runs only with no target or a gate target, so an enemy target is never swapped
        // for another one here.
        if (_target == null || _target != null && _target.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)OBJECT_TYPE.GATE)
        {
            _target = TargetManager.I.GetTargetInRange(_enemyName, _user.transform.position, GetAttackRange(), _user.GetValue(BASE_VALUE_TYPE.LINE));

            // An enemy that is off-line or out of range after the range search is discarded, and
            // the gate search then runs instead.
            if (Check())
            {
                _target = null;
            }

            if (_target == null)
            {
                _target = TargetManager.I.GetTargetInRange(_buildingName, _user.transform.position, GetAttackRange(), _user.GetValue(BASE_VALUE_TYPE.LINE));
            }
        }
    }
}
