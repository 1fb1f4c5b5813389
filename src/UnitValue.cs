/*
 * Extends BaseValue with combat and movement stats for units. The constructor computes damage the
 * way base health is computed: table value plus percentage bonus, then the hero buff. It also
 * copies speeds, ranges, target type and ability from UnitInfo. The float getter and setter serve
 * these stats, while base stats stay with BaseValue.
 */
using UnityEngine;

public class UnitValue : BaseValue
{
  protected float _damage = 0;
  protected float _moveSpeed = 0;
  protected float _attackSpeed = 0;
  protected float _attackRange = 0;
  protected float _damageRange = 0;

  protected float _targetType = 0;
  protected float _ability = 0;

  public UnitValue(UnitInfo unitInfo, OBJECT_TYPE objType, int level, int index = -1, int attribute = -1) 
    : base(unitInfo, objType, level, index, attribute)
  {
    float damage = GameInfo.I.GetBaseAbility(_objType, _objectIndex, _level, ABILITY_TYPE.DAMAGE);
    // For example, damage 50 with a 10 percent bonus gives 55, and a 20 percent hero buff then
    // gives 66.
    _damage = damage + damage * GameInfo.I.GetAddAbility(_objType, _objectIndex, ABILITY_TYPE.DAMAGE) / 100;
    if(GameSetting.I.isBuff && _objType == OBJECT_TYPE.HERO) _damage = _damage + _damage * GameInfo.I.GetBuffValue(1) / 100f;
    _moveSpeed = unitInfo.moveSpeed.Get();
    // Stored as the reciprocal of the table's attack speed.
    _attackSpeed = 1 / unitInfo.attackSpeed.Get();
    _attackRange = unitInfo.attackRange.Get();
    _damageRange = unitInfo.damageRange.Get();
    _targetType = (int)unitInfo.targetType;
    _ability = unitInfo.abilityValue.Get();
  }

  public override float GetValue(UNIT_VALUE_TYPE type)
  {
    switch (type)
    {
      case UNIT_VALUE_TYPE.DAMAGE:
        return _damage;
      case UNIT_VALUE_TYPE.MOVE_SPEED:
        return _moveSpeed;
      case UNIT_VALUE_TYPE.ATTACK_SPEED:
        return _attackSpeed;
      case UNIT_VALUE_TYPE.ATTACK_RANGE:
        return _attackRange;
      case UNIT_VALUE_TYPE.DAMAGE_RANGE:
        return _damageRange;
      case UNIT_VALUE_TYPE.TARGET_TYPE:
        return _targetType;
      case UNIT_VALUE_TYPE.ABILITY:
        return _ability;
    }

    // Types not handled above give 0.
    return 0;
  }

  /// <summary>
  /// Values are stored as given. ATTACK_SPEED is not inverted here the way the constructor inverts
  /// it, and other types are ignored.
  /// </summary>
  public override void SetValue(UNIT_VALUE_TYPE valueType, int value)
  {
    switch (valueType)
    {
      case UNIT_VALUE_TYPE.DAMAGE:
        _damage = value;
        break;
      case UNIT_VALUE_TYPE.ATTACK_SPEED:
        _attackSpeed = value;
        break;
      case UNIT_VALUE_TYPE.MOVE_SPEED:
        _moveSpeed = value;
        break;
    }
  }
}
