/*
 * Attaches a behaviour component to each target of the skill. SkillCheck gathers targets and
 * starts the shared skill presentation. When the caster's skill animation ends, SkillExcute
 * restores the scene and adds a Kiss or Beating component to every target, chosen by the skill's
 * name.
 */
using UnityEngine;

public class ApplySkill : SkillBehavior
{
  public override bool SkillCheck(Base target)
  {
    // The result of SetTarget is ignored. The presentation runs even when no target was found, and
    // SkillExcute then loops over an empty list.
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

    int attribute = _user.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
    int userIndex = _user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);

    // Skill names other than "Kiss" and "Beating" add nothing, but the list is still cleared
    // afterwards.
    for (int i = 0; i < _targetList.Count; ++i)
    {
      switch (_info.name.Get())
      {
        case "Kiss":
          _targetList[i].gameObject.AddComponent<Kiss>().SetInfo(_user, _targetList[i], _info.name.Get(), userIndex, attribute, true);
          break;
        case "Beating":
          _targetList[i].gameObject.AddComponent<Beating>().SetInfo(_user, _targetList[i], _info.name.Get(), userIndex, attribute, false);
          break;
      }
    }

    _targetList.Clear();
  }
} 
