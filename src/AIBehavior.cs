/*
 * Base for the per-frame decision makers: each subclass's AI() steers the attack and move
 * behaviors and the state controller that SetBehavior hands it, so SetBehavior must run before the
 * first AI() call.
 */
using UnityEngine;

public abstract class AIBehavior
{
    protected const float _findTargetDelay = 0.2f;

    protected StateController _state;
    protected AttackBehavior _attackBehavior;
    protected MoveBehavior _moveBehavior;
    /// <summary>
    /// Game time of the last FindTarget call; subclasses search again only once _findTargetDelay
    /// (0.2 s) has passed.
    /// </summary>
    protected float _findTargetTime;

    public abstract void AI();

    public void SetBehavior(AttackBehavior attackBehavior, MoveBehavior moveBehavior, StateController state)
    {
        _attackBehavior = attackBehavior;
        _moveBehavior = moveBehavior;
        _state = state;
    }
}
