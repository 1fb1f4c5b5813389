/*
 * Runs as an immediate skill: once the base class calls OnApply, it hits the target _count times,
 * 0.1 seconds apart.
 */
using UnityEngine;

public class Beating : ImmediateSkill
{
    protected override void OnApply()
    {
        var level = UserInfo.I.GetHeroInfo(_heroIndex).skillLevel.Get();
        var percentage = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, _heroIndex, level);
        // Each hit is the user's damage scaled by ABILITY. For example, 150 at 20 percent gives
        // 30.
        _damage = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE) * percentage / 100f;
        // ADDITION is read as the hit count, with any fraction cut off by the int cast.
        _count = (int)GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ADDITION, _heroIndex, level);

        StartCoroutine(PerformDamage());
    }

    int _count;
    float _damage;

    System.Collections.IEnumerator PerformDamage()
    {
        for (int i = 0; i < _count; ++i )
        {
            _target.PerformDamage(_damage, _attribute, null, ATTACK_TYPE.SKILL);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
