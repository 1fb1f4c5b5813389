/*
 * Base class for hero skills, which follow a fixed sequence. SetController binds the view, the
 * user and the skill info. A subclass's SkillCheck usually calls SetTarget and then
 * StartSkillDirection, which pauses the game, spotlights the user and plays the skill animation
 * with SkillExcute as its end callback. SkillExcute then calls OverSkillDirection to undo the
 * pause, zoom and position before applying the effect. _curUserPos is the shared state that lets
 * the later steps put the user back.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SkillBehavior
{
  protected Unit _user = null;
  protected ViewController _view = null;
  protected SkillInfo _info = null;
  /// <summary>
  /// The list is reused between casts. SetTarget clears it, and subclasses clear it again after
  /// applying the skill.
  /// </summary>
  protected List<Base> _targetList = new List<Base>();

  protected Vector3 _curUserPos;

  private int _needMana = 0;

  public virtual void SetController(ViewController view, Unit user, SkillInfo info)
  {
    _view = view;
    _user = user;
    _info = info;

    _needMana = _info.needMana.Get();
  }

  public abstract bool SkillCheck(Base target);

  /// <summary>
  /// Returns false when nothing was found, which includes a CHIZ-target cast with a null target.
  /// Other target kinds ignore the argument.
  /// </summary>
  protected bool SetTarget(Base target)
  {
    _targetList.Clear();

    int heroIndex = _user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);

    switch ((SKILL_TARGET_TYPE)_info.skillTarget.Get())
    {
      case SKILL_TARGET_TYPE.HERO:
        {
          _targetList.Add(_user);
          break;
        }
      case SKILL_TARGET_TYPE.CHIZ:
        {
          if (target == null)
            return false;

          _targetList.Add(target);
          break;
        }
      case SKILL_TARGET_TYPE.RANGE_HERO: // 원거리 아군
        {
          // The range is looked up by hero index at the hero's current skill level, and only the
          // user's line is searched.
          TargetManager.I.AddTargetInRange(_targetList, "Center,Hero", _user.transform.localPosition, GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.RANGE, heroIndex, UserInfo.I.GetHeroInfo(heroIndex).skillLevel.Get()), _user.GetValue(BASE_VALUE_TYPE.LINE));
          break;
        }
      case SKILL_TARGET_TYPE.RANGE_CHIZ:  // 원거리 적
        {
          TargetManager.I.AddTargetInRange(_targetList, "Gate,Villain", _user.transform.localPosition, GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.RANGE, heroIndex, UserInfo.I.GetHeroInfo(heroIndex).skillLevel.Get()), _user.GetValue(BASE_VALUE_TYPE.LINE));
          break;
        }
      case SKILL_TARGET_TYPE.LINE_CHIZ:   // 라인 내의 적
        {
          TargetManager.I.AddTargetInLine(_targetList, OBJECT_TYPE.CHIZ, _user.GetValue(BASE_VALUE_TYPE.LINE));
          break;
        }
      case SKILL_TARGET_TYPE.LINE_HERO: // 라인 내의 아군
        {
          TargetManager.I.AddTargetInLine(_targetList, OBJECT_TYPE.HERO, _user.GetValue(BASE_VALUE_TYPE.LINE));
          break;
        }
      case SKILL_TARGET_TYPE.ALL_HERO:  // 모든 아군
        {
          TargetManager.I.AddAllTarget(_targetList, OBJECT_TYPE.HERO);
          break;
        }
      case SKILL_TARGET_TYPE.ALL_CHIZ:  // 모든 적
        {
          TargetManager.I.AddAllTarget(_targetList, OBJECT_TYPE.CHIZ);
          break;
        }
    }

    if (_targetList.Count == 0)
      return false;

    return true;
  }

  protected void StartSkillDirection()
  {
    GameSetting.I.isGamePause = true;

    AniManager.I.PauseAllAni();
    GameObject.Find("SkillDirection").GetComponent<SkillDirection>().SetInfo(_user);

    // The position is saved before z changes to -17, so that OverSkillDirection and the game-over
    // path can restore the real position.
    Vector3 pos = _curUserPos = _user.transform.localPosition;
    pos.z = -17f;
    _user.transform.localPosition = pos;

    CameraZoom.I.Zoom(_user.transform.localPosition);

    EffectManager.I.ViewEffect(_user, Vector3.zero, "skill_effect", 0, STATE_TYPE.NONE);

    SfxAudio.I.Play(11);
    SfxAudio.I.Play(101 + _user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX));

    // If the user's health is 0, or the view lacks the skill clip, or the clip loops,
    // PlayAnimation schedules nothing and SkillExcute is never called.
    _view.PlayAnimation(MOTION_TYPE.SKILL, SkillExcute);
  }

  protected void OverSkillDirection()
  {
    GameSetting.I.isGamePause = false;
    GameObject.Find("SkillDirection").GetComponent<SkillDirection>().Hide();
    _user.transform.localPosition = _curUserPos;
    AniManager.I.ResumeAllAni();
    CameraZoom.I.Cancel();
  }

  public int GetNeedMana()
  {
    return _needMana;
  }

  protected abstract void SkillExcute();

  public virtual void Release()
  {

  }
}
