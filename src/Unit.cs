/*
 * Base class for acting units. SetInfo adds move, attack, AI and skill behaviors on top of Base.
 * Init places the unit on a line and keeps Update idle until the appear animation ends. Each
 * unpaused frame of a living, initialised unit clears expired states, runs its AI and then
 * OnFrame.
 */
using UnityEngine;

public class Unit : Base
{
    protected AIBehavior _aiBehavior;
    protected SkillBehavior _skillBehavior;
    protected AttackBehavior _attackBehavior;
    protected MoveBehavior _moveBehavior;

    public override void SetInfo(ValueController value)
    {
        base.SetInfo(value);

        // This order matters: base.SetInfo creates _state and _view, which the attack setup needs.
        // The move and attack behaviors must exist before SetAIBehavior hands them to the AI.
        SetMoveBehavior();
        SetAttackBehavior();
        SetAIBehavior();
        SetSkillBehavior();
    }

    protected virtual void SetAIBehavior()
    {
        // Subclasses must create _aiBehavior before this base call runs.
        _aiBehavior.SetBehavior(_attackBehavior, _moveBehavior, _state);
    }

    protected virtual void SetMoveBehavior()
    {

    }

    protected virtual void SetAttackBehavior()
    {
        _attackBehavior.SetController(_view, _state, this);
    }

    protected virtual void SetSkillBehavior()
    {

    }

    public virtual void Init(int line, int curPoint = 0)
    {
        // Update stays idle until the APPEAR animation's callback runs InitComplete. InitComplete
        // sets the flag and enables the collider.
        _isInitialize = false;
        gameObject.SetActive(true);
        SetValue(BASE_VALUE_TYPE.LINE, line);
        _view.SetMoveDirection();
        _view.PlayAnimation(MOTION_TYPE.APPEAR, InitComplete);

        _moveBehavior.SetStartPos(curPoint);
        _attackBehavior.SetTarget(null);
    }

    public void SetTarget(Base target)
    {
        _attackBehavior.SetTarget(target);
    }

    public Base GetTarget()
    {
        return _attackBehavior.GetTarget();
    }

    private void Update()
    {
        if (GameSetting.I.isGamePause || GameSetting.I.isGameOver)
            return;

        if (!_isInitialize)
            return;

        // At zero health the unit stops updating, so a dying unit takes no further action.
        if (_value.GetValue(BASE_VALUE_TYPE.HEALTH) == 0)
        {
            return;
        }

        // Expired states are removed before the AI reads them, for example the TRAP check in
        // BaseAI.
        _state.CheckStateRemove();

        _aiBehavior.AI();

        OnFrame();
    }

    public State GetState(STATE_TYPE type)
    {
        return _state.GetState(type);
    }

    protected virtual void OnFrame()
    {
    }

    public float GetValue(UNIT_VALUE_TYPE type)
    {
        return _value.GetValue(type);
    }

    public int GetCurPoint()
    {
        return _moveBehavior.GetCurPoint();
    }
    

    public void ResetCurPoint()
    {
        _moveBehavior.ResetCurPoint();
    }

    public override void Release()
    {
        base.Release();

        _moveBehavior = null;
        _attackBehavior = null;
        _aiBehavior = null;

        // Only the skill behavior gets a Release call; the other behaviors are just dropped.
        if (_skillBehavior != null) _skillBehavior.Release();
        _skillBehavior = null;
    }
}
