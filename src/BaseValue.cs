/*
 * Holds the shared stats of any board object and answers lookups through the ValueController
 * getters and setters. The constructor takes max health from the GameInfo ability table at the
 * given level, adds a percentage bonus, applies the hero buff and then the infinite-mission
 * override of current health. Subclasses adjust these fields after this constructor has run.
 * Health changes only through SetValue, which treats its argument as damage.
 */
using UnityEngine;

public class BaseValue : ValueController
{
  protected string _name = string.Empty;
  protected int _objectIndex = 0;

  protected int _listIndex = 0;
  protected int _attribute = -1;

  protected float _health = 0;
  protected float _maxHealth = 0;

  protected int _level = 0;

  protected int _line = -1;

  protected int _size = 0;

  protected OBJECT_TYPE _objType = OBJECT_TYPE.NONE;

  public BaseValue(BaseInfo baseInfo, OBJECT_TYPE objType, int level, int index = -1, int attribute = -1)
  {
    _objectIndex = baseInfo.index.Get();
    _listIndex = index;
    // A non-negative attribute argument overrides the one in baseInfo. The default of -1 keeps
    // baseInfo's attribute.
    _attribute = attribute >= 0 ? attribute : baseInfo.attribute.Get();
    _objType = objType;
    _level = level;

    if (objType == OBJECT_TYPE.GATE && GameTutorial.I.Check()) _maxHealth = _health = 10;
    else
    {
      var ability = GameInfo.I.GetBaseAbility(_objType, _objectIndex, _level, ABILITY_TYPE.HEALTH);
      float addAbility;
      // The saber chiz gets no extra health bonus.
      if (objType == OBJECT_TYPE.CHIZ && _objectIndex == (int)CHIZ_TYPE.SABERCHIZ)
      {
        addAbility = 0;
      }
      else
      {
        addAbility = ability * GameInfo.I.GetAddAbility(_objType, _objectIndex, ABILITY_TYPE.HEALTH) / 100;
      }
      // The bonus is a percentage of the base. Ability 200 with a bonus of 10 gives 220, and a
      // hero buff of 5 then raises that to 231.
      _maxHealth = _health = ability + addAbility;

      // The health buff for heroes is a percentage applied after the bonus.
      if(GameSetting.I.isBuff && _objType == OBJECT_TYPE.HERO) 
        _maxHealth = _health = _health + _health * GameInfo.I.GetBuffValue(0) / 100f;
    }
    _name = baseInfo.name.Get();

    _size = baseInfo.size.Get();

    //인피니티 미션
    if (GameSetting.I.infiniteInfo != null && objType == OBJECT_TYPE.HERO && index >= 0)
    {
      // Only current health is replaced by the saved value for this list index. Max health keeps
      // the table value.
      _health = GameSetting.I.infiniteInfo.heroHealth[index];
    }
  }

  public override string GetName()
  {
    return _name;
  }

  public override int GetValue(BASE_VALUE_TYPE type)
  {
    switch (type)
    {
      case BASE_VALUE_TYPE.OBJECT_INDEX:
        return _objectIndex;
      case BASE_VALUE_TYPE.LIST_INDEX:
        return _listIndex;
      case BASE_VALUE_TYPE.ATTRIBUTE:
        return _attribute;
      case BASE_VALUE_TYPE.LINE:
        return _line;
      case BASE_VALUE_TYPE.OBJECT_TYPE:
        return (int)_objType;
      case BASE_VALUE_TYPE.LEVEL:
        return _level;
      case BASE_VALUE_TYPE.HEALTH:
        // The value is truncated to int. Health between 0 and 1 therefore reads as 0, which
        // ViewController.PlayAnimation treats as dead.
        return (int)_health;
      case BASE_VALUE_TYPE.MAX_HEALTH:
        return (int)_maxHealth;
      case BASE_VALUE_TYPE.SIZE:
        return _size;
    }

    // Types not handled above give -1.
    return -1;
  }
  /// <summary>
  /// Base objects have no unit stats, so every unit lookup gives 0.
  /// </summary>
  public override float GetValue(UNIT_VALUE_TYPE type)
  {
    return 0;
  }


  public override void SetValue(BASE_VALUE_TYPE valueType, int value)
  {
    switch (valueType)
    {
      case BASE_VALUE_TYPE.HEALTH:
        {
          // The value is subtracted, so a positive value is damage and a negative one heals. The
          // result is clamped to between 0 and max health: 30 damage on 20 health leaves 0.
          _health -= value;
          if (_health <= 0)
            _health = 0;
          else if (_health >= _maxHealth)
            _health = _maxHealth;
          break;
        }
      case BASE_VALUE_TYPE.LINE:
        {
          _line = value;
          break;
        }
    }
  }

  public override void SetValue(UNIT_VALUE_TYPE valueType, int value)
  {
	  
  }
}
