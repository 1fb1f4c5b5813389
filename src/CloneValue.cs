using UnityEngine;

/// <summary>
/// Scales max health and damage by the skill ABILITY percent at the skill level, e.g. 50 halves
/// both.
/// </summary>
public class CloneValue : UnitValue
{
  public CloneValue(UnitInfo unitInfo, OBJECT_TYPE objType, int level, int index = -1, int attribute = -1) : base(unitInfo, objType, level, index, attribute)
  {
    float ability = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, unitInfo.index.Get(), UserInfo.I.GetHeroInfo(unitInfo.index.Get()).skillLevel.Get()) / 100;
    _maxHealth = _health = _maxHealth * ability;
    _damage = _damage * ability;

    _name = "Log";

  }
}
