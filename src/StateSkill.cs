/*
 * Puts a timed status on each target. After the presentation ends, SkillExcute builds one State
 * per target from the hero's skill table values at the current skill level. It shows the state's
 * effect above the target and passes the state to the target's AddState.
 */
using UnityEngine;

public class StateSkill : SkillBehavior
{
  public override bool SkillCheck(Base target)
  {
    SetTarget(target);
    StartSkillDirection();

    return true;
  }

  protected override void SkillExcute()
  {
    if (GameSetting.I.isGameOver)
    {
      _user.transform.localPosition = _curUserPos;
      return;
    }

    OverSkillDirection();

    STATE_TYPE type = (STATE_TYPE)_info.stateType.Get();
    int heroIndex = _user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);

    float duration = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.STATE_TIME, heroIndex, UserInfo.I.GetHeroInfo(heroIndex).skillLevel.Get());

    for (int i = 0; i < _targetList.Count; ++i)
    {
      State state = new State();
      state._duration = duration;
      state._type = type;
      state._value = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, heroIndex, UserInfo.I.GetHeroInfo(heroIndex).skillLevel.Get());

      // A count of 0 or less keeps the State default of 1.
      int count = (int)GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.STATE_COUNT, heroIndex, UserInfo.I.GetHeroInfo(heroIndex).skillLevel.Get());
      if (count > 0)
        state._count = state._maxCount = count;

      state._additionValue = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ADDITION, heroIndex, UserInfo.I.GetHeroInfo(heroIndex).skillLevel.Get());

      // The effect sits half the target's size height plus 10 above its origin. Its clip name is
      // the lowercase state type name followed by "_effect".
      Vector3 pos = new Vector3(0, GameInfo.I.GetSizeHeight(_targetList[i].GetValue(BASE_VALUE_TYPE.SIZE))/2+10, 0);
      state._effect = EffectManager.I.ViewEffect(_targetList[i], pos, type.ToString().ToLower() + "_effect", duration, type);

      _targetList[i].AddState(state);
    }

    _targetList.Clear();
  }
}
