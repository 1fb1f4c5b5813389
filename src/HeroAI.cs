/*
 * Hero AI: it also searches again while its target is a gate, so a nearby enemy can replace the
 * gate. It attacks whenever a target exists and walks otherwise, whatever its state.
 */
using UnityEngine;

public class HeroAI : AIBehavior
{
    public override void AI()
    {
        if (_attackBehavior.GetTarget() == null || (_attackBehavior.GetTarget().GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)OBJECT_TYPE.GATE) )
        {
            if (GameTimeMgr.I.time - _findTargetTime >= _findTargetDelay)
            {
                _findTargetTime = GameTimeMgr.I.time;
                _attackBehavior.FindTarget();
            }
        }

        if (_attackBehavior.GetTarget() != null)
        {
            _attackBehavior.CheckAttack();
        }
        else
        {
            _moveBehavior.Move();
        }
    }
}
