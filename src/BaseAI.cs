/*
 * Moving-unit AI: while it has no target it searches at most every 0.2 s. It attacks whenever a
 * target exists, and otherwise it walks unless a TRAP state holds it.
 */
using UnityEngine;

public class BaseAI : AIBehavior
{
    public override void AI()
    {
        if (_attackBehavior.GetTarget() == null && GameTimeMgr.I.time - _findTargetTime >= _findTargetDelay)
        {
            _findTargetTime = GameTimeMgr.I.time;
            _attackBehavior.FindTarget();
        }

        if (_attackBehavior.GetTarget() != null)
        {
            _attackBehavior.CheckAttack();
        }
        else if(!_state.CheckState(STATE_TYPE.TRAP))
        {
            _moveBehavior.Move();
        }
    }
}
