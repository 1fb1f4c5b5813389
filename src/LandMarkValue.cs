/*
 * Replaces the inherited health and damage of a landmark with values read at the player's separate
 * landmark health and damage levels, each raised by the table's percentage bonus. An infinite
 * mission then overrides current health.
 */
using UnityEngine;

public class LandMarkValue : UnitValue
{
  public LandMarkValue(UnitInfo unitInfo, OBJECT_TYPE objType, int level = 0, int index = -1, int attribute = -1) 
    : base(unitInfo, objType, level, index, attribute)
  {
    var abHp = GameInfo.I.GetBaseAbility(_objType, _objectIndex, UserInfo.I._landMarkHpLevel.Get(), ABILITY_TYPE.HEALTH);
    // For example, base 1000 with a 20 percent bonus gives 1200.
    _maxHealth = _health = abHp + abHp * GameInfo.I.GetAddAbility(_objType, _objectIndex, ABILITY_TYPE.HEALTH) / 100;

    float abDmg = GameInfo.I.GetBaseAbility(_objType, _objectIndex, UserInfo.I._landMarkDmgLevel.Get(), ABILITY_TYPE.DAMAGE);
    _damage = abDmg + abDmg * GameInfo.I.GetAddAbility(_objType, _objectIndex, ABILITY_TYPE.DAMAGE) / 100;

    //인피니티 미션
    if (GameSetting.I.infiniteInfo != null)
    {
      _health = GameSetting.I.infiniteInfo.landMarkHealth;
    }
  }
}
