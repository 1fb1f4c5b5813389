/*
 * Fires a missile skill. Fire runs the base setup, reads the skill range, switches to AcelatorMove
 * and takes the user's line. It then picks a CHIZ in that line, or a gate if there is none, and
 * destroys itself with no target. SetDamage sets a damage that grows with an index.
 */
using UnityEngine;

public class Rocket : BaseMissile 
{
    int _line;

    public void SetDamage(int index)
    {
        // With no user, _damage keeps its earlier value.
        if (_user == null)
            return;

        var skillIndex = _user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        var level = UserInfo.I.GetHeroInfo(skillIndex).skillLevel.Get();
        float rate = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE) * GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, skillIndex, level) / 100f;
        float additionRate = 1f + GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ADDITION, skillIndex, level) / 100f;
        // Damage grows geometrically. A base of 100 with ADDITION 10 gives 1.1 as the factor, so
        // index 2 gives 121.
        _damage = rate * Mathf.Pow(additionRate, index);
    }

    public override void Fire(float damage, Unit user, Base target, ATTACK_TYPE attackType, float delay = 0)
    {
        base.Fire(damage, user, target, attackType, delay);

        var index = _user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        var level = UserInfo.I.GetHeroInfo(index).skillLevel.Get();
        _range = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.RANGE, index, level);
        _missileMove = new AcelatorMove();
        // The line must be set before SetTarget, because the search is by line.
        _line = user.GetValue(BASE_VALUE_TYPE.LINE);

        SetTarget();

        // With nothing in the line to hit, the missile is removed and the animation is not played.
        if (_target == null)
        {
            MissileDestroy();
            return;
        }

        GetComponent<tk2dSpriteAnimator>().Play("rocket");
    }

    protected override void SetTarget()
    {
        _target = TargetManager.I.GetTargetInLine(OBJECT_TYPE.CHIZ, _line);
        if (_target == null)
            _target = TargetManager.I.GetTargetInLine(OBJECT_TYPE.GATE, _line);
    }
}
