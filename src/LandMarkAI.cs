/*
 * Stationary AI: it searches at most every 0.2 s while it has no target, attacks when it has one,
 * and never moves.
 */
using UnityEngine;

public class LandMarkAI : AIBehavior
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
    }
}
