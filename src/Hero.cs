/*
 * A player unit with fixed damage, move, attack and AI behaviours, plus a skill behaviour chosen
 * from the skill table entry at its object index. Back marks the hero uninitialised, sets its line
 * to -1 and plays the BACK animation. OnBack deactivates the hero only if its line is still -1, so
 * a hero given a line again during the animation stays active. PerformSkill hands the attack
 * behaviour's current target to the skill behaviour. SetSelect and CancelSelect show and hide the
 * select animation object.
 */
using UnityEngine;

public class Hero : Unit
{
    public Animation _selectAnimation;

    protected override void SetView()
    {
        _view = GetComponent<UnitView>();
    }
    protected override void SetDamageBehavior()
    {
        _damageBehavior = new HeroDamage(this);
    }
    protected override void SetMoveBehavior()
    {
        _moveBehavior = new BaseMove();
        _moveBehavior.SetController(_view, _value, _state);
        _moveBehavior.SetTrasform(transform);
        GameSetting.I.SetDepth(transform);
    }
    protected override void SetAttackBehavior()
    {
        _attackBehavior = new HeroAttack();
        base.SetAttackBehavior();
    }
    protected override void SetAIBehavior()
    {
        _aiBehavior = new HeroAI();
        base.SetAIBehavior();
    }
    public void Back()
    {
        _isInitialize = false;
        _value.SetValue(BASE_VALUE_TYPE.LINE, -1);
        _view.PlayAnimation(MOTION_TYPE.BACK, OnBack);
    }
    /// <summary>
    /// Returns false after Back until the hero is initialised again.
    /// </summary>
    public bool CheckInit()
    {
        return _isInitialize;
    }
    protected override void InitComplete()
    {
        base.InitComplete();
    }
    private void OnBack()
    {
        if(_value.GetValue(BASE_VALUE_TYPE.LINE) != -1)
            return;
        gameObject.SetActive(false);
    }
    protected override void SetSkillBehavior()
    {
        int index = _value.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        SkillInfo skillInfo = GameInfo.I._skillInfo[index];
        // The skill table entry is indexed by this hero's object index, and its activeType decides
        // which skill behaviour is built.
        SKILL_ACTIVE_TYPE skillType = (SKILL_ACTIVE_TYPE)skillInfo.activeType.Get();
        switch (skillType)
        {
            case SKILL_ACTIVE_TYPE.GENERATE:
                _skillBehavior = new GenerateSkill();
                break;
            case SKILL_ACTIVE_TYPE.STATE:
                _skillBehavior = new StateSkill();
                break;
            case SKILL_ACTIVE_TYPE.APPLY:
                _skillBehavior = new ApplySkill();
                break;
        }
        _skillBehavior.SetController(_view, this, skillInfo);
    }
    public int GetNeedMana()
    {
        return _skillBehavior.GetNeedMana();
    }
    /// <summary>
    /// Returns false only when health is 0. True means the skill check ran, not that a skill fired.
    /// </summary>
    public bool PerformSkill()
    {
        if (_value.GetValue(BASE_VALUE_TYPE.HEALTH) == 0)
            return false;
        _skillBehavior.SkillCheck(_attackBehavior.GetTarget());
        return true;
    }
    public void SetSelect()
    {
        _selectAnimation.gameObject.SetActive(true);
        _selectAnimation.Play();
    }
    public void CancelSelect()
    {
        _selectAnimation.gameObject.SetActive(false);
    }
}
