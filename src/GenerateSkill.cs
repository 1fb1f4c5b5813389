/*
 * Spawns a skill through a scene SkillObject. SetController finds the child of "SkillObjects"
 * named after the skill plus "Object" and initialises it. SkillCheck only starts the presentation,
 * without choosing targets, and SkillExcute asks that object to generate from the user.
 */
using UnityEngine;

public class GenerateSkill : SkillBehavior
{
  private SkillObject skillObject = null;

  public override void SetController(ViewController view, Unit user, SkillInfo info)
  {
    base.SetController(view, user, info);
    skillObject = GameObject.Find("SkillObjects").transform.FindChild(_info.name.Get() + "Object").GetComponent<SkillObject>();
    skillObject.Init();
  }

  public override bool SkillCheck(Base target)
  {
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

    skillObject.Generate(_user);
  }

  /// <summary>
  /// Releases the found object. SetController must run again before this skill is reused.
  /// </summary>
  public override void Release()
  {
    skillObject.Release();
    skillObject = null;
  }
}
