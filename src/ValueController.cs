/*
 * Abstract stat store read by views and skills. It offers integer base stats and float unit stats,
 * each with a getter and a setter, plus a name.
 */
using UnityEngine;

public abstract class ValueController
{
  public abstract int GetValue(BASE_VALUE_TYPE type);
  public abstract float GetValue(UNIT_VALUE_TYPE type);

  public abstract void SetValue(BASE_VALUE_TYPE valueType, int value);
  public abstract void SetValue(UNIT_VALUE_TYPE valueType, int value);

  public abstract string GetName();
}
