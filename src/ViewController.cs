/*
 * Drives the sprite side of a board object from its ValueController. Init binds the sprite,
 * animator and HP bar and registers the animator with AniManager. PlayAnimation plays motion clips
 * and, for non-looping clips, schedules the end callback and a return to idle. SetHPGauge shows
 * the bar, and Update hides it again after five seconds. Facing and scale use _scale, which
 * SetScale derives from _baseScale.
 */
using UnityEngine;

public class ViewController : MonoBehaviour
{
  protected tk2dSpriteAnimator _animator;
  protected tk2dSprite _sprite;
  protected tk2dClippedSprite _hpBar;
  protected ValueController _value = null;
  private float _hpViewTime = 0;

  private float _baseScale;
  private float _scale;

  private float _baseHpHeight = 0;

  private MOTION_TYPE _curMotion = MOTION_TYPE.NONE;

  public virtual void Init(ValueController value)
  {
    _baseScale = 1f;
    _scale = 1f;

    _sprite = GetComponent<tk2dSprite>();
    _animator = GetComponent<tk2dSpriteAnimator>();

    // The HP bar may be a child of this object or a sibling under its parent.
    Transform hpTrans = transform.FindChild("HpBar");
    if (hpTrans == null)
      hpTrans = transform.parent.FindChild("HpBar");
    _hpBar = hpTrans.GetComponent<tk2dClippedSprite>();

    _value = value;

    int size = _value.GetValue(BASE_VALUE_TYPE.SIZE);
    // The bar offset moves further down as size grows: size 2 gives -50.5.
    _baseHpHeight = -42.5f - 4 * size;
    _hpBar.transform.localPosition = new Vector3(0, _baseHpHeight, 0);

    OBJECT_TYPE objType = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);

    // Chiz bars hide line markers 0 to 4 and take a yellow tint. A saber chiz then shows one
    // marker per ability level across a bar 72 units wide.
    if (objType == OBJECT_TYPE.CHIZ)
    {
      for (int i = 0; i < 5; ++i)
        _hpBar.transform.FindChild("Lines/Line" + i).gameObject.SetActive(false);

      _hpBar.color = new Color(1f, 0.8392f, 0.0823f);

      CHIZ_TYPE chizType = (CHIZ_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
      if (chizType == CHIZ_TYPE.SABERCHIZ)
      {
        _hpBar.color = new Color(1f, 0.3607f, 0.047f);

        int abilityLevel = (int)_value.GetValue(UNIT_VALUE_TYPE.ABILITY);
        // This is integer division. Level 4 gives a width of 18 and a start of -18, so the markers
        // sit at -18, 0, 18 and 36.
        float divideWidth = 72 / abilityLevel;
        float startPos = -divideWidth * (abilityLevel - 2) / 2;

        for (int i = 0; i < abilityLevel; ++i)
        {
          GameObject lineObj = _hpBar.transform.FindChild("Lines/Line" + i).gameObject;
          lineObj.SetActive(true);
          lineObj.transform.localPosition = new Vector3(startPos + divideWidth * i, 0, 0);
        }
      }
    }

    AniManager.I.Add(_animator);
  }

  protected virtual string GetClipName(MOTION_TYPE motion)
  {
    return string.Empty;
  }


  public MOTION_TYPE GetMotion()
  {
    return _curMotion;
  }

  void Update()
  {
    HideHp();
  }

  private void HideHp()
  {
    // A value of 0 means the bar is not on a timer.
    if (_hpViewTime == 0)
      return;

    OBJECT_TYPE objType = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
    // Gate and landmark bars stay visible.
    if (objType == OBJECT_TYPE.GATE || objType == OBJECT_TYPE.LANDMARK)
      return;

    if ((GameTimeMgr.I.time - _hpViewTime) >= 5f)
    {
      HideHpBar();
    }
  }

  public void HideHpBar()
  {
    _hpBar.gameObject.SetActive(false);
    _hpViewTime = 0;
  }

