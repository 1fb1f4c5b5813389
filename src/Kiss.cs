/*
 * Runs as an immediate skill that takes the ABILITY percentage of the target's current health
 * through SetDamage and then removes this component. For example, 500 health at 20 percent takes
 * 100.
 */
using UnityEngine;

public class Kiss : ImmediateSkill 
{
	protected override void OnApply ()
	{
        var level = UserInfo.I.GetHeroInfo(_heroIndex).skillLevel.Get();
        float percentage = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, _heroIndex, level);
        float health = _target.GetValue(BASE_VALUE_TYPE.HEALTH);
        float damage = health * percentage / 100f;
        _target.SetDamage(damage);
        Destroy(this);
	}
}
