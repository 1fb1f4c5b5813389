/*
 * Sets the stats of a tower summoned by a hero skill. The inherited health and damage are scaled
 * by the skill's ABILITY percent and movement is set to 0. Attack and damage ranges come from the
 * ADDITION and RANGE skill values, all read at the hero's skill level.
 */
using UnityEngine;

public class TowerValue : UnitValue
{
  public TowerValue(UnitInfo unitInfo, OBJECT_TYPE objType, int level, int index = -1, int attribute = -1) : base(unitInfo, objType, level, index, attribute)
  {
    // Converts the percent to a factor: 150 makes health and damage 1.5 times the unit values.
    float ability = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, unitInfo.index.Get(), UserInfo.I.GetHeroInfo(unitInfo.index.Get()).skillLevel.Get()) / 100;
    _maxHealth = _health = _maxHealth * ability;
    _damage = _damage * ability;

    _moveSpeed = 0;

    _attackRange = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ADDITION, unitInfo.index.Get(), UserInfo.I.GetHeroInfo(unitInfo.index.Get()).skillLevel.Get());
    _damageRange = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.RANGE, unitInfo.index.Get(), UserInfo.I.GetHeroInfo(unitInfo.index.Get()).skillLevel.Get());

    _name = "Tower";
  }
}