  public void SetHPGauge(float percent)
  {
    _hpBar.gameObject.SetActive(true);
    _hpBar.ClipRect = new Rect(0, 0, percent, 1);

    _hpViewTime = GameTimeMgr.I.time;
  }

  public void SetMoveDirection()
  {
    OBJECT_TYPE objType = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);

    int line = _value.GetValue(BASE_VALUE_TYPE.LINE);

    if (line == 0 || line == 1)
    {
      _sprite.scale = objType == OBJECT_TYPE.HERO ? new Vector3(-_scale, _scale, 1) : new Vector3(_scale, _scale, 1);
    }
    else
    {
      _sprite.scale = objType == OBJECT_TYPE.HERO ? new Vector3(_scale, _scale, 1) : new Vector3(-_scale, _scale, 1);
    }
  }

  public void SetDirection(int dir)
  {
    _sprite.scale = new Vector3(dir * _scale, _scale, 1);
  }

  public virtual void PlayAnimation(MOTION_TYPE motion, DelegateHandler OnEnd = null)
  {
    // A dead object plays only the DESTROY motion.
    if (_value.GetValue(BASE_VALUE_TYPE.HEALTH) == 0
      && motion != MOTION_TYPE.DESTROY)
      return;

    string clipName = GetClipName(motion);

    if (_animator.GetClipIdByName(clipName) < 0)
      return;

    // The skill presentation pauses every animation through AniManager, so the caster's animator
    // is resumed here to play its skill clip.
    if (_animator.Paused && motion == MOTION_TYPE.SKILL)
      _animator.Resume();

    _animator.Stop();
    _animator.Play(clipName);

    _curMotion = motion;

    TIME_TYPE timeType = TIME_TYPE.GAME;
    // Skill, back and destroy motions time their callbacks on the NORAML clock instead of game
    // time.
    if (motion == MOTION_TYPE.SKILL || motion == MOTION_TYPE.BACK || motion == MOTION_TYPE.DESTROY)
      timeType = TIME_TYPE.NORAML;

    // Looping clips schedule nothing, so OnEnd is dropped for them.
    if (_animator.CurrentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Loop)
    {
      // Cancels any pending return to idle, so an interrupted motion does not snap back early.
      AniManager.I.RemoveCallBack(SetIdle);

      if (OnEnd != null)
        AniManager.I.AddCallback(_animator.CurrentClip.frames.Length / _animator.CurrentClip.fps, OnEnd, timeType);

      AniManager.I.AddCallback(_animator.CurrentClip.frames.Length / _animator.CurrentClip.fps, SetIdle, timeType);
    }
  }

  private void SetIdle()
  {
    PlayAnimation(MOTION_TYPE.IDLE);
  }

  public void SetBaseScale(float baseScale)
  {
    _baseScale = baseScale;
  }

  public void SetScale(float scale)
  {
    // SetBaseScale must come first, because only this call reads it. The bar is moved to match the
    // new scale, and the facing setters read _scale.
    _scale = _baseScale * scale;
    _hpBar.transform.localPosition = new Vector3(0, _baseHpHeight * _scale, 0);
  }

  public void ViewDamage(float damage, int attribute, DAMAGE_TYPE type)
  {
    EffectManager.I.ViewDamage((int)damage, transform.position, attribute, type);
  }

  public void ViewEffect(string clipName, float lifeTime = 0)
  {
    OBJECT_TYPE objType = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);

    float width;

    if (objType == OBJECT_TYPE.LANDMARK)
      width = 50;
    else
      width = 10;

    // The random offset is up to 50 on each axis for a landmark and up to 10 otherwise.
    EffectManager.I.ViewEffect(GetComponent<Base>(),
      new Vector3(Random.Range(-width, width), Random.Range(-width, width), 0),
      clipName,
      lifeTime,
      STATE_TYPE.NONE);
  }
}
